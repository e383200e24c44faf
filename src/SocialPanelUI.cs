/*
 * A news panel whose visibility follows FBPanel's OnEnabled event, notifying a state change on
 * each toggle; its show and hide hooks do nothing.
 */
using UnityEngine;

public class SocialPanelUI : NewsPanelUI
{
	public FBPanelUI FBPanel;
	protected override void OnStart ()
	{
		if(FBPanel)
		{
			FBPanel.OnEnabled += OnDHFacebookEnabled;
		}
	}

	void OnDHFacebookEnabled (bool obj)
	{
		gameObject.SetActive(obj);
		notifyStateChange();
	}

	public override void OnHide() {
	}
	public override void OnShow() {
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if(FBPanel)
		{
			FBPanel.OnEnabled -= OnDHFacebookEnabled;
		}
	}
}
