/*
 * Loads per-level mission definitions from a semicolon-separated text resource and shows the three
 * missions of the current level. Start finds three TextMesh objects named mission_1 to mission_3,
 * then GetTextData reads the file into _LevelBase, keyed by level ID. ShowLevelInfo picks the
 * entry for MazeController's current level, writes each mission's text through ShowMission, and
 * copies each type code and its integer value onto MazeController. MazeController's instance and
 * level must therefore be set before Start runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// One row of the mission file: an ID plus three type codes and three values, all kept as raw
/// strings.
/// </summary>
public struct MissionData
{
    public string ID;
    public string mission_1_type;
    public string mission_2_type;
    public string mission_3_type;

    public string mission_1_value;
    public string mission_2_value;
    public string mission_3_value;

    /// <summary>
    /// Parameters run ID, the three types, then the three values, the same column order as a file
    /// line.
    /// </summary>
    public MissionData(string ID, string mission_1_type,string mission_2_type,string mission_3_type,
        string mission_1_value, string mission_2_value, string mission_3_value)
    {
        this.ID = ID;

        this.mission_1_type = mission_1_type;
        this.mission_1_value = mission_1_value;

        this.mission_2_type = mission_2_type;
        this.mission_2_value = mission_2_value;


        this.mission_3_type = mission_3_type;
        this.mission_3_value = mission_3_value;

    }
}

public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Cached resource, reused while its name still matches the requested file name.
    /// </summary>
    protected TextAsset m_asset;
    public static MissionManager m_Instance;
    string fileName = "MissionData";

    /// <summary>
    /// Keyed by the ID column. Add throws on a repeated ID, so loading the same file twice into
    /// this dictionary fails.
    /// </summary>
    public Dictionary<string, MissionData> _LevelBase = new Dictionary<string, MissionData>();
    TextMesh mission_1;
    TextMesh mission_2;
    TextMesh mission_3;

    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }

    }
    void Start()
    {
        mission_1 = GameObject.Find("mission_1").GetComponent<TextMesh>();
        mission_2 = GameObject.Find("mission_2").GetComponent<TextMesh>();
        mission_3 = GameObject.Find("mission_3").GetComponent<TextMesh>();

        GetTextData();
    }

    public void GetTextData()
    {
        GetAllLevelDataByName(fileName);
    }

    public void GetAllLevelDataByName(string fileName)
    {

        string path = "Texts/" + fileName;

        string line = string.Empty;

        // Loads only when nothing is cached or a different file was cached last.
        if (m_asset == null || !m_asset.name.Equals(fileName))
        {
            m_asset = Resources.Load(path) as TextAsset;
        }

        if (m_asset == null)
        {
            Debug.Log("Can't find asset" + fileName);
        }
        else
        {
            StringReader mtxtStream = new StringReader(m_asset.text);

            while ((line = mtxtStream.ReadLine()) != null)
            {
                if (line.Contains("0"))
                {
                    // A parsed line needs at least seven fields, laid out as
                    // ID;type1;type2;type3;value1;value2;value3. Fewer fields throw
                    // IndexOutOfRangeException on the lines below.
                    string[] datas = line.Split(';');

                    string ID = datas[0];

                    MissionData newLevelData = new MissionData(datas[0], datas[1], datas[2], datas[3], datas[4],datas[5],datas[6]);

                    _LevelBase.Add(ID, newLevelData);
                }
            }
            mtxtStream.Dispose();
        }

        // This runs even when the asset was not found, so the lookup then uses whatever the
        // dictionary already holds.
        ShowLevelInfo();
    }

    public void ShowLevelInfo()
    {
        int level = MazeController.m_Instance.level;

        // The key is the level number as text, so level 3 reads the entry with ID "3". A missing
        // entry throws KeyNotFoundException.
        MissionData currentLevel = _LevelBase[level.ToString()];

        ShowMission("1. ", mission_1, currentLevel.mission_1_type, currentLevel.mission_1_value);
        MazeController.m_Instance.mission_1 = currentLevel.mission_1_type;
        // int.Parse throws FormatException for a value column that is not an integer, including an
        // empty one.
        MazeController.m_Instance.value_1 = int.Parse(currentLevel.mission_1_value);

        ShowMission("2. ", mission_2, currentLevel.mission_2_type, currentLevel.mission_2_value);
        MazeController.m_Instance.mission_2 = currentLevel.mission_2_type;
        MazeController.m_Instance.value_2 = int.Parse(currentLevel.mission_2_value);

        ShowMission("3. ", mission_3, currentLevel.mission_3_type, currentLevel.mission_3_value);
        MazeController.m_Instance.mission_3 = currentLevel.mission_3_type;
        MazeController.m_Instance.value_3 = int.Parse(currentLevel.mission_3_value);
    }

    /// <summary>
    /// Maps a type code to text prefixed with the mission number. With no "2. ", type "5" and value
    /// "4", the text becomes "2. Kill 4 enemies", and value "1" picks the singular wording. An
    /// unknown code leaves the TextMesh unchanged.
    /// </summary>
    void ShowMission(string no, TextMesh mission_Text, string type, string value)
    {
        switch (type)
        {
            case "1":
                mission_Text.text = no + "Complete level";
                break;

            case "2":
                if (value == "1")
                {
                    mission_Text.text = no + "Collect 1 gem";
                }
                else
                {
                    mission_Text.text = no + "Collect " + value + " gems";
                }
                break;

            case "3":
                mission_Text.text = no + "Complete level in " + value + " seconds";
                break;

            case "4":
                mission_Text.text = no + "Not to be detected";
                break;
            case "5":
                if (value == "1")
                {
                    mission_Text.text = no + "Kill 1 enemy";
                }
                else
                {
                    mission_Text.text = no + "Kill " + value + " enemies";
                }
                break;
            case "6":
                if (value == "1")
                {
                    mission_Text.text = no + "Rescue 1 buddy";
                }
                else
                {
                    mission_Text.text = no + "Rescue " + value + " buddies";
                }
                break;
            case "7":
                mission_Text.text = no + "Do not use prop to complete level";
                break;

        }
    }

}
