/*
 * Shows four daily reward slots and grants the current day's reward. Start calls updateReward,
 * which sets the shared day field by clamping DeadHunter.actualday to the reward table. For each
 * slot it picks one icon and a value from the parallel arrays DeadHunter.daily_reward_type and
 * daily_reward_value. getReward reads the same day field, so it relies on Start having run. It
 * adds the reward, refreshes consumable displays, logs metrics and hides the panel.
 */
using UnityEngine;

public class dailyreward : MonoBehaviour {
    public tk2dTextMesh[] reward_values;
    public GameObject[] money_icons, gold_icons, spanky_icons, hollowbullet_icons, radar_icons, dogs_icons;
    int install_date, realday;
    int day;

	// Use this for initialization
	void Start () {
        install_date = EncryptedPlayerPrefs.GetInt("install_date");
        
        updateReward();


        DeadHunter.is_ui_window_opened = true;
       
    }

    void updateReward(){
        day = DeadHunter.actualday;


        // Days past the end of the table reuse the last entry; with a table of length 10,
        // actualday 12 gives day 9.
        day = Mathf.Min(day, DeadHunter.daily_reward_type.Length - 1);
        
        // Each icon array and reward_values need at least four entries, one per slot.
        for (int i = 0; i < 4; i++)
        {
            // All icons in a slot are hidden first, so only the one chosen below stays visible.
            money_icons[i].SetActive(false);
            gold_icons[i].SetActive(false);
            spanky_icons[i].SetActive(false);
            hollowbullet_icons[i].SetActive(false);
            radar_icons[i].SetActive(false);
            dogs_icons[i].SetActive(false);
            
            // Later slots clamp the same way; day 8 with length 10 shows days 8, 9, 9, 9.
            int dayshown=Mathf.Min(day + i, DeadHunter.daily_reward_type.Length - 1);
            // A type outside 1 to 6 leaves every icon hidden, but the value below is still shown.
            switch(DeadHunter.daily_reward_type[dayshown]){

                case 1://money
                    money_icons[i].SetActive(true);
                    reward_values[i].textureGradient = 0;
                    break;
                case 2://gold
                    gold_icons[i].SetActive(true);
                    reward_values[i].textureGradient = 7;
                    break;
                case 3://spanky
                    spanky_icons[i].SetActive(true);
                    reward_values[i].textureGradient = 7;
                    break;
                case 4://hollow
                    hollowbullet_icons[i].SetActive(true);
                    reward_values[i].textureGradient = 7;
                    break;
                case 5://radar
                    radar_icons[i].SetActive(true);
                    reward_values[i].textureGradient = 7;
                    break;
                case 6://dogs
                    dogs_icons[i].SetActive(true);
                    reward_values[i].textureGradient = 0;
                    break;
                
            }
            reward_values[i].text = DeadHunter.daily_reward_value[dayshown]+string.Empty;
            // Commit applies the new text and gradient to the tk2d mesh.
            reward_values[i].Commit();
        }
    }
    /// <summary>
    /// Clears the UI flags before granting the reward.
    /// </summary>
    void getReward()
    {
        DeadHunter.is_ui_window_opened = false;
        DeadHunter.show_daily_reward = false;
        switch(DeadHunter.daily_reward_type[day]){
            case 1://money
                moneycontrol money = FindObjectOfType<moneycontrol>();
                // If no moneycontrol exists in the scene, the money reward is skipped.
                if (money)
                {
                    money.sumacoins(DeadHunter.daily_reward_value[day]);
                }
                break;
            case 2://gold
                goldcontrol gold = FindObjectOfType<goldcontrol>();
                if (gold)
                {
                    gold.sumacoins(DeadHunter.daily_reward_value[day], false);
                }
                break;
            case 3://spanky
                // Consumable rewards follow a load, add and save pattern on a saved counter.
                int spankys = SaveLoadData.loadInt("spankys");
                int fspankys= spankys + DeadHunter.daily_reward_value[day];
                SaveLoadData.saveInt("spankys", fspankys);
                break;
            case 4://hollow
                int bullets_hollow = SaveLoadData.loadInt("bullets_hollow");
                int hbullets = bullets_hollow + DeadHunter.daily_reward_value[day];
                SaveLoadData.saveInt("bullets_hollow", hbullets);
                break;
            case 5://radar
                int radarcells = SaveLoadData.loadInt("radarcells");
                int fradarcells = radarcells + DeadHunter.daily_reward_value[day];
                SaveLoadData.saveInt("radarcells", fradarcells);
                break;
            case 6://dogs
                int dogsreceived = SaveLoadData.loadInt("dogs_received");
                int dogs= dogsreceived + DeadHunter.daily_reward_value[day];
                SaveLoadData.saveInt("dogs_received", dogs);
                break;
        }
        // Every ui_consumibles in the scene reloads its values so the new counts appear.
        ui_consumibles [] consumibles= FindObjectsOfType<ui_consumibles>();
        foreach (ui_consumibles consumible in consumibles)
        {
            consumible.update_values();
        }
        Metricas.flurry_logDailyReward(day);        
        if (DeadHunter.sendGA)
        {
            // For day 3 the event name becomes "DailyReward:3".
            string daily = day + string.Empty;
            GameAnalyticsSDK.GA_Design.NewEvent("DailyReward:"+ daily);
        }
        this.gameObject.SetActive(false);

    }
	// Update is called once per frame
	void Update () {
	}
    /// <summary>
    /// Returns seconds since 1970-01-01 by summing the span's parts; a span of 1 day and 2 hours
    /// gives 86400 + 7200 = 93600.
    /// </summary>
    long convert_seconds(System.DateTime mytime)
    {

        System.DateTime Jan1st1970 = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        System.TimeSpan span = mytime - Jan1st1970;
        long realtime= span.Days * 86400 + span.Hours * 3600 + span.Minutes * 60 + span.Seconds;
        return realtime;
    }
 
}
