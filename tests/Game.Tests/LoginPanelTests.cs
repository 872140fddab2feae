/*
 * Drives the login panel and its on-screen keyboard only through their pointer handlers, then
 * checks the field texts, selection highlights, tip fade and saved preferences. Each test calls
 * BuildScene first, which creates every object under an inactive canvas and wires the serialized
 * references and each element's two managers. Only then does it activate the canvas and step one
 * frame, so the components start against a complete scene. Press finds elements by name with
 * GameObject.Find, so element names must stay unique across the scene.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The login panel with its on-screen keyboard (job D1: csUtilsPanelLogin, csUtileInteractive,
// csUtilsPanelInput), built as its scene holds it and driven through the pointer handlers.
public class LoginPanelTests : EngineTest
{
    /// <summary>
    /// Root of the whole panel; it stays inactive until every reference below is assigned.
    /// </summary>
    GameObject canvas;
    csUtilsPanelLogin login;
    csUtilsPanelInput keyboard;

    // Builds the panel inactive, sets what the scene would have serialized, then activates it.
    void BuildScene()
    {
        canvas = new GameObject("Canvas", typeof(RectTransform));
        // While the canvas is inactive, the components added below do not activate, so none of
        // them sees a reference that is still unset.
        canvas.SetActive(false);
        login = Ui<csUtilsPanelLogin>("LoginPanel", canvas);
        login.m_UserNameSelectedImg = Ui<Image>("UserNameSelected", canvas);
        login.m_PasswordSelectedImg = Ui<Image>("PasswordSelected", canvas);
        login.m_UserNameText = Ui<Text>("UserName", canvas);
        login.m_PasswordText = Ui<Text>("Password", canvas);
        login.m_TempFiledText = Ui<Text>("InputPreview", canvas);
        login.m_TipsGroup = Ui<CanvasGroup>("Tips", canvas);
        // The tip starts hidden. The tests wait for alpha to reach 1 and then expect it to return
        // to 0.
        login.m_TipsGroup.alpha = 0f;
        login.m_TipsText = Ui<Text>("TipsText", login.m_TipsGroup.gameObject);
        login.m_RemeberPWD = Ui<Toggle>("Remember", canvas);
        // Only this field and the exit button get a hover image; the hover test reads this one
        // through m_SelectImg.
        Element("UserNameField", InteractiveType.UserNameInputField, canvas).m_SelectImg = Ui<Image>("UserNameHover", canvas);
        Element("PasswordField", InteractiveType.PasswardInputField, canvas);
        Element("Login", InteractiveType.LoginBtn, canvas);
        Element("Exit", InteractiveType.ExitBtn, canvas).m_SelectImg = Ui<Image>("ExitHover", canvas);
        keyboard = Ui<csUtilsPanelInput>("Keyboard", canvas);
        // Each character key holds a child Text whose text is the character the key types; only
        // "a" and "b" keys exist.
        foreach (string c in new[] { "a", "b" })
            Ui<Text>("Label", Element("Key_" + c, InteractiveType.KeyboardCharBtn, keyboard.gameObject).gameObject).text = c;
        Element("Del", InteractiveType.KeyboardDelBtn, keyboard.gameObject);
        Element("Done", InteractiveType.KeyboardDoneBtn, keyboard.gameObject);
        Element("Shift", InteractiveType.KeyboardULBtn, keyboard.gameObject);
        canvas.SetActive(true);
        // One frame lets the panel run its start-up with the canvas now active, before any
        // assertion.
        Engine.Step();
    }

    /// <summary>
    /// Creates a named UI object under parent (worldPositionStays false keeps its local layout) and
    /// returns the added component.
    /// </summary>
    static T Ui<T>(string name, GameObject parent) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Uses the login and keyboard fields as they are at call time, so an element takes whatever
    /// those fields hold when it is built.
    /// </summary>
    csUtileInteractive Element(string name, InteractiveType type, GameObject parent)
    {
        var e = Ui<csUtileInteractive>(name, parent);
        e.m_Type = type;
        e.m_LoginManager = login;
        e.m_InputManager = keyboard;
        return e;
    }

    csUtileInteractive Find(string name)
    {
        // GameObject.Find only sees active objects, so an element must be active and uniquely
        // named to be pressed.
        return GameObject.Find(name).GetComponent<csUtileInteractive>();
    }

    static PointerEventData LeftButton()
    {
        return new PointerEventData { button = PointerEventData.InputButton.Left };
    }

    /// <summary>
    /// Presses happen back to back within one frame, with no Engine.Step between them.
    /// </summary>
    void Press(params string[] names)
    {
        foreach (string name in names)
            Find(name).OnPointerDown(LeftButton());
    }

    // The cloud's answer arrives off the main thread; Update picks it up on a later frame.
    void StepUntilTipShows()
    {
        // The wall-clock cap of 5000 ms ends the loop if no answer arrives, so the asserts that
        // follow fail instead of the test hanging.
        var clock = Stopwatch.StartNew();
        while (login.m_TipsGroup.alpha < 1f && clock.ElapsedMilliseconds < 5000)
            Engine.Step();
    }

    [Fact]
    public void TypingOnTheKeyboardAndLoggingInShowsTheRefusalTip()
    {
        BuildScene();
        // The user-name field is selected as soon as the panel starts.
        Assert.True(login.m_UserNameSelectedImg.enabled);

        // Trace: a, b give "ab"; Shift turns on upper case and a gives "abA"; Del leaves "ab"; a
        // again gives "abA", so upper case survives the delete.
        Press("Key_a", "Key_b", "Shift", "Key_a", "Del", "Key_a");
        Assert.Equal("abA", login.m_UserNameText.text);
        Assert.Equal("abA", login.m_TempFiledText.text);

        // Done moves the selection to the password field and clears the preview text.
        Press("Done");
        Assert.True(login.m_PasswordSelectedImg.enabled);
        Assert.False(login.m_UserNameSelectedImg.enabled);
        Assert.Equal("", login.m_TempFiledText.text);

        // With the user name "abA" and the password "b", the login is refused, and the answer
        // arrives on a later frame.
        Press("Key_b", "Login");
        StepUntilTipShows();
        Assert.Equal("提示：请填写正确用户名和密码", login.m_TipsText.text);
        Assert.Equal(1f, login.m_TipsGroup.alpha);
        // Within 3.5 s of play the tip has faded back to alpha 0.
        Engine.Run(3.5f);
        Assert.Equal(0f, login.m_TipsGroup.alpha);
        // No "[scene]" output means no scene was loaded, and the remember flag stays 0 because the
        // toggle was never turned on.
        Assert.DoesNotContain(Engine.Output, line => line.StartsWith("[scene]"));
        Assert.Equal(0, PlayerPrefs.GetInt("RemeberPWD", 0));
    }

    [Fact]
    public void AnEmptyFieldShowsItsTipWithoutLoggingIn()
    {
        BuildScene();
        // With an empty user name the tip appears at once, without stepping a frame.
        Press("Login");
        Assert.Equal("提示：用户名不正确", login.m_TipsText.text);
        Assert.Equal(1f, login.m_TipsGroup.alpha);

        // a fills the user name and the first Done moves to the password field; the second Done,
        // with the password still empty, is expected to show the password tip.
        Press("Key_a", "Done", "Done");
        Assert.Equal("提示：密码不正确", login.m_TipsText.text);
    }

    [Fact]
    public void TheRememberedNameAndPasswordFillTheFields()
    {
        // These are stored before BuildScene, so the panel finds them when it activates.
        PlayerPrefs.SetString("UserName", "ab");
        PlayerPrefs.SetString("Password", "ba");
        PlayerPrefs.SetInt("RemeberPWD", 1);
        BuildScene();
        Assert.Equal("ab", login.m_UserNameText.text);
        Assert.Equal("ba", login.m_PasswordText.text);
        // The preview mirrors the user-name field, which is the one selected at start.
        Assert.Equal("ab", login.m_TempFiledText.text);
        Assert.True(login.m_RemeberPWD.isOn);

        // Selecting the password field and deleting once turns "ba" into "b" and leaves the user
        // name untouched.
        Press("PasswordField", "Del");
        Assert.Equal("b", login.m_PasswordText.text);
        Assert.Equal("ab", login.m_UserNameText.text);
    }

    [Fact]
    public void AFieldTakesTwelveCharactersAtMost()
    {
        BuildScene();
        // Thirteen presses leave twelve characters; the last press is dropped.
        for (int i = 0; i < 13; i++)
            Press("Key_b");
        Assert.Equal("bbbbbbbbbbbb", login.m_UserNameText.text);
    }

    [Fact]
    public void HoverZoomsAKeyAndHighlightsTheNameField()
    {
        BuildScene();
        var key = Find("Key_a");
        var rect = (RectTransform)key.transform;
        key.OnPointerEnter(LeftButton());
        Engine.Run(0.1f);
        Assert.True(rect.anchoredPosition3D.z < -5f);
        Engine.Run(0.2f);
        Assert.Equal(-10f, rect.anchoredPosition3D.z);
        key.OnPointerExit(LeftButton());
        Engine.Run(0.3f);
        Assert.Equal(0f, rect.anchoredPosition3D.z);

        var field = Find("UserNameField");
        field.OnPointerEnter(LeftButton());
        Assert.True(field.m_SelectImg.enabled);
        field.OnPointerExit(LeftButton());
        Assert.False(field.m_SelectImg.enabled);
    }

    [Fact]
    public void TheExitButtonQuits()
    {
        BuildScene();
        Press("Exit");
        Assert.Contains("[quit]", Engine.Output);
    }
}
