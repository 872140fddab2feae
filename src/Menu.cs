using UnityEngine;

// The xm game's paged menu: one page shows at a time (page 8 holds xmMessageMenu), and the
// activity sign-up button.
public class Menu : MonoBehaviour
{
    public static Menu instance;
    public GameObject[] m_pages = new GameObject[0];
    public dfButton Btn_Sign;
    // A sign-up request is under way.
    public bool isSigning;

    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void OpenPage(int page)
    {
        for (int i = 0; i < m_pages.Length; i++)
            m_pages[i].SetActive(i == page);
    }

    // The player is signed up: the request is over and the button goes.
    public void SignUpSuccess()
    {
        isSigning = false;
        Btn_Sign.gameObject.SetActive(false);
    }
}
