/*
 * Connects the login panels and the reward and invite buttons to the DHFacebook object found in
 * the scene. Start subscribes four handlers and picks the opening login panel. The handlers then
 * swap the buttons as logins and rewards arrive. OnDestroy removes the same four handlers.
 */
using UnityEngine;
using System;

public class FBPanelUI : MonoBehaviour {
	public FBLoginUI fb_login;
	public GameObject fb_reward;
	public GameObject fb_invite;
	
	DHFacebook fbManager;
	
	public event Action<bool> OnEnabled;
	
	void Start(){
	// Both buttons start hidden, even without a manager, until a login or reward event decides
	// which to show.
	fbManager = FindObjectOfType<DHFacebook>();
	fb_reward.SetActive(false);
	fb_invite.SetActive(false);
	
	if(fbManager){
		fbManager.OnLogin += FB_OnLogin;
		fbManager.OnRewardClaimed += FB_OnRewardClaimed;
		fbManager.OnNewReward += FB_OnNewReward;
		fbManager.OnEnabled += FB_OnEnabled;
		
		// With no connection the not-connected panel shows. Otherwise first-time users get the
		// first-login panel and returning users the regular one.
		if(fbManager.HasConnection()){
			if(!fbManager.HasEverLoggedInFB()){
				fb_login.ShowFirstLogin(true);
			}else{
				fb_login.ShowLoginUI(true);
			}
		}else{
			fb_login.ShowNotConnectedUI(true);
		}
	}
}

void FB_OnEnabled (bool obj)
{
	if(OnEnabled != null)
		OnEnabled(obj);
}

void FB_OnNewReward ()
{
	fb_reward.SetActive(true);
	fb_invite.SetActive(false);
}

void FB_OnRewardClaimed ()
{
	fb_reward.SetActive(false);
	fb_invite.SetActive(true);
}

void FB_OnLogin (bool success)
{
	if(success){
		fb_login.HideAll();
		// After a successful login the whole login group is deactivated, and exactly one of reward
		// or invite becomes visible.
		fb_login.gameObject.SetActive(false);
		if(fbManager.HasRewards())
			fb_reward.SetActive(true);
		else
			fb_invite.SetActive(true);
	}else{
		// A failed login brings back the same first-login or regular panel that Start chose.
		if(!fbManager.HasEverLoggedInFB()){
			fb_login.ShowFirstLogin(true);
		}else{
			fb_login.ShowLoginUI(true);
		}
	}
	
}



void OnDestroy(){
	if(fbManager){
		fbManager.OnLogin -= FB_OnLogin;
		fbManager.OnRewardClaimed -= FB_OnRewardClaimed;
		fbManager.OnNewReward -= FB_OnNewReward;
		fbManager.OnEnabled -= FB_OnEnabled;
	}
}
}
