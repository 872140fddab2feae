// A sprite of the game's own GUI: the rectangle TexturePosition of its material's atlas (texture
// pixels, y from the top) drawn into ScreenPosition (screen pixels from the top left), faded by
// Alpha and scaled about its centre by Scale. SpriteCollection holds and draws it.
using UnityEngine;

public class Sprite
{
	public Rect TexturePosition;
	public Rect ScreenPosition;
	public float Alpha = 1f;
	public float Scale = 1f;
	public Material RenderMaterial;

	public Sprite(Material mat)
	{
		RenderMaterial = mat;
	}
}
