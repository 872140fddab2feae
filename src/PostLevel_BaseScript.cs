// The character on the intro prefabs (Intros/MainIntro and the result screens' Intros/PostLevel_
// Excellent, _Great, _Good): it plays the animation clip of its reaction to each result-screen
// button, and a swipe turns it a quarter turn about its vertical axis.
using UnityEngine;

public class PostLevel_BaseScript : MonoBehaviour
{
	public void PlayIntro()
	{
		Play("Intro");
	}

	public void PlayReload()
	{
		Play("Reload");
	}

	public void PlayNext()
	{
		Play("Next");
	}

	public void PlayMain()
	{
		Play("Main");
	}

	public void SpinRight()
	{
		transform.Rotate(0f, 90f, 0f);
	}

	public void SpinLeft()
	{
		transform.Rotate(0f, -90f, 0f);
	}

	void Play(string clip)
	{
		GetComponent<Animation>().Play(clip);
	}
}
