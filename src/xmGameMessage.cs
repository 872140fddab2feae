/*
 * Holds a label with two tweens. OutMessage sets the text, uses text scale 1 when chapter 5 is
 * selected, plays messageOut, waits 30 seconds, then plays messageIn. The first instance to run
 * Awake becomes the static instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class xmGameMessage : MonoBehaviour {

	public dfTweenVector3 messageOut;
	public dfTweenVector3 messageIn;
	public dfLabel label;

    public static xmGameMessage instance;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

	IEnumerator OutMessage(string message)
	{
		label.Text = message;
		if (xmGameData.selectChapterNum == 5)
		{
			label.TextScale = 1f;
		}
		messageOut.Play();
		yield return new WaitForSeconds(30.0f);
		messageIn.Play();
	}
}
