/*
 * Shows the stored watermark on a TextMesh, or hides this object when none is set.
 */
using UnityEngine;

public class csUtilsWatermark : MonoBehaviour {

	public TextMesh m_Text;

	// Use this for initialization
	void Start () {
		if(string.IsNullOrEmpty(csUtilsSettings.m_Watermark)){
			gameObject.SetActive(false);
		}else{
			m_Text.text = csUtilsSettings.m_Watermark;
		}
	}
}
