using UnityEngine;

/// <summary>
/// Lengths in the scripts are given for a 1280x720 reference screen; these scale them to the real
/// one.
/// </summary>
public static class Utils {

	public static float getX(float x) {
		return x * Screen.width / 1280f;
	}

	public static float getY(float y) {
		return y * Screen.height / 720f;
	}
}
