using System;
using UnityEngine;

public static class VectorHelper {

	// Angle in degrees from one vector to another, signed by the side of the axis it turns around.
	public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis) {
		float lengths = (float)Math.Sqrt((from.x * from.x + from.y * from.y + from.z * from.z) * (to.x * to.x + to.y * to.y + to.z * to.z));
		if (lengths < 1e-15f) {
			return 0;
		}
		float cos = Mathf.Clamp((from.x * to.x + from.y * to.y + from.z * to.z) / lengths, -1f, 1f);
		float angle = (float)(Math.Acos(cos) * 180.0 / Math.PI);

		float crossX = from.y * to.z - from.z * to.y;
		float crossY = from.z * to.x - from.x * to.z;
		float crossZ = from.x * to.y - from.y * to.x;
		float side = axis.x * crossX + axis.y * crossY + axis.z * crossZ;
		return side < 0 ? -angle : angle;
	}

	public static Vector3 Copy(this Vector3 vector) {
		return new Vector3(vector.x, vector.y, vector.z);
	}
}
