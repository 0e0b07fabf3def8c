/*
 * Loads an image file (a save's preview) into a sprite.
 */
using System.IO;
using UnityEngine;

public class Img2Sprite : MonoBehaviour {

public static Img2Sprite instance;

	void Awake () {
		instance = this;
	}

	public Sprite LoadNewSprite (string path, float pixelsPerUnit) {
		Texture2D tex = new Texture2D(2, 2);
		tex.LoadImage(File.ReadAllBytes(path));
		tex.name = Path.GetFileName(path);
		return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f), pixelsPerUnit);
	}
}
