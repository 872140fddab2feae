using UnityEngine;

public class xmHealthBar : MonoBehaviour 
{
	public Camera mainCam;
	public Camera healthCam;
	public Transform target;
	private Transform Transform;
	private Vector3 pos;
	
	void Awake()
	{
		Transform = transform;
	}
	
	void Update ()
	{
		pos = mainCam.WorldToScreenPoint(target.position);
		Transform.position = pos;
	}
}
