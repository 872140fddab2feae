/*
 * Draws a line of bitmap text as one Sprite per character on a SpriteCollection layer, each cut
 * from a font atlas material through a char-to-rect map. SetText discards the old glyph sprites
 * and lays out new ones left to right. SetPosition, SetAlpha and SetScale then move or restyle
 * them, and the Animate methods hand each glyph to SelrolinGUIInterpolation. TotalWidth and
 * TotalHeight are in texture units, so callers multiply them by GUIAtlas.AspectMod when centering.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextLabel
{

  public int Layer;

  public Rect ScreenPosition;

  public Material FontMaterial;

  public List<Sprite> Characters;

  public Dictionary<char,Rect> FontMap;

  /// <summary>
  /// Extra gap added after each glyph, in texture units; a negative value such as the -2 that
  /// StoreMenu uses tightens the text.
  /// </summary>
  public float Kerning = 1f;

  public float TotalWidth;

  public float TotalHeight;

  /// <summary>
  /// Current alpha and scale, applied to glyphs created by later SetText calls and used as tween
  /// start values.
  /// </summary>
  private float cAlpha = 1f;

  private float cScale = 1f;

  public TextLabel (int layer, Material mat, Dictionary<char,Rect> map) {
    Layer = layer;
    ScreenPosition = new Rect();
    Characters = new List<Sprite>();
    FontMaterial = mat;
    FontMap = map;
    TotalWidth = 0f;
    TotalHeight = 0f;
  }

  /// <summary>
  /// The position is set before the text so the glyphs are placed there directly.
  /// </summary>
  public TextLabel (Rect initialPosition, string text, int layer, Material mat, Dictionary<char,Rect> map) {
    Layer = layer;
    ScreenPosition = new Rect(initialPosition);
    Characters = new List<Sprite>();
    FontMaterial = mat;
    FontMap = map;
    SetText(text);
  }

  public void SetText(string text){
    SetText(text,false);
  }

  /// <summary>
  /// Width example: five glyphs 20 units wide with Kerning -2 give TotalWidth = 5 * 18 = 90,
  /// trailing kerning included. Characters missing from FontMap are logged and take no space.
  /// </summary>
  public void SetText(string text, bool animate)
  {
    Clear();
    float tW = 0f;
    TotalHeight = 0f;

    for (int i = 0 ; i < text.Length; i ++)
    {
      if (FontMap.ContainsKey(text[i]))
      {
        Sprite newChar = new Sprite(FontMaterial);
        SpriteCollection.PushBack(Layer,newChar);
        newChar.TexturePosition = new Rect(FontMap[text[i]]);
        newChar.ScreenPosition = new Rect(ScreenPosition.x + tW * GUIAtlas.AspectMod.x,ScreenPosition.y,newChar.TexturePosition.width* GUIAtlas.AspectMod.x,newChar.TexturePosition.height* GUIAtlas.AspectMod.y);
        tW += Kerning + (newChar.TexturePosition.width);
        Characters.Add(newChar);
        newChar.Alpha = cAlpha;
        newChar.Scale = cScale;

        if (newChar.TexturePosition.height > TotalHeight)
        {
          TotalHeight = newChar.TexturePosition.height;
        }

        if (animate)
        {
          // Each glyph grows from 0 to cScale over (i + 2) * 0.1 seconds, so the first settles at
          // 0.2 s and the fourth at 0.5 s.
          SelrolinGUIInterpolation.InterpolateGUI(newChar, SelrolinGUIInterpolation.ModTypes.SCALE, SelrolinGUIInterpolation.InterpolationTypes.ELASTIC, new Vector3(0f,0f,0f), new Vector3(cScale,0f,0f), (i+2) * .1f);
        }
      }
      else{
        Debug.Log("Key: _" + text[i] + "_ does not exist.");
      }
    }
    TotalWidth = tW;
  }

  /// <summary>
  /// Only the x and y of the rect are used; glyphs are laid out again from there with the same
  /// spacing as SetText.
  /// </summary>
  public void SetPosition(Rect screenPosition)
  {
    float xMod = GUIAtlas.AspectMod.x;
    float yMod = GUIAtlas.AspectMod.y;
    ScreenPosition = new Rect(screenPosition);
    float tW = 0f;
    foreach (Sprite s in Characters) {
      s.ScreenPosition = new Rect(ScreenPosition.x + tW * xMod,ScreenPosition.y,s.TexturePosition.width* xMod,s.TexturePosition.height* yMod);
      tW += Kerning + (s.TexturePosition.width);

      if (s.TexturePosition.height > TotalHeight)
      {
        TotalHeight = s.TexturePosition.height;
      }
    }

    TotalWidth = tW;
  }

  public void SetAlpha(float val)
  {
    cAlpha = val;
    foreach (Sprite s in Characters)
    {
      s.Alpha = val;
    }
  }

  public void SetScale(float val)
  {
    cScale = val;
    foreach (Sprite s in Characters)
    {
      s.Scale = val;
    }

    // Re-applies the position so the glyph rects are rebuilt after the scale change.
    SetPosition(ScreenPosition);

  }

  /// <summary>
  /// Glyphs tween from the cached alpha, and cAlpha takes the target at once, so a later SetAlpha
  /// or SetText starts from the end value.
  /// </summary>
  public void AnimateAlpha(float TargetAlpha, float Duration, SelrolinGUIInterpolation.InterpolationTypes InterpolationType)
  {
    foreach (Sprite s in Characters)
    {
      SelrolinGUIInterpolation.InterpolateGUI(s, SelrolinGUIInterpolation.ModTypes.ALPHA, InterpolationType, new Vector3(cAlpha, 0f, 0f), new Vector3(TargetAlpha, 0f, 0f), Duration);
    }

    cAlpha = TargetAlpha;
  }

  public void AnimatePosition(Vector3 MoveVector, float Duration, SelrolinGUIInterpolation.InterpolationTypes InterpolationType)
  {
    // ScreenPosition jumps to the end point with zero size, while each glyph tweens by MoveVector
    // from its current place.
    ScreenPosition = new Rect(ScreenPosition.x + MoveVector.x,ScreenPosition.y + MoveVector.y, 0f,0f);

    foreach (Sprite s in Characters)
    {
      SelrolinGUIInterpolation.InterpolateGUI(s, SelrolinGUIInterpolation.ModTypes.POSITION, InterpolationType, new Vector3(0f, 0f, 0f), MoveVector, Duration);
    }
  }

  public void AnimateScale(float TargetScale, float Duration, SelrolinGUIInterpolation.InterpolationTypes InterpolationType)
  {
    foreach (Sprite s in Characters)
    {
      SelrolinGUIInterpolation.InterpolateGUI(s, SelrolinGUIInterpolation.ModTypes.SCALE, InterpolationType, new Vector3(cScale, 0f, 0f), new Vector3(TargetScale, 0f, 0f), Duration);
    }

    cScale = TargetScale;
  }

  /// <summary>
  /// Each glyph is removed from its layer before the reference is dropped, so the sprites stop
  /// drawing.
  /// </summary>
  public void Clear()
  {
    for(int i = 0; i < Characters.Count; i ++)
    {
      SpriteCollection.Remove(Layer, Characters[i]);
      Characters[i] = null;
    }
    Characters.Clear();
  }
}
