/*
 * On click, shows a video ad and registers videoCallback, set earlier through SetCallback, with
 * AdVedioCallBack.
 */
using UnityEngine;
using System;

namespace Video
{
	public class VideoButton : MonoBehaviour {

		public Action videoCallback;
		void OnMouseDown()
		{
			Adunion4Unity.Instance.pluseLog("+++ VideoButton Down");
			Adunion4Unity.Instance.ShowVideoAd("14");

			AdVedioCallBack.Instance.SetCallback(videoCallback);
		}
		
		public void SetCallback(Action ac){
			videoCallback = ac;
		}
	}
}
