using UnityEngine;

// The message page of the xm game's menu (Menu page 8): what came of an activation code or of
// the activity sign-up.
public class xmMessageMenu : MonoBehaviour
{
    public static xmMessageMenu instance;
    public dfLabel m_label;

    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void GotGift()
    {
        m_label.Text = "恭喜您获得礼包";   // "You got the gift"
    }

    public void Error()
    {
        m_label.Text = "激活码无效";   // "The code is not valid"
    }

    // The server's answer to a sign-up ("00" done, "03", "04" refused) or the game's own ("05"
    // offline, "06" not a phone number).
    public void SignUpError(string code)
    {
        switch (code)
        {
            case "00":
                m_label.Text = "报名成功";   // "Signed up"
                break;
            case "03":
                m_label.Text = "您已经报名";   // "Already signed up"
                break;
            case "05":
                m_label.Text = "网络未连接";   // "No network"
                break;
            case "06":
                m_label.Text = "请输入正确的手机号码";   // "Enter a valid phone number"
                break;
            default:
                m_label.Text = "报名失败";   // "Sign-up failed"
                break;
        }
    }
}
