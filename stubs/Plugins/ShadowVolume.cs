// Stand-in for the Shadow Volume Toolkit plug-in (ShadowVolumeSource): only the members the game calls.
using UnityEngine;

public class ShadowVolumeSource : MonoBehaviour {
	public Color ShadowColor = new Color(0f, 0f, 0f, 0.5f);
}
