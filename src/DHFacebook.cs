using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Facebook manager of the menu. The sign-in service behind it is a stand-in that never signs in.
/// </summary>
public class DHFacebook : MonoBehaviour {

	public event Action<bool> OnLogin;
	public event Action OnRewardClaimed;
	public event Action OnNewReward;
	public event Action<bool> OnEnabled;

	public string selected_id = string.Empty;
	int rewards_pending;

	/// <summary>
	/// The service reports itself ready one frame after start, once the panels have subscribed.
	/// </summary>
	IEnumerator Start () {
		yield return null;
		if(OnEnabled != null)
			OnEnabled(true);
	}

	public bool HasConnection()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public bool HasEverLoggedInFB()
	{
		return PlayerPrefs.GetInt("fb_logged", 0) == 1;
	}

	public bool HasRewards()
	{
		return rewards_pending > 0;
	}

	public void Login()
	{
		// Stand-in sign-in service: every attempt fails.
		if(OnLogin != null)
			OnLogin(false);
	}

	public void selected_player(string id)
	{
		selected_id = id;
	}

	public void de_selected_player()
	{
		selected_id = string.Empty;
	}
}
