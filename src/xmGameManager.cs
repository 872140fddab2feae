using UnityEngine;
using System.Collections.Generic;

// The xm game scene's manager: the monsters alive, and the damage a hit object takes.
public class xmGameManager : MonoBehaviour
{
    public delegate void DamagedAction(int damageValue, int weaponType);

    public static xmGameManager Instance;
    public List<xmMstBase> m_currentMstList = new List<xmMstBase>();

    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    // The action that applies damage to the object: its monster's; null if it takes none.
    public DamagedAction GetDamagedAction(GameObject obj)
    {
        xmMstBase mst = obj.GetComponentInParent<xmMstBase>();
        if (mst == null)
            return null;
        return mst.Damaged;
    }
}
