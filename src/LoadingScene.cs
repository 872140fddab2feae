/*
 * Loads the scene at build index selectedLevel plus one, and each frame eases a progress counter
 * toward an async load's progress, allowing activation at 100.
 */
using UnityEngine;

public class LoadingScene : MonoBehaviour {

    public Transform football;

    private AsyncOperation async = null;    // 异步对象
    private uint _nowprocess = 0;           // 当前进度

    void Start()
    {
        int requiredLevel = PlayerPrefs.GetInt("selectedLevel");
		Application.LoadLevel(requiredLevel+1);
    }
	
    void Update ()
    {
        if (async == null)
        {
            return;
        }

        uint toProcess;

        // Progress below 0.9 maps to a percentage, so 0.45 gives 45; from 0.9 on, the target is
        // 100.
        if (async.progress < 0.9f)
        {
            toProcess = (uint)(async.progress * 100);
        }
        else
        {
            toProcess = 100;
        }

        // The counter rises by at most one per frame, so activation comes 100 frames after loading
        // starts at the earliest.
        if (_nowprocess < toProcess)
        {
            ++_nowprocess;
        }

        if (_nowprocess == 100)
        {
			async.allowSceneActivation = true;
        }
    }
}
