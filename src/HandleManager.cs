using UnityEngine;

// The VR pointer of the menu and the levels, created where they first ask for it. Its ray starts
// at the hand controller while one is connected and the controller mode is on, else at the head
// camera; OnSelected / OnDeselected set isSelected.
public class HandleManager : MonoBehaviour
{
    static HandleManager m_Instance;

    public Transform hand;      // the controller's anchor, a child of this object
    public bool isSelected;

    public static HandleManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameObject("HandleManager").AddComponent<HandleManager>();
            }
            return m_Instance;
        }
    }

    void Awake()
    {
        hand = new GameObject("Hand").transform;
        hand.parent = transform;
    }

    public bool isConnected
    {
        get { return OVRInput.IsControllerConnected(OVRInput.Controller.RTrackedRemote); }
    }

    public Transform rayTrans
    {
        get
        {
            if (isConnected && GlobalValue.isHandleMode)
            {
                return hand;
            }
            return Camera.main.transform;
        }
    }

    public void OnSelected()
    {
        isSelected = true;
    }

    public void OnDeselected()
    {
        isSelected = false;
    }
}
