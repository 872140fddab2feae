/*
 * Joins the game object's full name and the component's type name, with a placeholder for a
 * missing component.
 */
using UnityEngine;

public static class ComponentExtension {
	public static string GetFullName( this Component inComponent ) {
		return GameObjectUtils.GetFullName( inComponent ? inComponent.gameObject : null ) + ", " + (inComponent ? inComponent.GetType().Name : "Invalid Component");
	}
}
