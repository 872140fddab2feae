/*
 * Builds a nine-slice panel from sprites cut out of one atlas material. The constructor turns
 * every named rectangle in the map into a sprite on the given layer, and RebuildPanel lays the
 * nine pieces around Position so that together they fill Size. SetSize and SetPosition store a
 * value and rebuild at once, while SetAlpha and the two Animate methods act on every slice alike.
 * The layout reads the keys CC, CL, CR, TC, TL, TR, BC, BL and BR, so the map must hold all nine.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIPanel
{
    public int Layer;
    public Vector2 Position;
    public Vector2 Size;
    public Material MaterialAtlas;

    private enum Dockmodes { TOPLEFT, TOP, TOPRIGHT, LEFT, CENTER, RIGHT, BOTTOMLEFT, BOTTOM, BOTTOMRIGHT }

    public Dictionary<string, Rect> SliceAtlas;
    public Dictionary<string, Sprite> Slices;
	
	/// <summary>
	/// Last alpha that was set or targeted; AnimateAlpha starts its fade from this value.
	/// </summary>
	private float cAlpha = 1;
    public GUIPanel(int layer, Material mat, Dictionary<string, Rect> map)
    {
        Layer = layer;
		
        Position = new Vector2();
        Size = new Vector2();
        MaterialAtlas = mat;
		SliceAtlas = map;
		
		Slices = new Dictionary<string, Sprite>();
		
		foreach (KeyValuePair<string, Rect> sliceInfo in  SliceAtlas)
		{
			Sprite slice = new Sprite(MaterialAtlas);
            // Each slice goes onto the layer as soon as it is made, in the dictionary's
            // enumeration order.
            SpriteCollection.PushBack(Layer, slice);
			slice.TexturePosition = new Rect(sliceInfo.Value);
			Slices.Add(sliceInfo.Key, slice);
		}
    }

	public void Clear()
	{
		foreach (KeyValuePair<string, Sprite> sliceInfo in  Slices)
		{
			SpriteCollection.Remove(Layer, sliceInfo.Value);
		}

		// The nine keys stay in the dictionary but hold null, so RebuildPanel or SetAlpha would
		// throw after Clear.
		Slices["CC"] = null;
		Slices["CL"] = null;
		Slices["CR"] = null;
		Slices["TC"] = null;
		Slices["TL"] = null;
		Slices["TR"] = null;
		Slices["BC"] = null;
		Slices["BL"] = null;
		Slices["BR"] = null;
		
	}
	
	public void RebuildPanel()
	{
		// Edge thickness is each edge slice's atlas size scaled by AspectMod, and the corners
		// reuse these widths and heights.
		float widthLeft = Slices["CL"].TexturePosition.width * GUIAtlas.AspectMod.x;
		float widthRight = Slices["CR"].TexturePosition.width * GUIAtlas.AspectMod.x;
		float heightTop = Slices["TC"].TexturePosition.height * GUIAtlas.AspectMod.y;
		float heightBottom = Slices["BC"].TexturePosition.height * GUIAtlas.AspectMod.y;
		
		// Position is the panel's centre. With AspectMod 1, Size.x 660 and 20-wide side slices,
		// CCWidth is 620, CC spans Position.x-310 to +310 and CL spans -330 to -310. A Size
		// smaller than the edges gives a negative centre.
		float CCWidth = (Size.x - (widthLeft + widthRight));
		float CCHeight = (Size.y - (heightTop + heightBottom));
		
		Slices["CC"].ScreenPosition = new  Rect(Position.x - (CCWidth * 0.5f), Position.y - (CCHeight * 0.5f), CCWidth, CCHeight);
		Slices["CL"].ScreenPosition = new  Rect(Position.x - ((CCWidth * 0.5f) + widthLeft), Position.y - (CCHeight * 0.5f), widthLeft, CCHeight);
		Slices["CR"].ScreenPosition = new  Rect(Position.x + (CCWidth * 0.5f), Position.y - (CCHeight * 0.5f), widthRight, CCHeight);
		Slices["TC"].ScreenPosition = new  Rect(Position.x - (CCWidth * 0.5f), Position.y - ((CCHeight * 0.5f) + heightTop), CCWidth, heightTop);
		Slices["TL"].ScreenPosition = new  Rect(Position.x - ((CCWidth * 0.5f) + widthLeft), Position.y - ((CCHeight * 0.5f) + heightTop), widthLeft, heightTop);
		Slices["TR"].ScreenPosition = new  Rect(Position.x + (CCWidth * 0.5f), Position.y - ((CCHeight * 0.5f) + heightTop), widthRight, heightTop);
		Slices["BC"].ScreenPosition = new  Rect(Position.x - (CCWidth * 0.5f), Position.y + (CCHeight * 0.5f), CCWidth, heightBottom);
		Slices["BL"].ScreenPosition = new  Rect(Position.x - ((CCWidth * 0.5f) + widthLeft), Position.y + (CCHeight * 0.5f), widthLeft, heightBottom);
		Slices["BR"].ScreenPosition = new  Rect(Position.x + (CCWidth * 0.5f), Position.y + (CCHeight * 0.5f), widthRight, heightBottom);
		
	}

	public void SetSize(Vector2 size)
	{
		Size = new Vector2(size.x, size.y);
		RebuildPanel();
	}
	
	public void SetPosition(Vector2 position)
	{
		Position = new Vector2(position.x, position.y);
		RebuildPanel();
	}
	
	public void SetAlpha(float alpha)
	{
		cAlpha = alpha;
		foreach (Sprite buttonSliceSprite in Slices.Values)
		{
			buttonSliceSprite.Alpha = cAlpha;
		}
	}
	
	public void AnimateAlpha(float TargetAlpha, float Duration, SelrolinGUIInterpolation.InterpolationTypes InterpolationType)
	{
		foreach (Sprite buttonSliceSprite in Slices.Values)
		{
			SelrolinGUIInterpolation.InterpolateGUI(buttonSliceSprite, SelrolinGUIInterpolation.ModTypes.ALPHA, InterpolationType, new Vector3(cAlpha, 0, 0), new Vector3(TargetAlpha, 0, 0), Duration);
		}
		// Stored at once, before the fade runs, so the next fade or SetAlpha starts from the
		// target.
		cAlpha = TargetAlpha;
	}
	
	public void AnimatePosition(Vector3 MoveVector, float Duration, SelrolinGUIInterpolation.InterpolationTypes InterpolationType)
	{
		foreach (Sprite buttonSliceSprite in Slices.Values)
		{
			// Slices move by MoveVector from where they are, but Position is unchanged, so a later
			// SetPosition or SetSize lays the panel out at the stored Position again.
			SelrolinGUIInterpolation.InterpolateGUI(buttonSliceSprite, SelrolinGUIInterpolation.ModTypes.POSITION, InterpolationType, new Vector3(0, 0, 0), MoveVector, Duration);
		}
	}
	
}
