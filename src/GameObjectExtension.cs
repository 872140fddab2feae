using UnityEngine;

public static class GameObjectExtension {

	// Activates or deactivates the object and every object below it.
	public static void _SetActiveRecursively( this GameObject inObject, bool inActive ) {
		foreach( Transform child in inObject.transform )
			_SetActiveRecursively( child.gameObject, inActive );
		inObject.SetActive( inActive );
	}
}
