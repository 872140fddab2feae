/*
 * Declares an empty component, listed under Effects in the editor's component menu.
 */
using UnityEngine;

[AddComponentMenu("Effects/Water droplets mgr")]

public class WaterDropletsMgr : MonoBehaviour
{
	
}
