// Stands in for the Adunion ad layer (Adunion4Unity, AdVedioCallBack): no ad is shown; a video asked for is reported watched one frame later.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Adunion4Unity
{
	static Adunion4Unity instance;
	public static Adunion4Unity Instance { get { return instance ?? (instance = new Adunion4Unity()); } }

	public bool isFromResultUI;

	public void pluseLog(string msg) { Debug.Log("[Adunion] " + msg); }

	public void ShowVideoAd(string placement)
	{
		Debug.Log("[Adunion] video ad " + placement);
		PluginFrame.Later(AdVedioCallBack.Instance.watched);
	}

	public void ShowFullScreenAd(string placement) { Debug.Log("[Adunion] full screen ad " + placement); }
	public void HiddenVideoIcon() { Debug.Log("[Adunion] video icon hidden"); }
	public void ShowVideoIconUnderTopBar() { Debug.Log("[Adunion] video icon under top bar"); }
	public void ShowVideoIconStoreMenu() { Debug.Log("[Adunion] video icon store menu"); }
	public void ShowVideoIconStore_GoldMenu() { Debug.Log("[Adunion] video icon store gold menu"); }
	public void ShowVideoIconWeaponShopNUpgrade() { Debug.Log("[Adunion] video icon weapon shop and upgrade"); }

	// On a device the ad layer shows its exit ad; the quit itself is left to the game's own alert.
	public void ExitGame() { Debug.Log("[Adunion] exit ad"); }
}

public class AdVedioCallBack
{
	static AdVedioCallBack instance;
	public static AdVedioCallBack Instance { get { return instance ?? (instance = new AdVedioCallBack()); } }

	Action callback;

	public void SetCallback(Action cb) { callback = cb; }
	public void stratPauseTimer() { Debug.Log("[Adunion] pause timer started"); }
	public void stopPauseTimer() { Debug.Log("[Adunion] pause timer stopped"); }
	public void hideIconDelay() { Debug.Log("[Adunion] video icon hidden after a delay"); }

	internal void watched()
	{
		Action cb = callback;
		callback = null;
		Debug.Log("[Adunion] video watched");
		if (cb != null) cb();
	}
}

// Runs the plug-ins' answers on a later engine frame, from a kept hidden object.
class PluginFrame : MonoBehaviour
{
	static PluginFrame instance;
	readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

	internal static void Later(Action a)
	{
		if (instance == null) {
			GameObject go = new GameObject("PluginFrame");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<PluginFrame>();
		}
		instance.queue.Add(new KeyValuePair<int, Action>(Time.frameCount, a));
	}

	void Update()
	{
		List<KeyValuePair<int, Action>> due = queue.FindAll(q => q.Key < Time.frameCount);
		queue.RemoveAll(q => q.Key < Time.frameCount);
		foreach (KeyValuePair<int, Action> q in due) q.Value();
	}
}
