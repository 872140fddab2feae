/*
 * Toggles this object's renderer on and off on each click.
 */
using UnityEngine;

public class DisableRendererOnMouseDown : MonoBehaviour
{
	void OnMouseDown()
	{
		GetComponent<Renderer>().enabled = !GetComponent<Renderer>().enabled;
	}
}
