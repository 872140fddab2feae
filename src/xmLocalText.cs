/*
 * On Awake, sets the attached Text to the localized name for id, read from the localization
 * singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class xmLocalText : MonoBehaviour 
{
	public string id ;

	private Text label;

	void Awake()
	{
		label = GetComponent<Text>();
		Init();
	}

	void Init()
	{
		label.text = xmLocalizationManager.instance.GetTextById(id).name;
	}
}
