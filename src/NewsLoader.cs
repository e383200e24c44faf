/*
 * Keeps a per-language list of news items, each with text, image and prizes, and refreshes it from
 * a server at most once a day. downloadJSONNews compares a remote version number with the saved
 * one and, when it is newer, parseJSONNews writes the JSON and its images under the persistent
 * data folder. The version is saved only when that whole step succeeds. LoadFromDisk turns the
 * cached file into News objects, or falls back to the JSON bundled in Resources when there is no
 * cache or it cannot be read. The saved version is keyed by the formatted version URL, so each
 * language and server choice keeps its own number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using SimpleJSON;

public class NewsLoader : MonoBehaviour {
	private const string IMG_PREFIX = "news_img";
	/// <summary>
	/// Version of the news bundled in Resources; a saved version below this wipes the cache in
	/// Awake.
	/// </summary>
	private const int BUILT_IN_VERSION = 1;
	private const string VERSION_LASTCHECK = "news_last_sync"; //SaveLoadData
	/// <summary>
	/// 864000000000 ticks at 10,000,000 ticks per second is 86,400 seconds, one day.
	/// </summary>
	public const long TICKS_PER_CHECK = 864000000000L; //1 day

	private const string VERSION_REMOTE_SERVER_URL = "http://news.example/zhunter/news/{0}/version.txt";
	private const string VERSION_LOCAL_SERVER_URL = "http://127.0.0.1/news/{0}/version.txt";

	private const string NEWS_REMOTE_SERVER_URL = "http://news.example/zhunter/news/{0}/news.json";
	private const string NEWS_LOCAL_SERVER_URL = "http://127.0.0.1/news/{0}/news.json";

	/// <summary>
	/// Outcome yielded as the last value of parseJSONNews; any failed image download or rejected
	/// image name gives UPDATED_WITH_ERRORS.
	/// </summary>
	public enum NEWS_UPDATERESULT
	{
		CORRECT,
		UPDATED_WITH_ERRORS,
	}

	/// <summary>
	/// Picks which pair of URL templates is used, and so also which saved-version key is read and
	/// written.
	/// </summary>
	[SerializeField] private bool useLocalServer = true;
	[SerializeField] private bool checkForUpdatesAutomatically = true;

	/// <summary>
	/// GetCurrentLocalVersion defaults to 1 when nothing is saved, so the reset only runs when a
	/// value below BUILT_IN_VERSION has been stored.
	/// </summary>
	void Awake() {
		if (GetCurrentLocalVersion() < BUILT_IN_VERSION) {
			ResetToBuiltIn();
		}
	}

	void Start() {
		// When more than one NewsLoader exists, this one removes its own component (not its
		// GameObject), so it never starts the automatic check.
		NewsLoader[] newsLoaders = (NewsLoader[]) FindObjectsOfType(typeof(NewsLoader));
		if (newsLoaders != null && newsLoaders.Length > 1) {
			Destroy(this);
		}
		else if (checkForUpdatesAutomatically) {
			StartCoroutine(CheckForUpdatesCoroutine());
		}
	}
	
	/// <summary>
	/// Deletes the cached news folder for every language, saves the built-in version under the
	/// current language's key, and stores 0 as the last check time so the next IsTimeToCheck
	/// returns true.
	/// </summary>
	public void ResetToBuiltIn() {
		string path = string.Format("{0}/news", buildStoragePath());
		if (Directory.Exists(path)) {
			Directory.Delete(path, true);
		}
		string url = useLocalServer ? VERSION_LOCAL_SERVER_URL : VERSION_REMOTE_SERVER_URL;
		url = string.Format(url, langToCode());
		SaveLoadData.saveInt(url, BUILT_IN_VERSION);
		SaveLoadData.SaveLong(VERSION_LASTCHECK, 0);
	}

	public bool IsTimeToCheck() {
		// When no check time is saved the default is now, giving a difference near zero, so
		// nothing is checked until ResetToBuiltIn or an earlier check has stored a time.
		long lastCheckTicks = SaveLoadData.LoadLong(VERSION_LASTCHECK, DateTime.Now.Ticks);
		return DateTime.Now.Ticks - lastCheckTicks >= TICKS_PER_CHECK;
	}

	public void CheckForUpdates() {
		Debug.Log("[NewsLoader] Time to look for an update?");
		if (IsTimeToCheck()) {
			Debug.Log("[NewsLoader] Looking for updates");
			// The time is saved before downloading, so even a failed download waits a full day
			// before the next attempt.
			SaveLoadData.SaveLong(VERSION_LASTCHECK, DateTime.Now.Ticks);
			StartCoroutine(downloadJSONNews());
		}
		else {
			Debug.Log("[NewsLoader] Not yet!");
		}
	}

	/// <summary>
	/// Keeps the loader across scene loads while the download runs, then removes the component once
	/// it ends; when no check is due it does neither.
	/// </summary>
	public IEnumerator CheckForUpdatesCoroutine() {
		if (IsTimeToCheck()) {
			DontDestroyOnLoad(this);
			Debug.Log("[NewsLoader] Looking for updates");
			SaveLoadData.SaveLong(VERSION_LASTCHECK, DateTime.Now.Ticks);
			yield return StartCoroutine(downloadJSONNews());
			Destroy(this);
		}
	}
	
	/// <summary>
	/// Two-step download: a plain-text integer version, then the news JSON only when that number is
	/// greater than the local one. A network error, a non-numeric version or an equal or lower
	/// number ends the update without changing anything.
	/// </summary>
	private IEnumerator downloadJSONNews() {
		string url = useLocalServer ? VERSION_LOCAL_SERVER_URL : VERSION_REMOTE_SERVER_URL;
		url = string.Format(url, langToCode());
		WWW www = new WWW(url);
		yield return www;
		int version;
		if (string.IsNullOrEmpty(www.error) && int.TryParse(www.text, out version)) {
			if (version > GetCurrentLocalVersion()) {
				url = useLocalServer ? NEWS_LOCAL_SERVER_URL : NEWS_REMOTE_SERVER_URL;
				url = string.Format(url, langToCode());
				WWW jsonWWW = new WWW(url);
				yield return jsonWWW;
				if (string.IsNullOrEmpty(jsonWWW.error)) {
					JSONNode json = null;
					//to avoid bad json format we try/catch
					try {
						json = JSON.Parse(jsonWWW.text);
					} catch (Exception e) {
						Debug.Log("[NewsLoader] corrupted news json file: " + e.Message);
						jsonWWW.Dispose();
						www.Dispose();
						yield break;
					}
					
					if (json != null) {
						// parseJSONNews reports its outcome by yielding a NEWS_UPDATERESULT last;
						// running it through the wrapper lets this coroutine wait for it and then
						// read that value.
						CoroutineWrapper wrapper = new CoroutineWrapper(this, parseJSONNews(json));
						yield return wrapper.coroutine;
						NEWS_UPDATERESULT result = (NEWS_UPDATERESULT) wrapper.result;
						// With UPDATED_WITH_ERRORS the saved version stays old, so the next due
						// check downloads the whole set again.
						if (result == NEWS_UPDATERESULT.CORRECT) {
							Debug.Log("[NewsLoader] New version!!!!");
							updateVersionNumber(version);
						}
					}
				}
				jsonWWW.Dispose();
			}
		}
		www.Dispose();
	}
	
	/// <summary>
	/// Writes the JSON to news/&lt;lang&gt;/news_local.json first, then downloads each entry of
	/// "images" to news/imgs/&lt;lang&gt;/&lt;name&gt;. A failure to write the JSON stops
	/// everything; a bad name or failed image only marks the result and moves on, so the new JSON
	/// stays on disk even when images are missing.
	/// </summary>
	private IEnumerator parseJSONNews(JSONNode json) {
		createDirectory();

		string path = string.Format("{0}/news/{1}/news_local.json", buildStoragePath(), langToCode());
		FileStream fileStream = null;
		try {
			fileStream = File.Create(path);
			
			byte[] jsonBytes = Encoding.UTF8.GetBytes(json.ToString());
			fileStream.Write(jsonBytes, 0, jsonBytes.Length);
			fileStream.Close();
		} catch (Exception e) {
			Debug.Log("[NewsLoader] " + e.Message);
			if (fileStream != null) {
				fileStream.Close();
			}
			yield break;
		}

		string assetsPath = string.Format("{0}/news/imgs/{1}", buildStoragePath(), langToCode());
		NEWS_UPDATERESULT result = NEWS_UPDATERESULT.CORRECT;
		JSONArray images = json["images"].AsArray;
		foreach (JSONNode img in images.Childs) {
			string assetsFile = string.Format("{0}/{1}", assetsPath, img["name"].Value);
			// Rejects names that would leave the language's image folder, for example
			// "../other.png".
			if (!isInsideFolder(assetsPath, assetsFile)) {
				Debug.Log("[NewsLoader] Invalid image name: " + img["name"].Value);
				result = NEWS_UPDATERESULT.UPDATED_WITH_ERRORS;
				continue;
			}
			WWW www = new WWW(img["url"]);
			yield return www;

			if (www.error == null) {
				Debug.Log("[NewsLoader] Downloaded: " + assetsFile);
				FileStream fileStreamImg = null;
				bool failed = false;
				try {
					fileStreamImg = File.Create(assetsFile);
					fileStreamImg.Write(www.bytes, 0, www.bytes.Length);
					fileStreamImg.Close();
				} catch (Exception e) {
					Debug.Log("[NewsLoader] " + e.Message);
					if (fileStreamImg != null) {
						fileStreamImg.Close();
					}
					failed = true;
				}
				if (failed) {
					result = NEWS_UPDATERESULT.UPDATED_WITH_ERRORS;
				}
			} else {
				Debug.Log("[NewsLoader] Not downloaded: " + assetsFile);
				result = NEWS_UPDATERESULT.UPDATED_WITH_ERRORS;
			}
		}

		yield return result;
	}

	/// <summary>
	/// Uses the same URL-derived key as GetCurrentLocalVersion, so both must format the URL the
	/// same way.
	/// </summary>
	private void updateVersionNumber(int version) {
		string url = useLocalServer ? VERSION_LOCAL_SERVER_URL : VERSION_REMOTE_SERVER_URL;
		url = string.Format(url, langToCode());
		SaveLoadData.saveInt(url, version);
	}

	public int GetCurrentLocalVersion() {
		string url = useLocalServer ? VERSION_LOCAL_SERVER_URL : VERSION_REMOTE_SERVER_URL;
		url = string.Format(url, langToCode());
		int version = SaveLoadData.loadInt(url, 1);
		return version;
	}

	/// <summary>
	/// Directory.CreateDirectory creates missing parents and does nothing when the folder exists,
	/// so this can run on every update.
	/// </summary>
	private void createDirectory() {
		DirectoryInfo dir = Directory.CreateDirectory(string.Format("{0}/news/{1}", buildStoragePath(), langToCode()));
		dir = Directory.CreateDirectory(string.Format("{0}/news/imgs/{1}", buildStoragePath(), langToCode()));
	}

	/// <summary>
	/// Builds News from the cached JSON "newsblock" array. "url" falls back to "url_android", "id"
	/// falls back to the URL, "refresh" defaults to false and "onetime" to true. Images are read
	/// from the downloaded files named by "imgurl"; a missing file throws, which LoadFromDisk
	/// handles by resetting to the built-in news.
	/// </summary>
	private List<News> parseNews(JSONNode json) {
		List<News> news = new List<News>();
		foreach (JSONNode n in json["newsblock"].Childs) {
			News newsBlock = new News();
			if (n["url"] != null) {
				newsBlock.URL = n["url"].Value;
			} else {
				newsBlock.URL = n["url_android"].Value;
			}
			if (n["id"] != null) {
				newsBlock.ID = n["id"].Value;
			} else {
				newsBlock.ID = newsBlock.URL;
			}
			newsBlock.Title = n["title"];
			newsBlock.Text = n["text"];
			if (n["refresh"] != null) {
				newsBlock.ReloadScene = n["refresh"].AsBool;
			} else {
				newsBlock.ReloadScene = false;
			}
			if (n["onetime"] != null) {
				newsBlock.OneTime = n["onetime"].AsBool;
			} else {
				newsBlock.OneTime = true;
			}
			newsBlock.Prizes = new List<Prize>();
			if (n["prizes"] != null) {
				parsePrizes(n["prizes"], newsBlock);
			}
			if (!string.IsNullOrEmpty(n["imgurl"])) {
				Texture2D tex = new Texture2D(1, 1, TextureFormat.RGB24, false);
				tex.LoadImage(File.ReadAllBytes(string.Format("{0}/news/imgs/{1}/{2}", buildStoragePath(), langToCode(), n["imgurl"].Value)));
				newsBlock.Img = tex;
			} else {
				Texture2D img = Resources.Load<Texture2D>("news/imgs/not-available");
				newsBlock.Img = img;
			}
			news.Add(newsBlock);
		}
		return news;
	}

	/// <summary>
	/// Prefers the cached file for the current language. On any read or parse error it calls
	/// ResetToBuiltIn, which deletes the cache, then calls itself again; that second call finds no
	/// file and takes the built-in branch.
	/// </summary>
	public List<News> LoadFromDisk() {
		List<News> news = new List<News>();

		string langCode = langToCode();
		string path = string.Format("{0}/news/{1}/news_local.json", buildStoragePath(), langCode);
		if (File.Exists(path)) {
			FileStream fileStream = null;
			try {
				fileStream = File.OpenRead(path);
				JSONNode json = JSONNode.LoadFromStream(fileStream);
				fileStream.Close();
				news = parseNews(json);
			} catch (Exception e) {
				Debug.Log(e.Message);
				Debug.Log("[NewsLoader] Wrong news file format, back to built-in version");
				if (fileStream != null) {
					fileStream.Close();
				}
				ResetToBuiltIn();
				return LoadFromDisk();
			}
		} else {
			// No cache yet: records the built-in version so later downloads compare against it,
			// and prepares the folders for the next download.
			updateVersionNumber(BUILT_IN_VERSION);
			createDirectory();
			news = parseBuiltinNews();
		}

		return news;
	}

	/// <summary>
	/// Same field rules as parseNews, but reads the JSON bundled in Resources and loads images from
	/// Resources instead of disk.
	/// </summary>
	private List<News> parseBuiltinNews() {
		//e.g language "en"
		string lang = langToCode();
		List<News> news = new List<News>();
		
		string file = string.Format("news/{0}/news_local", langToCode());
		TextAsset json = Resources.Load(file) as TextAsset;
		
		JSONNode jsonNode = JSON.Parse(json.text);
		foreach (JSONNode n in jsonNode["newsblock"].Childs) {
			News newsBlock = new News();
			if (n["url"] != null) {
				newsBlock.URL = n["url"].Value;
			} else {
				newsBlock.URL = n["url_android"].Value;
			}
			if (n["id"] != null) {
				newsBlock.ID = n["id"].Value;
			} else {
				newsBlock.ID = newsBlock.URL;
			}
			newsBlock.Title = n["title"].Value;
			newsBlock.Text = n["text"];
			if (n["refresh"] != null) {
				newsBlock.ReloadScene = n["refresh"].AsBool;
			} else {
				newsBlock.ReloadScene = false;
			}
			if (n["onetime"] != null) {
				newsBlock.OneTime = n["onetime"].AsBool;
			} else {
				newsBlock.OneTime = true;
			}
			newsBlock.Prizes = new List<Prize>();
			if (n["prizes"] != null) {
				parsePrizes(n["prizes"], newsBlock);
			}

			if (!string.IsNullOrEmpty(n["imgurl"])) {
				// When "localized_img" is true the image comes from the language subfolder,
				// otherwise from news/imgs directly; the second format string ignores its first
				// argument.
				if (n["localized_img"] != null && n["localized_img"].AsBool) {
					//we have a localized image for the news
					string imgDir = string.Format("news/imgs/{0}/{1}", lang, n["imgurl"].Value);
					Texture2D img = Resources.Load(imgDir) as Texture2D;
					newsBlock.Img = img;
				} else {
					//we do not have a localized image
					string imgDir = string.Format("news/imgs/{1}", lang, n["imgurl"].Value);
					Texture2D img = Resources.Load(imgDir) as Texture2D;
					newsBlock.Img = img;
				}
			} else {
				Texture2D img = Resources.Load("news/imgs/not-available") as Texture2D;
				newsBlock.Img = img;
			}
			news.Add(newsBlock);
		}
		return news;
	}

	/// <summary>
	/// Appends one Prize per child; Key is the saved-data key that NewsPanelUI adds the value to.
	/// </summary>
	private void parsePrizes(JSONNode prizes, News theNews) {
		foreach (JSONNode p in prizes.Childs) {
			Prize prize = new Prize();
			prize.Key = p["id"].Value;
			prize.Value = p["value"].AsInt;
			prize.IsAccumulative = p["accumulative"].AsBool;
			theNews.Prizes.Add(prize);
		}
	}

	private string langToCode() {
		return LoadLanguage.language;
	}

	private string buildStoragePath() {
		return Application.persistentDataPath;
	}

	/// <summary>
	/// The base path gets exactly one trailing separator so a sibling such as "imgs/en2" does not
	/// match "imgs/en", and the length check rejects a name that resolves to the folder itself.
	/// Paths that GetFullPath cannot resolve count as outside.
	/// </summary>
	private static bool isInsideFolder(string folder, string file) {
		try {
			string basePath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(file);
			return fullPath.StartsWith(basePath, StringComparison.Ordinal) && fullPath.Length > basePath.Length;
		} catch (Exception) {
			return false;
		}
	}
}

/// <summary>
/// One news item as built by parseNews or parseBuiltinNews; ID is also the saved-data key
/// NewsPanelUI uses to mark it claimed.
/// </summary>
public class News {
	public string ID { get; set; }
	public string Title { get; set; }
	public string Text { get; set; }
	public string URL { get; set; }
	public Texture2D Img { get; set; }
	public List<Prize> Prizes { get; set; }
	public bool ReloadScene { get; set; }
	public bool OneTime { get; set; }
	public string iOS_URL { get; set; }
	public string Android_URL { get; set; }
}

public class Prize {
	public string Key { get; set; }
	public int Value { get; set; }
	public bool IsAccumulative { get; set; }
}
