/*
 * Offers a bonus level every six hours, based on a timestamp kept in PlayerPrefs. Activar proceeds
 * only when the "newnewRewards" flag is 1 and a last time exists, then runs Updating once after
 * 0.1 seconds. That run either raises master and prepares the scene loader, or shows the remaining
 * time. GetCoins saves the current time and, if the loader was prepared, starts the bonus level.
 */
using UnityEngine;
using System;

public class generatorCoins : MonoBehaviour {

    public tk2dTextMesh coinstext;
    public tk2dTextMesh remembertext;

    int lasttimeget;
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

    public void Activar()
    {
        master.transform.position = pointA.position;
        master.SetActive(false);
        masterRem.SetActive(false);

        int isnewsrewardsUnlocked = PlayerPrefs.GetInt("newnewRewards",0);
        if (isnewsrewardsUnlocked != 1) return;

        if (PlayerPrefs.HasKey("lastgencoins"))
        {
            lasttimeget = PlayerPrefs.GetInt("lastgencoins", ConvertTime.convert_seconds(System.DateTime.Now));

        }
        else
        {
            return;
        }

        // Updating runs just once, so the countdown text stays fixed until Activar is called
        // again.
        Invoke("Updating",0.1f);
    }

    void Updating()
    {
        int actualtimeget = ConvertTime.convert_seconds(System.DateTime.Now);
        int diftime=actualtimeget - lasttimeget;

        // 3600 times 6 is 21600 seconds.
        int twelvehours = 3600 * 6;


        if (diftime >= twelvehours && !onPointB)
        {
            master.SetActive(true);
            iTween.MoveTo(master, iTween.Hash("y",pointB.position.y, "time", 1, "delay", .1f,  "easetype",iTween.EaseType.easeOutElastic));
            onPointB = true;

            myloader = FindObjectOfType(typeof(ui_loading_scene)) as ui_loading_scene;
            if (!myloader)
            {
                GameObject loader = GameObject.Instantiate(Resources.Load("Prefabs/UI_LOADING_SCENE")) as GameObject;
                myloader = loader.GetComponent<ui_loading_scene>();
            }
        }


        if (diftime < twelvehours)
        {
            masterRem.SetActive(true);
            int hours = Mathf.FloorToInt((twelvehours - diftime) / 3600);
            // Example: a diftime of 5000 leaves 16600 seconds, shown as 4h and 36'.
            int mins = Mathf.FloorToInt(((twelvehours - diftime) - (hours * 3600)) / 60);
            remembertext.text = LoadLanguage.gettext("PLAY A BONUS EVENT EVERY 6 HOURS") + " ( " + hours + "h " + mins + "' " + LoadLanguage.gettext("LEFT") + " )";
            remembertext.Commit();

        }

        



    }
	

	public void GetCoins()
    {
        lasttimeget = ConvertTime.convert_seconds(System.DateTime.Now);
        PlayerPrefs.SetInt("lastgencoins", lasttimeget);

        // Without a loader, that is before the wait has elapsed, only the timestamp is reset.
        if (myloader)
        {
            DeadHunter.MODE_BONUS = true;
            myloader.LoadScene("room");
            iTween.MoveTo(master, iTween.Hash("y", pointA.position.y, "time", 1, "delay", .1f, "easetype", iTween.EaseType.easeInBack));
            onPointB = false;
        }
    }
    

	
}
