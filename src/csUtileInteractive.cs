/*
 * Drives one pointer-aware element of the login panel or on-screen keyboard, chosen by m_Type.
 * Hover either shows a selection image or eases the element in Z toward OnHoverZ; a left click
 * calls the login or input panel method for that type.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class csUtileInteractive : MonoBehaviour,IPointerDownHandler,IPointerEnterHandler,IPointerExitHandler {

	public InteractiveType m_Type;
	public float OnHoverZ = -10f;
	public csUtilsPanelLogin m_LoginManager;
	public csUtilsPanelInput m_InputManager;

	private RectTransform m_RectT;
	public float restZ;

	private bool Zoomed = false;

	private Text m_Text;

	public Image m_SelectImg;

	void Awake(){
		m_RectT = transform as RectTransform;

		if(m_Type == InteractiveType.KeyboardCharBtn){
			// Only character keys read their label, which OnPointerDown later sends as the typed
			// text.
			m_Text = transform.GetComponentInChildren<Text>();
		}
	}

	void Update () {	
		// Z moves by (OnHoverZ-restZ)*6 per second and is clamped with OnHoverZ as the lower and
		// restZ as the upper bound; with OnHoverZ -10 and restZ 0, z drops 60 units per second
		// while hovered and climbs back otherwise.
		m_RectT.anchoredPosition3D = CalculationMethods.ModifyZ(
			m_RectT.anchoredPosition3D, 
			Mathf.Clamp(
				Zoomed ? 
					m_RectT.anchoredPosition3D.z+Time.deltaTime*(OnHoverZ-restZ)*6 : 
					m_RectT.anchoredPosition3D.z-Time.deltaTime*(OnHoverZ-restZ)*6,
				OnHoverZ, 
				restZ)
				);
	}

	public void OnPointerEnter (PointerEventData eventData)
	{
		// The input field and exit button show a highlight image instead of moving.
		if(m_Type == InteractiveType.UserNameInputField||m_Type == InteractiveType.ExitBtn){
			m_SelectImg.enabled = true;
		}else{
			Zoomed = true;
		}
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		if(m_Type == InteractiveType.UserNameInputField||m_Type == InteractiveType.ExitBtn){
			m_SelectImg.enabled = false;
		}else{
			Zoomed = false;
		}
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		if(eventData.button == PointerEventData.InputButton.Left){
			switch(m_Type){
			case InteractiveType.UserNameInputField:
				m_LoginManager.SelectUserNameInputField();
				break;
			case InteractiveType.PasswardInputField:
				m_LoginManager.SelectPasswordInputField();
				break;
			case InteractiveType.LoginBtn:
				m_LoginManager.LoginAction();
				break;
			case InteractiveType.ExitBtn:
				Application.Quit();
				break;
			case InteractiveType.KeyboardCharBtn:
				m_LoginManager.InputChar(m_Text.text);
				break;
			case InteractiveType.KeyboardDelBtn:
				m_LoginManager.DeleteChar();
				break;
			case InteractiveType.KeyboardDoneBtn:
				m_LoginManager.DoneAction();
				break;
			case InteractiveType.KeyboardSpaceBtn:
				m_LoginManager.InputChar(" ");
				break;
			case InteractiveType.KeyboardULBtn:
				m_InputManager.ChangeChar();
				break;
			}
		}
	}
}
