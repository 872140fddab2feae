/*
 * Toggles the on-screen keyboard between lower and upper case by rewriting the labels of each
 * character key found under this object at Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csUtilsPanelInput : MonoBehaviour {

	private List<Text> m_CharacterText = new List<Text>();

	private bool m_LowerChar = true;

	private csUtileInteractive[] m_Keyboard;
	public Text m_TempInputText;


	void Awake(){
		m_Keyboard = transform.GetComponentsInChildren<csUtileInteractive>();

		for(int i=0;i<m_Keyboard.Length;i++){
			if(m_Keyboard[i].m_Type == InteractiveType.KeyboardCharBtn){
				m_CharacterText.Add(m_Keyboard[i].GetComponentInChildren<Text>());
			}
		}
	}

	public void ChangeChar(){
		// Case follows this flag, not the current label, so mixed labels all end in one case after
		// a toggle.
		m_LowerChar = !m_LowerChar;

		for(int i=0;i<m_CharacterText.Count;i++){
			m_CharacterText[i].text = m_LowerChar ? m_CharacterText[i].text.ToLower() : m_CharacterText[i].text.ToUpper();
		}
	}
}
