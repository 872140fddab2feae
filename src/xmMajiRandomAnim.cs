/*
 * Plays grab_1, grab_2 or grab_3 at random on Start. The integer Random.Range excludes 4, so index
 * 0 is never chosen.
 */
using UnityEngine;

public class xmMajiRandomAnim : MonoBehaviour {

    public Animation anim;
    private string[] animsName = { "", "grab_1", "grab_2", "grab_3" };

	// Use this for initialization
	void Start () {
        anim.Play(animsName[Random.Range(1, 4)]);
	}
}
