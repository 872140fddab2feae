/*
 * Turns thisT about its local up axis by 2.0 times deltaTime each frame, once CanRotate has been
 * called.
 */
using UnityEngine;

public class xmIdolRotate : MonoBehaviour
{
	public bool canRotate;

	public Transform thisT;

	void Awake()
	{
		canRotate = false;
	}
	
	public void CanRotate()
	{
		canRotate = true;
	}
	
	void Update()
	{
		if (canRotate)
		{
			thisT.RotateAroundLocal(Vector3.up, 2.0f * Time.deltaTime);
		}
	}
	
}
