// A zone of the level library (csGameManager.BuildZoneLibrary): its chapters, in Index order.
using System.Collections.Generic;

public class ZoneData
{
	public int Index;
	public List<ChapterData> Chapters = new List<ChapterData>();

	public ZoneData(int index)
	{
		Index = index;
	}
}
