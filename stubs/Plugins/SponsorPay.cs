// Stands in for the SponsorPay (Fyber) plug-in: no ad is shown; a Brand Engage video started is reported closed without reward.
using System;
using UnityEngine;

namespace SponsorPay
{
	public class SponsorPayPlugin
	{
		public event Action<bool> OnBrandEngageRequestResponseReceived;
		public event Action<string> OnBrandEngageRequestErrorReceived;
		public event Action<string> OnNativeExceptionReceived;
		public event Action<string> OnBrandEngageResultReceived;

		public string Start(string appId, string userId, string securityToken)
		{
			Debug.Log("[SponsorPay] start " + appId);
			return appId + ":" + userId;
		}

		public void StartBrandEngage()
		{
			Debug.Log("[SponsorPay] no video to show");
			PluginFrame.Later(() => { if (OnBrandEngageResultReceived != null) OnBrandEngageResultReceived("CLOSE_ABORTED"); });
		}
	}
}

public class SponsorPayPluginMonoBehaviour : MonoBehaviour
{
	static SponsorPay.SponsorPayPlugin plugin;
	public static SponsorPay.SponsorPayPlugin PluginInstance { get { return plugin ?? (plugin = new SponsorPay.SponsorPayPlugin()); } }
}
