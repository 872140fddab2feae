/*
 * Each frame, places this transform at the target's screen position as seen by mainCam.
 */
using UnityEngine;

public class xmHealthBar : MonoBehaviour 
{
	public Camera mainCam;
	public Camera healthCam;
	public Transform target;
	private Transform thisT;
	private Vector3 pos;
	
	void Awake()
	{
		thisT = transform;
	}
	
	void Update ()
	{
		pos = mainCam.WorldToScreenPoint(target.position);
		thisT.position = pos;
	}
}
