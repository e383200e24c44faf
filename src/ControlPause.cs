/*
 * Opens the in-game pause screen and freezes play, then either resumes or leaves for another
 * scene. Start pauses music and helicopter audio, saves the game status and replaces it with 99,
 * and fills the mission texts; start2 then places a copy of the zombie panel and sets timeScale to
 * 0. reanudar restores status, audio, camera size and the game's time scale and destroys this
 * object; menuprincipal resets time and loads a scene chosen by the test and editor flags.
 */
using UnityEngine;
using System.Collections;

public class ControlPause : MonoBehaviour {

	void Start () {
	
		GameObject musicgame = GameObject.Find("music");
		if(musicgame != null && DeadHunter.music_volumen > 0){
			music = musicgame.GetComponent<AudioSource>();
			if(music != null){
				music.Pause();
			}
		}
		
		myhelicopter = FindObjectOfType <HelicopterController>();
		if(myhelicopter != null){
			myhelicopter.pause_audio();
		}
		
		
		mycreatemutantes = FindObjectOfType <createmutantes>();
        myautofire = FindObjectOfType<AutoFireCS>();
        iTween.Stop(myautofire.zombies_uipanel_obj);
        if (uicamera != null)
        {
            uicamera.orthographicSize = 70;
        }
        oldstatus = DeadHunter.status_game;
        DeadHunter.status_game = 99;
        DeadHunter.is_ui_window_opened = true;
        
        // Remaining kills choose singular or plural, e.g. an objective of 10 with 9 killed shows
        // "1 zombie left".
        int objzom = LoadMission.mission_zombies_objetive - DeadHunter.zombies_objetivo;
        if (objzom == 1)
        {
        	zombieslefttext.text = objzom + " "+LoadLanguage.gettext("zombie left");
        }
        else
        {
        	zombieslefttext.text = objzom + " "+LoadLanguage.gettext("zombies left");
        }
        zombieslefttext.Commit();
        string zombieO = (LoadMission.mission_zombies_objetive != 1 ? LoadMission.mission_zombies_objetive + " "+LoadLanguage.gettext("zombies") : LoadLanguage.gettext("one zombie"));
        string humansD = (LoadMission.human_died_permitted != 1 ? LoadMission.human_died_permitted + " "+LoadLanguage.gettext("humans die") : LoadLanguage.gettext("a human dies"));

        mission_description.text = LoadLanguage.gettext("Kill")+" "+zombieO+" "+LoadLanguage.gettext("before")+" "+humansD + string.Empty;
        mission_description.Commit();
        // Invoke counts scaled time, and the coroutine below sets timeScale to 0.1 in this same
        // frame, so the 0.01 s delay stretches to roughly 0.1 s of real time.
        Invoke("start2", 0.01f);
        StartCoroutine(press_android_to_false());
	}
	void start2()
    {
        Debug.Log("+++ ControlPause.start2");
		AdVedioCallBack.Instance.stratPauseTimer();
        GameObject paneluz = Instantiate(myautofire.zombies_uipanel_obj, posref.position, Quaternion.identity) as GameObject;
        paneluz.transform.parent = posref;

        Time.timeScale = 0f;
    }
	public Transform posref;
    private createmutantes mycreatemutantes;
    private AutoFireCS myautofire;
    private int oldstatus;
    public tk2dTextMesh mission_description;
    public tk2dTextMesh zombieslefttext;
	
	public GameObject uiuppermenu_prefab;
	private GameObject uppermenu;
	
    public Camera uicamera;
    private AudioSource music;
    private HelicopterController myhelicopter;

    /// <summary>
    /// Holds press_android_button true for one real second, measured with realtimeSinceStartup
    /// because scaled time stops once start2 sets timeScale to 0.
    /// </summary>
    IEnumerator press_android_to_false()
    {
        DeadHunter.press_android_button = true;
        Time.timeScale = 0.1f;
        float delay = Time.realtimeSinceStartup + 1f;
        while (Time.realtimeSinceStartup < delay)
        {
            yield return 0;
        }
        DeadHunter.press_android_button = false;
        Debug.Log("restablecido a false android");
    }

    void Update () {
		
	}

	void reanudar(){
        Debug.Log("+++ ControlPause.reanudar");
        AdVedioCallBack.Instance.stopPauseTimer();
        if (music != null && DeadHunter.music_volumen > 0)
        {
			music.Play();
		}
        if (uicamera != null)
        {
            uicamera.orthographicSize = 100;
        }
        Time.timeScale = DeadHunter.TimeScaleGame;
		if(myhelicopter != null){
			myhelicopter.start_audio();
		}
		DeadHunter.status_game = oldstatus;
        DeadHunter.is_ui_window_opened = false;
        DeadHunter.press_android_button = false;
        // Destroying the object also stops the coroutine, so without the reset above the flag
        // could stay true.
        Destroy(gameObject); 
	}
	
	void menuprincipal(){
        Debug.Log("+++ ControlPause.menipricipal");
        AdVedioCallBack.Instance.stopPauseTimer();
        // timeScale is global and carries over scene loads, so it goes back to 1 first.
        Time.timeScale = 1;
		DeadHunter.status_game = 1;
        DeadHunter.is_ui_window_opened = false;
        // A local test mission returns to ServerMaps, a level test reopens its scene in editor
        // mode, and otherwise the main menu loads and play metrics are written.
        if (DeadHunter.MODE_TEST_LOCALMISSION)
        {
            DeadHunter.MODE_TEST_LOCALMISSION = false;
            Application.LoadLevel("ServerMaps");
        }
        else
        {
            if (DeadHunter.MODE_LEVEL_TEST==false)
            {
                Application.LoadLevel("main");
                Metricas.played_tiempo_final = Time.time;
                Metricas.played_tiempousado = Metricas.played_tiempo_final - Metricas.played_tiempo_inicial;
                Metricas.played_mission_completada = 4;
                Metricas.add_datos_to_file();

            }
            else
            {
                DeadHunter.MODE_LEVEL_TEST = false;
                DeadHunter.MODE_LEVEL_EDITOR = true;
                Application.LoadLevel(LoadMission.scenename);

            }
        }
	}
}
