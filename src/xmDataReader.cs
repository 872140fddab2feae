using UnityEngine;

// Reads the game's data tables: Resources/Texts/<table>.txt, one row a line, its name and then
// its values, separated by ';'.
public static class xmDataReader
{
    // The values of the row; null if the table or the row is missing.
    public static string[] GetDataByName(string name, string table)
    {
        TextAsset asset = Resources.Load("Texts/" + table) as TextAsset;
        if (asset == null)
        {
            Debug.Log("Can't find table " + table);
            return null;
        }
        foreach (string line in asset.text.Split('\n'))
        {
            string[] split = line.Trim().Split(';');
            if (split[0] == name)
            {
                string[] values = new string[split.Length - 1];
                System.Array.Copy(split, 1, values, 0, values.Length);
                return values;
            }
        }
        return null;
    }
}
