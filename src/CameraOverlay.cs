/*
 * Stretches each child transform of this camera so it fills the camera's view, every frame and in
 * edit mode too. Start collects the children once; Update sizes them from the orthographic size
 * or, for a perspective camera, from field of view and each child's distance after turning it to
 * face the camera.
 */
using UnityEngine;

using System.Collections.Generic;

[RequireComponent (typeof (Camera))]
[ExecuteInEditMode]
public class CameraOverlay : MonoBehaviour {
	/// <summary>
	/// Every transform under the camera except its own; stays null when there are none, which makes
	/// Update do nothing.
	/// </summary>
	List<Transform> quads;
	void Start(){
		Transform[] allTransforms = this.gameObject.GetComponentsInChildren<Transform>();
		if(allTransforms.Length>0){
			foreach(Transform t in allTransforms){
				if(t!=this.transform){
					if(quads==null){
						quads = new List<Transform>();
					}
					quads.Add(t);
				}
			}
		}
		if(quads==null || !GetComponent<Camera>()){
			Debug.Log("This script must be attached to Camera. Camera must have at least one Quad Transform as a child");
			return;
		}
	}
	void Update(){
		if(GetComponent<Camera> () && quads!=null){
			float distance;
			Vector3 scale;
			
			//for empty gameobjects holding orthographic cameras (this is so useful!)
			//http://wiki.unity3d.com/index.php?title=OrthoDolly
			if(GetComponent<Camera> ().orthographic){
				// Orthographic size 5 on a 1920x1080 screen gives height 10 and width about 17.78,
				// the whole view in world units.
				float screenAspect = (float)Screen.width / (float)Screen.height;
				float cameraHeight = GetComponent<Camera> ().orthographicSize * 2;
				scale = new Vector3(cameraHeight * screenAspect,cameraHeight,0);
				foreach(Transform quad in quads){
					quad.localScale = new Vector3(scale.x,scale.y,1);
				}
			}else{
				foreach(Transform quad in quads){
					distance = Vector3.Distance(quad.position, GetComponent<Camera> ().transform.position);
					quad.LookAt(GetComponent<Camera> ().transform);
					//don't render if too close or too far
					if(distance < GetComponent<Camera> ().nearClipPlane){
						// Moves the quad by 1.1 times the near-plane distance, then the distance
						// is measured again so the size below matches the new spot.
						Vector3 dir = 1.1f*GetComponent<Camera> ().nearClipPlane*quad.forward;
						quad.Translate(dir);
						//calulate distance again
						distance = Vector3.Distance(quad.position, GetComponent<Camera> ().transform.position);
					}
					
					// Visible height at distance d is 2*tan(fov/2)*d: a 60 degree field of view at
					// distance 10 gives about 11.55, and width is that times the aspect.
					float height = Mathf.Tan(GetComponent<Camera> ().fieldOfView * Mathf.Deg2Rad * 0.5f) * distance * 2f;
					float width = height * GetComponent<Camera> ().aspect;
					quad.localScale = new Vector3(width,height,1);
				}		
			}
		}
	}
}
