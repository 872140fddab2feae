/*
 * Returns the vector with only z replaced; Vector3 is a struct, so the caller's vector stays
 * unchanged.
 */
using UnityEngine;

public static class CalculationMethods {

	public static Vector3 ModifyZ(Vector3 v, float z) {
		v.z = z;
		return v;
	}
}
