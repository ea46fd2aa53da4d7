/*
 * Transform extensions that change only world position; each copies position, edits the struct
 * copy, then assigns it back.
 */
using UnityEngine;

static class ExtensionMethods {
	public static void SetX (this Transform trans, float x) {
		trans.position = new Vector3 (x, trans.position.y, trans.position.z);
	}

	public static void MoveBy (this Transform trans, float dx = 0, float dy = 0, float dz = 0) {
		Vector3 temp = trans.position;
		temp.x += dx;
		temp.y += dy;
		temp.z += dz;
		trans.position = temp;
	}

	public static void MoveBy (this Transform trans, Vector3 dv) {
		Vector3 temp = trans.position;
		temp.x += dv.x;
		temp.y += dv.y;
		temp.z += dv.z;
		trans.position = temp;
	}

	/// <summary>
	/// The Vector2 overload leaves z unchanged.
	/// </summary>
	public static void MoveBy (this Transform trans, Vector2 dv) {
		Vector3 temp = trans.position;
		temp.x += dv.x;
		temp.y += dv.y;
		trans.position = temp;
	}
}
