using UnityEngine;

// Finds and names objects in a Transform hierarchy, for TransformExtension and ComponentExtension.
public static class GameObjectUtils {

	// The first descendant of inTransform with the given name, depth first; null if there is none.
	public static Transform FindChildByName( Transform inTransform, string inName ) {
		foreach( Transform child in inTransform ) {
			if( child.name == inName )
				return child;
			Transform found = FindChildByName( child, inName );
			if( found != null )
				return found;
		}
		return null;
	}

	// The path of names from the root, "Root/Child/Name"; a null or destroyed object is "Invalid GameObject".
	public static string GetFullName( GameObject inObject ) {
		if( !inObject )
			return "Invalid GameObject";
		Transform parent = inObject.transform.parent;
		return parent == null ? inObject.name : GetFullName( parent.gameObject ) + "/" + inObject.name;
	}
}
