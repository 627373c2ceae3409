/*
 * Runs one firearm's ammunition, fire cadence, delayed hit tests and reloads, and reports counts
 * to PlayerPropsManager for the HUD. Setup, run once from OnEnable, copies stats from the
 * GameSetting UserWeapon named like this GameObject. OnStartFire and OnStopFire set `firing`;
 * Update calls Fire while firing, not mid-shot and not reloading. Fire spends a round, starts a
 * raycast coroutine and a cadence coroutine that clears `shooting` after fireRate and reloads an
 * empty clip.
 */
using UnityEngine;
using System.Collections;

public class WeaponBehavior : MonoBehaviour
{
    public bool semiAuto;
    public float bulletSpeed = 10f;
    public float fireRate = 0.097f;
    public int damage = 10;
    public float zoomFOV = 25f;
    public LayerMask bulletMask = 0;

    // Calculations: Clip
    public int bulletsPerClip = 30;
    /// <summary>
    /// Rounds in the clip; `ammo` is the reserve outside it.
    /// </summary>
    public int bulletsLeft;
    public int bulletsToReload = 50;
    public int ammo = 150;
    public int maxAmmo = 999;
    public float reloadTime = 1.75f;

    // Read by FPSPlayer for the crosshair
    [HideInInspector] public float meleeSwingDelay;
    [HideInInspector] public bool unarmed;
    [HideInInspector] public bool lastReload;
    [HideInInspector] public float reloadLastStartTime = -10f;
    [HideInInspector] public float reloadLastTime;

    [HideInInspector] public bool shooting;
    [HideInInspector] public bool firing;
    [HideInInspector] public bool reloading;

    public AudioClip fireSnd;
    public AudioClip reloadSnd;
    public AudioClip noammoSnd;
    public GameObject bigBloodObject;

    public PlayerPropsManager playerPropsManager;
    private UserWeapon userWeapon;
    private bool hasGoldenClip;
    private bool hasGoldenBullet;
    private bool isSetup;

    public void Setup()
    {
        if (isSetup) return;
        isSetup = true;
        PlayerConfiguration p = GameSetting.GetInstance().playerConfiguration;
        hasGoldenBullet = p.goldenBullet.itemId.Length > 0;
        hasGoldenClip = p.goldenClip.itemId.Length > 0;
        userWeapon = GameSetting.GetInstance().weaponWithName(gameObject.name);
        if (userWeapon == null) {
            Debug.Log("Cannot find weapon:" + gameObject.name);
            return;
        }
        damage = userWeapon.damage;
        fireRate = userWeapon.fireRate;
        reloadTime = userWeapon.reloadRate;
        bulletsPerClip = userWeapon.ammo;
        // With restAmmo 100 and a 30-round clip: clip 30, reserve 70. A golden clip starts from
        // 999, giving 30 and 969.
        ammo = hasGoldenClip ? 999 : userWeapon.restAmmo;
        bulletsLeft = Mathf.Min(ammo, bulletsPerClip);
        ammo = Mathf.Clamp(ammo - bulletsLeft, 0, maxAmmo);
        bulletsToReload = bulletsPerClip;
        reloadLastTime = reloadTime;
    }

    void OnEnable()
    {
        Setup();
        updateUI();
        if (userWeapon != null) {
            playerPropsManager.OnChangeWeapon(userWeapon.name);
            playerPropsManager.OnUpdateWeaponFireRate(fireRate);
        }
    }

    void OnDisable()
    {
        // A flag left set here would keep Update from firing once the weapon is enabled again.
        firing = shooting = reloading = lastReload = false;
        setIronsightsReloading(false);
    }

    void updateUI()
    {
        playerPropsManager.OnUpdateAmmo(bulletsLeft, ammo, false, hasGoldenClip);
    }

    void setIronsightsReloading(bool value)
    {
        if (playerPropsManager != null && playerPropsManager.fPSPlayer != null && playerPropsManager.fPSPlayer.GetComponent<Ironsights>() != null)
            playerPropsManager.fPSPlayer.GetComponent<Ironsights>().reloading = value;
    }

    void Update()
    {
        if (firing && !shooting && !reloading) {
            Fire();
            if (semiAuto) firing = false;
        }
    }

    public void OnStartFire()
    {
        // With clip and reserve both empty, the shot is refused with the no-ammo sound and UI.
        if (ammo <= 0 && bulletsLeft <= 0) {
            if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
                playerPropsManager.audioSource.PlayOneShot(noammoSnd);
            playerPropsManager.snipUIManager.OnNoAmmo();
            return;
        }
        firing = true;
    }

    public void OnStopFire()
    {
        firing = false;
    }

