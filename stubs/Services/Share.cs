// Stand-in for the native share sheet: prints what would be shared and keeps the last share.
using UnityEngine;

public static class UM_ShareUtility
{
	// The last share (public for tests).
	public static string LastCaption, LastMessage;
	public static Texture2D LastTexture;
	public static int ShareCount;

	public static void ShareMedia(string caption, string message, Texture2D texture)
	{
		LastCaption = caption; LastMessage = message; LastTexture = texture; ShareCount++;
		Debug.Log("[share] " + caption + ": " + message + (texture != null ? " (image " + texture.width + "x" + texture.height + ")" : ""));
	}
}
