/*
 * Keeps one entry of weaponOrder active, the one at childNum, and passes fire, reload, ammo and
 * hide requests to its WeaponBehavior. Start picks the main weapon from GameSetting by GameObject
 * name, or the second weapon if no main is set. A swap toggles between those two names in a
 * coroutine, and its switching flag blocks firing, reloading and further swaps until the delay
 * ends.
 */
using UnityEngine;
using System.Collections;

public class PlayerWeapons : MonoBehaviour
{
    public GameObject[] weaponOrder;
    public float switchTime = 0.5f;
    [HideInInspector] public int childNum;
    [HideInInspector] public bool switching;

    void Start()
    {
        GameSetting setting = GameSetting.GetInstance();
        UserWeapon first = setting.mainWeapon != null ? setting.mainWeapon : setting.secondWeapon;
        for (int i = 0; i < weaponOrder.Length; i++) {
            // If no name matches, childNum keeps its value (0 by default); if several match, the
            // last one wins.
            if (first != null && weaponOrder[i].name == first.name) childNum = i;
        }
        foreach (GameObject w in weaponOrder) w.SetActive(false);
        weaponOrder[childNum].SetActive(true);
    }

    WeaponBehavior current {
        get { return weaponOrder[childNum].GetComponent<WeaponBehavior>(); }
    }

    public void OnStartFire() {
        if (!switching) current.OnStartFire();
    }

    /// <summary>
    /// This is not gated by switching, so a stop always reaches the weapon.
    /// </summary>
    public void OnStopFire() {
        current.OnStopFire();
    }

    public void OnReload() {
        if (!switching) current.reload();
    }

    public void OnSwapWeapon() {
        GameSetting setting = GameSetting.GetInstance();
        // A swap needs both weapons set, and it is refused mid-swap or while the current weapon
        // reloads.
        if (switching || setting.mainWeapon == null || setting.secondWeapon == null || current.reloading) return;
        string next = weaponOrder[childNum].name == setting.mainWeapon.name ? setting.secondWeapon.name : setting.mainWeapon.name;
        for (int i = 0; i < weaponOrder.Length; i++) {
            if (weaponOrder[i].name == next) StartCoroutine(swap(i));
        }
    }

    IEnumerator swap(int next) {
        switching = true;
        // Firing stops at once, but the old weapon stays shown until switchTime has passed.
        current.OnStopFire();
        yield return new WaitForSeconds(switchTime);
        weaponOrder[childNum].SetActive(false);
        childNum = next;
        weaponOrder[childNum].SetActive(true);
        switching = false;
    }

    // The mission is over: the weapon goes down out of sight.
    public void hideWeaponAnimational() {
        current.OnStopFire();
        // iTween calls OnHidden on this GameObject when the drop ends.
        iTween.MoveBy(gameObject, iTween.Hash("amount", new Vector3(0f, -1f, 0f), "time", 0.5f, "oncomplete", "OnHidden"));
    }

    void OnHidden() {
        weaponOrder[childNum].SetActive(false);
    }

    public void saveWeaponAmmo() {
        foreach (GameObject w in weaponOrder) {
            w.GetComponent<WeaponBehavior>().saveWeaponAmmo();
        }
    }

    public void updateWeaponAmmo() {
        current.updateWeaponAmmo();
    }

    public bool showLuckAmmo {
        get { return current.showLuckAmmo; }
    }

    public int currentAmmo() {
        return current.ammo;
    }
}
