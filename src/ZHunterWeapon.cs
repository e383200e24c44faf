/*
 * Plain data types for weapon definitions. ZHunterWeapon holds identity, shop, handling, zoom,
 * ammunition, damage and timing values, plus four lists of WeaponUpgrade. Upgrade is a generic
 * holder for a value, a time and a gold amount, and ParsingWeaponException carries a string. All
 * members are auto-properties with no checks, so pairs such as ZoomMin and ZoomMax, or Damage and
 * MaxDamage, keep no ordering here.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ZHunterWeapon
{

    public int ID { get; set; }
    public int Order { get; set; }
    public bool IsPrimary { get; set; }
    public string WeaponName { get; set; }
    public string Description { get; set; }
    public int Price { get; set; }
    public string Region { get; set; }
    public int MoneyOrGold { get; set; }
    public string PrefabName { get; set; }
    public bool IsAutomatic { get; set; }
    public Vector3 StabilityAmplitude { get; set; }
    public Vector3 StabiltityAmplitudeMax { get; set; }
    public float Pulse { get; set; }
    public float ZoomMax { get; set; }
    public float ZoomMin { get; set; }
    public string ZoomText { get; set; }
    public int CurrentMaxBullets { get; set; }
    public int MaxBullets { get; set; }
    public float FireRateTime { get; set; }
    public float ReloadTime { get; set; }
    public int ReloadType { get; set; }
    public float CriticalHitRate { get; set; }
    public float ShootForce { get; set; }
    public float Damage { get; set; }
    public float MaxDamage { get; set; }
    public float InfraredTimeMin { get; set; }
    public float InfraredTimeMax { get; set; }
    public bool HasPeepHole { get; set; }
    public float MuzzleOffset { get; set; }

    /// <summary>
    /// The four upgrade lists stay null until something assigns them.
    /// </summary>
    public List<WeaponUpgrade> PowerUpgrades { get; set; }

    public List<WeaponUpgrade> StabilityUpgrades { get; set; }

    public List<WeaponUpgrade> ZoomUpgrades { get; set; }

    public List<WeaponUpgrade> CapacityUpgrades { get; set; }
}

public class Upgrade<V1, V2, V3>
{
    public V1 UpgradeValue { get; set; }
    public V2 UpgradeTime { get; set; }

    /// <summary>
    /// UpgradeGold is typed by V2, the same type parameter as UpgradeTime.
    /// </summary>
    public V2 UpgradeGold { get; set; }
}

public class ParsingWeaponException : Exception
{
    /// <summary>
    /// The constructor's string is kept only in this private field and is not handed to the base
    /// Exception, so Message keeps its default text.
    /// </summary>
    private string p;

    public ParsingWeaponException(string p)
    {
        this.p = p;
    }
}
