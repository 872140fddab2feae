// The game's GUI sprites in numbered layers. Each frame the layers are drawn in number order and
// each layer in its own order, so later sprites cover earlier ones (csGameManager calls Draw from
// its OnGUI). A layer number is never given out twice; pushing onto a layer that is gone does
// nothing.
using UnityEngine;
using System.Collections.Generic;

public static class SpriteCollection
{
	static readonly SortedDictionary<int, List<Sprite>> Layers = new SortedDictionary<int, List<Sprite>>();
	static int NextLayer;

	public static int AddLayer()
	{
		Layers.Add(NextLayer, new List<Sprite>());
		return NextLayer++;
	}

	public static void PushBack(int layer, Sprite s)
	{
		if (Layers.ContainsKey(layer))
			Layers[layer].Add(s);
	}

	public static void PushFront(int layer, Sprite s)
	{
		if (Layers.ContainsKey(layer))
			Layers[layer].Insert(0, s);
	}

	public static void Remove(int layer, Sprite s)
	{
		if (Layers.ContainsKey(layer))
			Layers[layer].Remove(s);
	}

	public static void RemoveLayers()
	{
		Layers.Clear();
	}

	// Draws every visible sprite: its screen rectangle scaled about its centre, tinted by its
	// alpha, its atlas rectangle turned into texture coordinates when the texture's size is known.
	public static void Draw()
	{
		foreach (List<Sprite> layer in Layers.Values)
		{
			foreach (Sprite s in layer)
			{
				Rect r = s.ScreenPosition;
				if (s.Alpha <= 0f || s.Scale <= 0f || r.width == 0f || r.height == 0f)
					continue;
				Rect screen = new Rect(r.x + r.width * (1f - s.Scale) * 0.5f, r.y + r.height * (1f - s.Scale) * 0.5f, r.width * s.Scale, r.height * s.Scale);
				Texture tex = s.RenderMaterial != null ? s.RenderMaterial.mainTexture : null;
				Rect source = s.TexturePosition;
				if (tex != null && tex.width > 0 && tex.height > 0)
					source = new Rect(source.x / tex.width, 1f - source.yMax / tex.height, source.width / tex.width, source.height / tex.height);
				Graphics.DrawTexture(screen, tex, source, 0, 0, 0, 0, new Color(1f, 1f, 1f, s.Alpha), s.RenderMaterial);
			}
		}
	}
}
