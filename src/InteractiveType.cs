/// <summary>
/// Kinds of interactive control: user name and password fields, login and exit buttons, and
/// keyboard keys.
/// </summary>
public enum InteractiveType {
	UserNameInputField,
	PasswardInputField,
	LoginBtn,
	ExitBtn,
	KeyboardCharBtn,
	KeyboardDelBtn,
	KeyboardDoneBtn,
	KeyboardSpaceBtn,
	KeyboardULBtn
}
