/// <summary>
/// Alignment choices valued 0 to 11: none, nine anchors, Manual and Left.
/// </summary>
public enum AlignPos
{
	none = 0,
	 upperCenter = 1 ,
	 upperRight,
	 upperLeft,
	 DownCenter,
	 DownRight,
	 DownLeft,
	 MiddleCenter,
	 MiddleLeft,
	 MiddleRight,
	  Manual,
	Left
}
