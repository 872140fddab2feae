/*
 * Waits one second after start, then loads the IslandMenu scene.
 */
using UnityEngine;

public class BlankScene : MonoBehaviour {
    void Start()
    {
        Invoke("NextScene",1.0f);
    }

    void NextScene()
    {
        Application.LoadLevel("IslandMenu");
    }
}
