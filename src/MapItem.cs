using UnityEngine;

public class MapItem : MonoBehaviour {

    public int id;

	void Awake ()
    {
	}

    void Start ()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
