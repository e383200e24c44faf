/*
 * Shows one News item in a panel and grants its prizes the first time the player clicks it.
 * Populate fills the text and image and subscribes OnClick to the NewsUI click event, or hides the
 * panel when the item was claimed in an earlier session. Prizes whose key is in DELAYED_REWARDS
 * are saved as a pending reward and granted by giveDelayedReward after a delay; since the pending
 * key stays saved until the grant finishes, Start resumes it after a scene reload. Other prizes
 * are written to saved data straight away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewsPanelUI : MonoBehaviour {
	public const int MAX_QUANTITY = 100;
	public const string DELAYED_REWARD_KEY = "delayed_reward";
	public const string DELAYED_REWARD_QUANTITY_KEY = "delayed_reward_qty";
	private const float DELAY_TIME = 2.0f;

	//store the rewards for news that are shown right after the menu
	private static List<string> DELAYED_REWARDS = new List<string>() {
		"gold"
	};

	[SerializeField] private tk2dTextMesh title;
	[SerializeField] private tk2dSpriteFromTexture img;
	[SerializeField] private tk2dTextMesh text;

	private NewsUI newsUI;
	private News theNews;
	private bool subscribed;

	#region events
	public delegate void PanelStateHandler();
	public event PanelStateHandler OnStateChange;

	private tk2dSprite _Indicator;
	public tk2dSprite Indicator {
		get { return this._Indicator; }
		set { this._Indicator = value; }
	}
	#endregion

	public void Awake() {
		OnAwake();
	}

	protected virtual void OnAwake() {

	}

	public void Start() {
		if (!newsUI) {
			newsUI = FindObjectOfType(typeof(NewsUI)) as NewsUI;
		}

		// The pending key is cleared before restarting; giveDelayedReward saves it again one frame
		// later and only clears it after the grant, so a reload in between resumes it once more.
		string delayedRewardKey = SaveLoadData.loadString(DELAYED_REWARD_KEY);
		if (!string.IsNullOrEmpty(delayedRewardKey)) {
			SaveLoadData.saveString(DELAYED_REWARD_KEY, string.Empty);
			Prize p = new Prize() {
				Key = delayedRewardKey,
				Value = SaveLoadData.loadInt(DELAYED_REWARD_QUANTITY_KEY),
				IsAccumulative = true
			};

			StartCoroutine(giveDelayedReward(1f, p));
		}

		OnStart();
	}

	protected virtual void OnStart() {
	}

	/// <summary>
	/// Hides the panel when the item is claimed (ID flag 1), no reward is pending, and the current
	/// session count is greater than the one saved on claiming. Example: claimed in session 5,
	/// viewed in session 6, hidden. A missing session value defaults to the current count, so the
	/// panel stays visible; items that are not one-time save 99999 and stay visible.
	/// </summary>
	public void Populate(News news) {
		string delayedRewardKey = SaveLoadData.loadString(DELAYED_REWARD_KEY);
		if (SaveLoadData.loadInt(news.ID) == 1 && string.IsNullOrEmpty(delayedRewardKey)) {
			int sesiones = PlayerPrefs.GetInt("sesiones");
			int session = SaveLoadData.loadInt(string.Format("{0}_session", news.ID), sesiones);
			if (sesiones > session) {
				gameObject.SetActive(false);
				notifyStateChange();
				return;
			}
		}
		
		if (!newsUI) {
			newsUI = FindObjectOfType(typeof(NewsUI)) as NewsUI;
		}

		title.text = news.Title;
		title.Commit();
		
		text.text = news.Text;
		text.Commit();
		
		img.texture = news.Img;
		img.Create(img.spriteCollectionSize, img.texture, img.anchor);

		theNews = news;

		// Unsubscribing first keeps repeated Populate calls from handling one click twice.
		if (subscribed) {
			newsUI.News_OnClick -= OnClick;
		}
		newsUI.News_OnClick += OnClick;
		subscribed = true;
	}

	private void OnClick(NewsPanelUI selectedNews) {
		// Every panel receives each click, so the check against this panel and the claim flag
		// makes each item pay out once.
		if (selectedNews == this && SaveLoadData.loadInt(theNews.ID) == 0) {
			SaveLoadData.saveInt(theNews.ID, 1);
			SaveLoadData.saveInt(string.Format("{0}_session", theNews.ID), PlayerPrefs.GetInt("sesiones"));
			if (!theNews.OneTime) {
				SaveLoadData.saveInt(string.Format("{0}_session", theNews.ID), 99999);
			}

			for (int i = 0; i < theNews.Prizes.Count; i++) {
				if (!DELAYED_REWARDS.Contains(theNews.Prizes[i].Key)) {
					int quantity = theNews.Prizes[i].Value;
					// A value of 150 is clamped to 100, so an accumulative prize with 20 already
					// saved becomes 120, while a non-accumulative one becomes 100.
					quantity = Mathf.Clamp(quantity, 0, MAX_QUANTITY);
					int previousQuantity = SaveLoadData.loadInt(theNews.Prizes[i].Key);
					if (theNews.Prizes[i].IsAccumulative) {
						previousQuantity += quantity;
					} else {
						previousQuantity = quantity;
					}
					SaveLoadData.saveInt(theNews.Prizes[i].Key, previousQuantity);
				} else {
					// Saved before starting the coroutine, so a scene reload from ReloadScene
					// below still leaves the reward pending for Start.
					SaveLoadData.saveString(DELAYED_REWARD_KEY, theNews.Prizes[i].Key);
					SaveLoadData.saveInt(DELAYED_REWARD_QUANTITY_KEY, theNews.Prizes[i].Value);
					StartCoroutine(giveDelayedReward(DELAY_TIME, theNews.Prizes[i]));
				}
			}

			if (theNews.ReloadScene) {
				// Copies the weapon choices from saved data into WeaponsManager before reloading
				// the current scene; the secondary weapon defaults to 1.
				WeaponsManager.id_arma_selected = SaveLoadData.loadInt("id_arma_selected");
				WeaponsManager.id_arma_primaria = SaveLoadData.loadInt("id_arma_primaria");
				WeaponsManager.id_arma_secundaria = SaveLoadData.loadInt("id_arma_secundaria", 1);
				Application.LoadLevel(Application.loadedLevel);
			}
		}
	}

	public virtual void OnShow() {

	}

	public virtual void OnHide() {

	}

	#region notifications
	protected void notifyStateChange() {
		if (OnStateChange != null) {
			OnStateChange();
		}
	}
	#endregion

	/// <summary>
	/// Waits one frame for the scene to load, saves the reward as pending, waits time seconds, then
	/// grants it: gold through the goldcontrol object's sumacoins, any other key by adding to or
	/// replacing its saved value. The pending entry is cleared at the end.
	/// </summary>
	private IEnumerator giveDelayedReward(float time, Prize p) {
		yield return 0;
		//wait until the scene is properly loaded
		SaveLoadData.saveString(DELAYED_REWARD_KEY, p.Key);
		SaveLoadData.saveInt(DELAYED_REWARD_QUANTITY_KEY, p.Value);
		yield return new WaitForSeconds(time);

		int previousQuantity = SaveLoadData.loadInt(p.Key);
		if (p.Key == "gold") {
			goldcontrol accesobanco = FindObjectOfType(typeof(goldcontrol)) as goldcontrol;
			if (accesobanco) {
				accesobanco.sumacoins(p.Value, true);
			}
		} else {
			int quantity = Mathf.Clamp(p.Value, 0, MAX_QUANTITY);
			if (p.IsAccumulative) {
				previousQuantity += p.Value;
			} else {
				previousQuantity = p.Value;
			}
			SaveLoadData.saveInt(p.Key, previousQuantity);
		}
		SaveLoadData.saveString(DELAYED_REWARD_KEY, string.Empty);
		SaveLoadData.saveInt(DELAYED_REWARD_QUANTITY_KEY, 0);
	}

	/// <summary>
	/// Removes the handler so NewsUI does not keep calling a destroyed panel.
	/// </summary>
	public virtual void OnDestroy() {
		if (subscribed) {
			newsUI.News_OnClick -= OnClick;
		}
	}
}