    public void Fire()
    {
        if (bulletsLeft <= 0) {
            firing = false;
            reload();
            return;
        }
        shooting = true;
        bulletsLeft--;
        // A golden clip never draws down the saved rest ammo.
        if (!hasGoldenClip && userWeapon != null) userWeapon.restAmmo--;
        updateUI();
        StoryController story = playerPropsManager.fPSPlayer.mStoryController;
        if (story != null && story.currentStoryGameObject != null)
            story.currentStoryGameObject.GetComponent<SFSM_Sniper_Zombie>().addShot();
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
            playerPropsManager.audioSource.PlayOneShot(fireSnd, 0.9f);
        playerPropsManager.snipUIManager.crossHairManager.StartFire(semiAuto);
        // The hit is found later by startTryingFire; `shooting` blocks the next shot until
        // fireCadence clears it.
        StartCoroutine(startTryingFire());
        StartCoroutine(fireCadence());
        iTween.RotateTo(Camera.main.gameObject, iTween.Hash("rotation", new Vector3(-3f, Random.Range(-1f, 1f), 0f), "islocal", true, "time", 0.1f, "easetype", iTween.EaseType.easeOutQuint));
    }

    // The bullet falls as it flies: the ray grows every 0.2 s until it meets something.
    IEnumerator startTryingFire()
    {
        Vector3 direction = Camera.main.transform.forward;
        for (float time = 0.1f; time < 1f; time += 0.2f) {
            Vector3 v = direction * bulletSpeed;
            // The ray keeps the aim direction; only its length grows, to the distance at time t
            // plus 5·t² on y. Level aim, speed 10, t 0.5: 5 and 1.25, range about 5.15. After 0.9
            // s with no hit the shot is dropped.
            float range = new Vector3(v.x * time, v.y * time + 5f * time * time, v.z * time).magnitude;
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.transform.position, direction, out hit, range, bulletMask)) {
                HitObject(hit);
                yield break;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    IEnumerator fireCadence()
    {
        yield return new WaitForSeconds(fireRate);
        shooting = false;
        if (bulletsLeft <= 0) reload();
    }

    public void HitObject(RaycastHit hit)
    {
        // A golden bullet adds 30%: 10 becomes 13.
        float damage = this.damage * (hasGoldenBullet ? 1.3f : 1f);
        GameObject target = hit.collider.gameObject;
        target.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
        // Every hit gets ApplyDamage; only layer 21 hits go on to sound and blood.
        if (target.layer != 21) return;
        bool head = target.tag == "ZombieHead";
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
            AudioSource.PlayClipAtPoint(Resources.Load(head ? "audio/head_shot" : "audio/hit_body", typeof(AudioClip)) as AudioClip, transform.position);
        if (bigBloodObject != null)
            Destroy(Instantiate(bigBloodObject, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal)), 1f);
        // Within 4 units a headshot always splashes the screen; a body hit does one time in three,
        // as the int range gives 0, 1 or 2.
        if (hit.distance < 4f && (head || Random.Range(0, 3) == 0))
            playerPropsManager.SplashBlood();
    }

    public void reload()
    {
        // No reserve, a full clip, or a shot or reload in progress skips the reload.
        if (ammo <= 0 || bulletsLeft == bulletsPerClip || shooting || reloading) return;
        StartCoroutine(startReload());
    }

    IEnumerator startReload()
    {
        reloading = lastReload = true;
        firing = false;
        reloadLastStartTime = Time.time;
        setIronsightsReloading(true);
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
            playerPropsManager.audioSource.PlayOneShot(reloadSnd);
        yield return new WaitForSeconds(reloadTime);
        int bulletsNeeded = bulletsPerClip - bulletsLeft;
        int got = Mathf.Min(ammo, bulletsNeeded);
        bulletsLeft += got;
        // Clip 30, 5 left, reserve 12: 25 needed, 12 taken, so clip 17 and reserve 0. A golden
        // clip resets the reserve to 999.
        ammo = hasGoldenClip ? 999 : ammo - got;
        reloading = lastReload = false;
        setIronsightsReloading(false);
        updateUI();
    }

    public void saveWeaponAmmo()
    {
        // Saves clip plus reserve as rest ammo; with a golden clip it is left as is, but the save
        // still runs.
        if (userWeapon != null && isSetup && !hasGoldenClip)
            userWeapon.restAmmo = bulletsLeft + ammo;
        GameSetting.GetInstance().save();
    }

    // After ammo is bought: the weapon's rest ammo has grown.
    public void updateWeaponAmmo()
    {
        if (userWeapon != null) {
            // Rebuilds the reserve from the grown rest ammo minus the rounds in the clip, never
            // below 0.
            ammo = Mathf.Max(userWeapon.restAmmo - bulletsLeft, 0);
            if (bulletsLeft <= 0) reload();
        }
        updateUI();
    }

    public bool showLuckAmmo {
        // Same test that makes OnStartFire refuse a shot.
        get { return ammo <= 0 && bulletsLeft <= 0; }
    }
}
