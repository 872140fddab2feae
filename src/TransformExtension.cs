/*
 * Adds Transform shortcuts that find a named child through GameObjectUtils and, in
 * GetChildComponent, read a component of type T from that child.
 */
using UnityEngine;

public static class TransformExtension {

	public static Transform FindChildByName( this Transform inTransform, string inName ) {
		return GameObjectUtils.FindChildByName( inTransform, inName );
	}

	public static T GetChildComponent<T>( this Transform inTransform, string inName ) where T : Component {
		Transform childTransform = GameObjectUtils.FindChildByName( inTransform, inName );
		return childTransform.GetComponent<T>();
	}
}
