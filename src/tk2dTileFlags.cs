using UnityEngine;



/// <summary>
/// Tile flags. These are added to the tile index
/// </summary>
[System.Flags]
public enum tk2dTileFlags
{
	/// <summary>
	/// Flags sit in bits 24 to 26, above the tile index in the low bits, so a flagged index needs
	/// masking before use.
	/// </summary>
	None    = 0x00000000,
	FlipX   = 1 << 24,
	FlipY   = 1 << 25,
	Rot90   = 1 << 26,
}
