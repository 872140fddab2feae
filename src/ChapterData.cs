// A chapter of the level library: its levels and the atlas rectangles of its name and logo (the
// art is missing: placeholder sizes).
using UnityEngine;
using System.Collections.Generic;

public class ChapterData
{
	public int Index;
	public List<LevelData> Levels = new List<LevelData>();
	public Rect guiTextRect = new Rect(0, 0, 300, 50);
	public Rect guiLogoRect = new Rect(0, 0, 200, 200);

	public ChapterData(int index)
	{
		Index = index;
	}
}
