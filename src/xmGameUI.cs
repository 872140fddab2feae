using UnityEngine;

// The xm game's in-level UI.
public class xmGameUI : MonoBehaviour
{
    public static xmGameUI instance;
    // The player used props (items) in this level.
    public bool usedProps;

    void Awake()
    {
        if (instance == null)
            instance = this;
    }
}
