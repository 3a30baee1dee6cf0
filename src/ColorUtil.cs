/*
 * Builds colours from a single channel and an alpha, and copies a colour while replacing chosen
 * channels. A value of -1 means keep the old channel, which is how the single-channel helpers
 * route through UpdateColor.
 */
using UnityEngine;

public class ColorUtil : MonoBehaviour {

    public static Color ClearWhite = new Color(1, 1, 1, 0);

	public static Color GetRed (float alpha = 1) {
		return new Color (1, 0, 0, alpha);
	}

	public static Color GetGreen (float alpha = 1) {
		return new Color (0, 1, 0, alpha);
	}

	public static Color GetBlue (float alpha = 1) {
		return new Color (0, 0, 1, alpha);
	}

	public static Color GetWhite (float alpha = 1) {
		return new Color (1, 1, 1, alpha);
	}

	//universal basics. Useless if there is not a lot of change from previous color

	public static Color UpdateRedOnColor (Color oldColor, float newRed = -1) {
		return UpdateColor (oldColor, newRed, -1, -1, -1); 
	}

	public static Color UpdateGreenOnColor(Color oldColor, float newGreen = -1) {
		return UpdateColor (oldColor, -1, newGreen, -1, -1);
	}

	public static Color UpdateBlueOnColor(Color oldColor, float newBlue = -1) {
		return UpdateColor (oldColor, -1, -1, newBlue, -1);
	}

	public static Color UpdateAlphaOnColor(Color oldColor, float newAlpha = -1) {
		return UpdateColor (oldColor, -1, -1, -1, newAlpha);
	}

	/// <summary>
	/// Because -1 marks keep, no channel can be set to exactly -1. Example: UpdateAlphaOnColor of
	/// opaque red with 0.5 gives (1, 0, 0, 0.5).
	/// </summary>
	public static Color UpdateColor (Color oldColor, float newRed = -1, float newGreen = -1, float newBlue = -1, float newAlpha = -1) {

		Color newColor = new Color ();

		newColor.r = newRed != -1 ? newRed : oldColor.r;
		newColor.g = newGreen != -1 ? newGreen : oldColor.g;
		newColor.b = newBlue != -1 ? newBlue : oldColor.b;
		newColor.a = newAlpha != -1 ? newAlpha : oldColor.a;

		return newColor;
	}
}
