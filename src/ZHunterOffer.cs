/*
 * An offer whose eligibility combines saved flags with four predicates that default to always
 * true; the parser replaces only the predicates that are configured. CheckCondition recomputes
 * each Param property from saved progress and the clock on every call before evaluating the
 * predicates.
 */
using System;
using UnityEngine;

public class ZHunterOffer : IOffer
{
    public ZHunterOffer()
    {
        Priority = 0;

        MissionCond = DefaultCond;
        TimeCond = DefaultCond;
        MoneyCond = DefaultCond;
        GoldCond = DefaultCond;
    }

    /// <summary>
    /// Accepts any argument and returns true, so a condition that is not set never blocks an offer.
    /// </summary>
    static bool DefaultCond<T>(T a)
    {
        return true;
    }

    public int ID { get; set; }

    public int Priority { get; set; }

    public bool OfferDone { get; set; }

    public string Title { get; set; }

    public int WeaponID { get; set; }

    public int WeaponUpgradeLevel { get; set; }

    public bool CustomCoin { get; set; }

    public int CustomCoinPrice { get; set; }

    public int MoneyOrGold { get; set; }

    public int PercentageOffered { get; set; }

    public Predicate<string> MissionCond { get; set; }

    public string MissionCondParam { get; set; }

    public Predicate<int> TimeCond { get; set; }

    public int TimeCondParam { get; set; }

    public Predicate<int> GoldCond { get; set; }

    public int GoldCondParam { get; set; }

    public Predicate<int> MoneyCond { get; set; }

    public int MoneyCondParam { get; set; }

    public bool CheckCondition()
    {
		bool weaponIsUnlocked = SaveLoadData.loadInt(string.Format("weapon_{0}_unlocked", WeaponID), 0) == 1;
		bool weaponIsAvailable = WeaponsManager.IsWeaponAvailable(WeaponID);

        // Joins map, mission type and mission number with no separator, for example values 2, 1
        // and 5 give "215", which MissionCond compares exactly with the configured mission.
        MissionCondParam = string.Format("{0}{1}{2}", LoadMission.last_map_played, LoadMission.last_type_mission_played, LoadMission.last_number_mission_played);
        GoldCondParam = SaveLoadData.loadInt("gold", 0);
        MoneyCondParam = SaveLoadData.loadInt("money", 0);
		int installDate = EncryptedPlayerPrefs.GetInt("install_date");
		long currentTime = ConvertTime.convert_seconds(DateTime.Now);
        // Difference between the current time, as ConvertTime converts it, and the stored
        // install_date; TimeCond passes only once this exceeds the configured time.
        TimeCondParam = (int)(currentTime - installDate);

        // The checks short-circuit, so offers that are done, already unlocked or unavailable fail
        // before any predicate runs.
        return !OfferDone
            && !weaponIsUnlocked
            && weaponIsAvailable
            && MissionCond(MissionCondParam)
            && TimeCond(TimeCondParam)
            && GoldCond(GoldCondParam)
            && MoneyCond(MoneyCondParam);
    }
}
