/*
 * Shows a "play as zombie" panel once a stored timestamp is old enough, and counts down until
 * then. Activar hides both panels and starts a once-a-second Updating poll only when the tutorial
 * is passed, the event flag in PlayerPrefs is 1 and a last-play time exists. Updating slides
 * master to pointB and finds or creates the scene loader. PlayEvent stores the new time, moves
 * master back and loads a level only after that has happened.
 */
using UnityEngine;
using System;

public class eventoBeZombieUI : MonoBehaviour {

    public Animator anim_zombie;
    public Animator anim_human;
    public tk2dTextMesh coinstext;
    public tk2dTextMesh remembertext;

    int  lasttimeget;
    int multiplierCoins = 10;
    int monedas_actuales;
    int MAXCoins = 3000;
    float coinsRateMinute = 1f;

    public Transform pointA;
    public Transform pointB;
    public GameObject master;
    public GameObject masterRem;
    bool onPointB;
    ui_loading_scene myloader;

	void Start()
    {
        Activar();
    }


    private bool IsTutorialPassed()
    {
        // Any zero in the last map, mission type or mission number counts as not passed, as do
        // missions 1 to 4 of type 1 on map 1.
        if (LoadMission.last_map_played == 0 || LoadMission.last_type_mission_played == 0 || LoadMission.last_number_mission_played == 0)
        {
            return false;
        }
        else
        {
            if (LoadMission.last_map_played == 1 && LoadMission.last_type_mission_played == 1 && LoadMission.last_number_mission_played <= 4)
            {
                return false;
            }
        }
        return true;
    }

    public void Activar()
    {
        master.transform.position = pointA.position;
        master.SetActive(false);
        masterRem.SetActive(false);

        bool tutorialOK = IsTutorialPassed();
        if (!tutorialOK) return;

        int istheeventunlocked = PlayerPrefs.GetInt("eventoBeZombie", 0);
        if (istheeventunlocked != 1) return;

        if (PlayerPrefs.HasKey("lasteventoBeZombie"))
        {
            // The default is not used here because HasKey has been checked just above.
            lasttimeget = PlayerPrefs.GetInt("lasteventoBeZombie", ConvertTime.convert_seconds(System.DateTime.Now));
        }
        else
        {
            return;
        }

        InvokeRepeating("Updating", 0f, 1f);
    }

    void Updating()
    {
        int actualtimeget = ConvertTime.convert_seconds(System.DateTime.Now);
        int diftime = actualtimeget - lasttimeget;

        int fourHourSec = 360;


        // onPointB keeps the slide-in and animator setup to one run per activation, even though
        // Updating keeps firing every second.
        if (diftime >= fourHourSec && !onPointB)
        {
            master.SetActive(true);
            masterRem.SetActive(false);
            iTween.MoveTo(master, iTween.Hash("position", pointB.position, "time", 1, "delay", .1f, "easetype", iTween.EaseType.easeOutElastic));
            onPointB = true;

            myloader = FindObjectOfType(typeof(ui_loading_scene)) as ui_loading_scene;
            if (!myloader)
            {
                GameObject loader = GameObject.Instantiate(Resources.Load("Prefabs/UI_LOADING_SCENE")) as GameObject;
                
                myloader = loader.GetComponent<ui_loading_scene>();
            }

            if(anim_zombie.isActiveAndEnabled)
            {
                Debug.Log("iszombie_!!!");
                anim_zombie.SetBool("isZombie", true);
            }
            anim_human.SetBool("isRunning", true);
            anim_human.SetBool("isZombie", false);
        }

        if (diftime < fourHourSec)
        {
            masterRem.SetActive(true);
            // Countdown example: with diftime 100, 260 seconds remain, giving mins 4 and secs 20.
            int mins = Mathf.FloorToInt((fourHourSec - diftime) / 60);
            int secs = Mathf.FloorToInt((fourHourSec - diftime) - (mins * 60));
            remembertext.text = LoadLanguage.gettext("PLAY AS A ZOMBIE EVERY 4 HOURS") + " ( " + mins + "' " + secs + "s " + LoadLanguage.gettext("LEFT") + " )";
            remembertext.Commit();

        }
    }


    public void PlayEvent()
    {
        lasttimeget = ConvertTime.convert_seconds(System.DateTime.Now);
        PlayerPrefs.SetInt("lasteventoBeZombie", lasttimeget);


        // myloader is only set once the wait has elapsed. Before that, the new timestamp is still
        // saved but no scene loads.
        if (myloader)
        {
            DeadHunter.MODE_MULTIPLAYER = true;
            DeadHunter.MODE_MULTIPLAYER_ISZOMBIE = true;

            int myregion = 1;//region aleatoria: R1 o R2

            int region2unlocked = SaveLoadData.loadInt("region_unlocked_2", 0);
            if (region2unlocked == 1)
            {
                // Random.Range with integers excludes the upper bound, so each region has an even
                // chance when region 2 is unlocked.
                int myrandl = UnityEngine.Random.Range(0, 2);
                if (myrandl == 0) myregion = 2;
            }

            if (DeadHunter.sendGA)
            {
                DeadHunter.counter_playbeZombie++;
                GameAnalyticsSDK.GA_Design.NewEvent("BeZombie:PlayXtimesSession" + DeadHunter.counter_playbeZombie);
            }
            DeadHunter.region_multiplayer = myregion;
            
            if (myregion == 1)myloader.LoadScene("room");
            else if (myregion == 2)myloader.LoadScene("room2");

            iTween.MoveTo(master, iTween.Hash("y", pointA.position.y, "time", 1, "delay", .1f, "easetype", iTween.EaseType.easeInBack));
            onPointB = false;
        }
    }
}
