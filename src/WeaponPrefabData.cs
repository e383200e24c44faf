/*
 * Holds a weapon prefab's animation name and reference transforms; SynchWithAvatar copies
 * refPoint's local position, rotation and scale onto weaponRoot.
 */
using UnityEngine;

public class WeaponPrefabData : MonoBehaviour 
{
    public const string DEFAULT_ANIM = "idle_rifle_1";
    public string AnimName;
    public Transform refPoint;
    public Transform weaponRoot;

    public bool Pooled
    {
        get { return pooled; }
        set 
        {
            pooled = value;
            // Only setting true calls DontDestroyOnLoad; setting false later does not undo it.
            if(pooled)
            {
                DontDestroyOnLoad(gameObject);
            }
        }
    }

    private bool pooled = false;

    public void SynchWithAvatar()
    {
        weaponRoot.transform.localPosition = refPoint.localPosition;
        weaponRoot.transform.localRotation = refPoint.localRotation;
        weaponRoot.transform.localScale = refPoint.localScale;
    }

    void OnDestroy()
    {
        // Logs true when the weapon was not pooled.
        Debug.Log("Destroying the weapon data, is it possible? " + !pooled);
    }
}
