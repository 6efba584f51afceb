/*
 * Drives an interactive gun model whose parts (magazine, stock, hand grip, rear sight, actuator,
 * trigger) respond to mouse clicks and a hold-to-fire trigger. A click starts a coroutine that
 * sets a target value, resets a progress value and raises a flag for a fixed time; while the flag
 * is up, FixedUpdate eases the part toward the target. FixedUpdate also derives the mounted and
 * loaded booleans from part positions, and these gate firing. Each frame, Update raycasts from the
 * muzzle and caches the hit, which exitShell then uses for impact effects, bullet-hole painting,
 * damage messages and push force.
 */
using UnityEngine;

[System.Serializable]
public class TommyGun_action : MonoBehaviour {
    
    public string GunName;
    
    public string GunTitle;
    
    public bool DrumMagazine = true;
    
    /// <summary>
    /// Capacity copied into rpmCount at Start and each time the magazine is put back in.
    /// </summary>
    public int MagazineRounds = 50;
    
    public bool Recoil = true;
    
    public bool RearSightIsUp = true;
    
    /// <summary>
    /// When false, clicks on the fixed stock and hand grip are ignored.
    /// </summary>
    public bool maintenanceMode = true;
    
    public Transform Actuator;
    
    public Transform Magazine;
    
    public Transform FixedStock;
    
    public Transform HandGrip;
    
    public Transform RearSight;
    
    public Transform PistolTrigger;
    
    public Rigidbody Shell;
    
    public Transform bulletPoint;
    
    public Transform bulletExit;
    
    public AudioClip[] mountingAudio;
    
    public AudioClip[] actuatorAudio;
    
    public AudioClip[] triggerAndKnobsAudio;
    
    public AudioClip[] bulletAndShellAudio;
    
    public AudioClip[] ricochetsAudio;
    
    /// <summary>
    /// Set in FixedUpdate from the actuator's local z with a gap: above 0.05 it is false, below
    /// 0.02 it is true, and in between it keeps its last value.
    /// </summary>
    public bool actuatorIsLoaded = false;
    
    /// <summary>
    /// Recomputed every FixedUpdate from the magazine's local position, so writing it from outside
    /// lasts only until the next physics step.
    /// </summary>
    public bool magazineIsMounted = false;
    
    public bool fixedstockIsMounted = false;
    
    public bool handgripIsMounted = false;
    
    /// <summary>
    /// Set by a trigger click when a magazine is mounted; while it stays true with rounds left,
    /// FixedUpdate cycles the actuator and fires.
    /// </summary>
    public bool ShootFullAuto = false;
    
    private bool mountMagazine;
    
    /// <summary>
    /// Lerp progress for the magazine; reset to 0 at the start of each move and grown in
    /// FixedUpdate, where Mathf.Lerp clamps it, so the part snaps to its target once it reaches 1.
    /// </summary>
    private float P1 = 0f;
    
    private float targetPos1;
    
    private bool mountFixedStock;
    
    private float P2 = 0f;
    
    private float targetPos2;
    
    private bool mountHandGripZ;
    
    private bool mountHandGripY;
    
    /// <summary>
    /// Shared by both hand-grip axes, which is why HandGripMounting resets it before each phase.
    /// </summary>
    private float P3 = 0f;
    
    private float targetPos3;
    
    private float targetPos3B;
    
    private bool mountSight;
    
    private float P4 = 0f;
    
    private float targetRotation;
    
    private bool loadActuator;
    
    /// <summary>
    /// Lerp progress for the actuator, used both by the loading move and by the full-auto cycle.
    /// </summary>
    private float P5 = 0f;
    
    private float targetPos4;
    
    /// <summary>
    /// Recoil progress; reset on every shot so the kick starts fresh, then grown by ten times the
    /// step in FixedUpdate.
    /// </summary>
    private float P6 = 0f;
    
    private float targetPos5;
    
    /// <summary>
    /// Chooses the trigger's target angle in FixedUpdate: 345 while pulled, 359 when released.
    /// </summary>
    private bool triggerPulled;
    
    private float P7 = 0f;
    
    private float targetRotation2;
    
    /// <summary>
    /// Latches the empty-click sound in PullTrigger so it plays once until ActuatorLoading pulls
    /// the actuator back or ResetActuator ends a burst.
    /// </summary>
    private bool triggered;
    
    /// <summary>
    /// Rounds left: decremented once per shot in FixedUpdate and refilled when the magazine is
    /// mounted.
    /// </summary>
    public int rpmCount = 0;
    
    /// <summary>
    /// Alternates shots between this object's AudioSource and altFireSoundObject's, so a new shot
    /// does not restart the sound still playing.
    /// </summary>
    private bool fireOddEven = false;
    
    public Transform altFireSoundObject;
    
    public Transform ricochetObject;
    
    public Transform parentTransform;
    
    public Transform mainTransform;
    
    private RaycastHit hitBullet;
    
    private GameObject hitTarget;
    
    /// <summary>
    /// Set to the zero vector when the muzzle ray misses; exitShell reads zero as no hit.
    /// </summary>
    private Vector3 hitPoint;
    
    private Vector3 hitPointNormal;
    
    public Texture2D bulletHoleTex;
    
    private Texture2D myTexture;
    
    private Color[] pixels;
    
    private Color[] lastPixels;
    
    public GameObject bulletHoleGround;
    
    private float distanceToTarget;
    
    public GameObject hitDust;
    
    public GameObject hitBlood;
    
    public ParticleSystem gunSmoke;
    public ParticleSystem barrelSmoke;
    public ParticleSystem barrelSpark;
    
    public LayerMask bullet_layerMask;
    
    public LayerMask damage_layerMask;
    
    /// <summary>
    /// Name of the collider hit by the damage-layer ray, or empty; sent with ApplyDamage.
    /// </summary>
    private string hitID;
    
    private float hitDistance;
    
    /// <summary>
    /// Toggles the actuator: at or forward of 0.05 it is pulled back to 0.055 and the trigger latch
    /// is cleared, otherwise it is sent forward to -0.025. The half-second flag lets FixedUpdate
    /// run the move.
    /// </summary>
    public System.Collections.IEnumerator ActuatorLoading()
    {
        if (Actuator.localPosition.z <= 0.05f)
        {
            targetPos4 = 0.055f;
            StartCoroutine_Auto(PlayAudio(Actuator, 0f, actuatorAudio[0], 1f));
            triggered = false;
        }
        else
        {
            targetPos4 = -0.025f;
            StartCoroutine_Auto(PlayAudio(Actuator, 0f, actuatorAudio[1], 1f));
        }
        P5 = 0f;
        loadActuator = true;
        yield return new WaitForSeconds(0.5f);
        loadActuator = false;
        yield break;
    }
    
    /// <summary>
    /// Toggles the magazine, and does nothing when there is none. A drum counts as in when local x
    /// is below 0.01 and a box when local y is above -0.01; taking it out moves the main camera
    /// onto the MainCamSlot object, and putting it in refills rpmCount and broadcasts FillMagazine.
    /// </summary>
    public System.Collections.IEnumerator MagazineMounting()
    {
        if (this.Magazine != null)
        {
            if (DrumMagazine)
            {
                if (this.Magazine.localPosition.x < 0.01f)
                {
                    GameObject mainSlot = GameObject.FindWithTag("MainCamSlot");
                    Camera.mainCamera.transform.parent = mainSlot.transform;
                    Camera.mainCamera.transform.localPosition = new Vector3(0f, 0f, 0f);
                    Camera.mainCamera.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    targetPos1 = 0.15f;
                    StartCoroutine_Auto(PlayAudio(this.Magazine, 0f, mountingAudio[1], 1.4f));
                }
                else
                {
                    this.Magazine.BroadcastMessage("FillMagazine", 0, SendMessageOptions.DontRequireReceiver);
                    targetPos1 = 0f;
                    rpmCount = MagazineRounds;
                    StartCoroutine_Auto(PlayAudio(this.Magazine, 0.16f, mountingAudio[0], 1.2f));
                }
            }
            else
            {
                if (this.Magazine.localPosition.y > -0.01f)
                {
                    GameObject mainSlot = GameObject.FindWithTag("MainCamSlot");
                    Camera.mainCamera.transform.parent = mainSlot.transform;
                    Camera.mainCamera.transform.localPosition = new Vector3(0f, 0f, 0f);
                    Camera.mainCamera.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    targetPos1 = -0.08f;
                    StartCoroutine_Auto(PlayAudio(this.Magazine, 0f, mountingAudio[1], 2f));
                }
                else
                {
                    this.Magazine.BroadcastMessage("FillMagazine", 0, SendMessageOptions.DontRequireReceiver);
                    targetPos1 = 0f;
                    rpmCount = MagazineRounds;
                    StartCoroutine_Auto(PlayAudio(this.Magazine, 0.16f, mountingAudio[0], 1.3f));
                }
            }
            P1 = 0f;
            mountMagazine = true;
            yield return new WaitForSeconds(1f);
            mountMagazine = false;
        }
        yield break;
    }
    
    /// <summary>
    /// Moves the magazine to its removed position with no sound, camera move or refill of rounds.
    /// </summary>
    public System.Collections.IEnumerator MagazineForAction()
    {
        if (!DrumMagazine)
        {
            targetPos1 = -0.08f;
        }
        else
        {
            targetPos1 = 0.15f;
        }
        P1 = 0f;
        mountMagazine = true;
        yield return new WaitForSeconds(1f);
        mountMagazine = false;
        yield break;
    }
    
    /// <summary>
    /// Toggles the fixed stock between local z 0 (in, which FixedUpdate counts as mounted below
    /// 0.01) and 0.135 (out), over a one-second flag.
    /// </summary>
    public System.Collections.IEnumerator FixedStockMounting()
    {
        if (FixedStock.localPosition.z < 0.01f)
        {
            targetPos2 = 0.135f;
            StartCoroutine_Auto(PlayAudio(FixedStock, 0f, mountingAudio[1], 1.8f));
        }
        else
        {
            targetPos2 = 0f;
            StartCoroutine_Auto(PlayAudio(FixedStock, 0.1f, mountingAudio[0], 1.8f));
        }
        P2 = 0f;
        mountFixedStock = true;
        yield return new WaitForSeconds(1f);
        mountFixedStock = false;
        yield break;
    }
    
    /// <summary>
    /// Runs two moves in sequence with P3 reset between them: a lowered grip first slides in z to 0
    /// and then rises in y to 0, while a raised grip first drops in y to -0.04 and then slides in z
    /// to -0.06.
    /// </summary>
    public System.Collections.IEnumerator HandGripMounting()
    {
        if (HandGrip.localPosition.y < -0.01f)
        {
            P3 = 0f;
            targetPos3 = 0f;
            mountHandGripZ = true;
            yield return new WaitForSeconds(0.5f);
            mountHandGripZ = false;
            P3 = 0f;
            targetPos3B = 0f;
            mountHandGripY = true;
            yield return new WaitForSeconds(0.5f);
            mountHandGripY = false;
        }
        else
        {
            P3 = 0f;
            targetPos3B = -0.04f;
            mountHandGripY = true;
            yield return new WaitForSeconds(0.35f);
            mountHandGripY = false;
            targetPos3 = -0.06f;
            P3 = 0f;
            mountHandGripZ = true;
            yield return new WaitForSeconds(0.5f);
            mountHandGripZ = false;
        }
        yield break;
    }
    
    /// <summary>
    /// The clip is assigned before the wait, so a later PlayAudio on the same object during the
    /// pause can replace it; a null clip replays whatever the source already holds.
    /// </summary>
    public System.Collections.IEnumerator PlayAudio(Transform soundObject, float pause, AudioClip Clip, float Pitch)
    {
        if (soundObject.audio)
        {
            if (Clip)
            {
                soundObject.audio.clip = Clip;
            }
            yield return new WaitForSeconds(pause);
            soundObject.audio.pitch = Pitch;
            soundObject.audio.Play();
            
        }
        else
        {
            Debug.Log("Can't play audio: no Audio Source Component is attached to this object...");
        }
        yield break;
    }
    
    /// <summary>
    /// The click sound plays only when the actuator counts as loaded and there is no magazine or no
    /// rounds left. The trigger animation starts in every case.
    /// </summary>
    public void PullTrigger()
    {
        if (actuatorIsLoaded && !magazineIsMounted || (actuatorIsLoaded && rpmCount <= 0) )
        {
            if (!triggered)
            {
                StartCoroutine_Auto(PlayAudio(PistolTrigger, 0f, triggerAndKnobsAudio[0], 1f));
                triggered = true;
            }
        }
        P7 = 0f;
        triggerPulled = true;
    }
    
    /// <summary>
    /// Local Euler x lies in [0, 360), so below 355 the sight is sent to 359 and otherwise folded
    /// to 270; a sight at 359 goes to 270 and one at 270 goes back to 359.
    /// </summary>
    public System.Collections.IEnumerator SightMounting()
    {
        if (RearSight.localEulerAngles.x < 355)
        {
            targetRotation = 359f;
        }
        else
        {
            targetRotation = 270f;
        }
        P4 = 0f;
        mountSight = true;
        yield return new WaitForSeconds(1f);
        mountSight = false;
        yield break;
    }
    
    /// <summary>
    /// Passing false hides the stock and grip only if they are not mounted, so mounted parts stay
    /// visible; passing true shows both.
    /// </summary>
    public void ToggleModeParts(bool mode)
    {
        if (!mode)
        {
            if (!fixedstockIsMounted)
            {
                FixedStock.gameObject.active = false;
            }
            if (!handgripIsMounted)
            {
                HandGrip.gameObject.active = false;
            }
        }
        else
        {
            FixedStock.gameObject.active = true;
            HandGrip.gameObject.active = true;
        }
    }
    
    /// <summary>
    /// Runs once per shot from FixedUpdate. It spawns a shell, plays the impact effects for the hit
    /// that Update cached, throws the shell, and flashes the muzzle particles for one frame.
    /// </summary>
    public System.Collections.IEnumerator exitShell()
    {
        Rigidbody cloneShell = (Rigidbody) Instantiate(Shell, bulletPoint.position, bulletPoint.rotation);
        // Parenting to the actuator lets the 0.05 offset be applied along the actuator's own z.
        cloneShell.transform.parent = Actuator.transform;
        Vector3 shellPosition = cloneShell.transform.localPosition;
        shellPosition.z = cloneShell.transform.localPosition.z + 0.05f;
        cloneShell.transform.localPosition = shellPosition;
        if (hitPoint != new Vector3(0f, 0f, 0f))
        {
            GameObject cloneDust = null;
            // The tag decides the effect: blood and texture painting for shooting targets, and
            // dust tinted with the renderer's color plus a five-second ground hole for anything
            // else.
            if (hitTarget.tag == "ShootingTarget")
            {
                cloneDust = (GameObject) Instantiate(hitBlood, hitPoint, Quaternion.LookRotation(hitPointNormal));
            }
            else
            {
                cloneDust = (GameObject) Instantiate(hitDust, hitPoint, Quaternion.LookRotation(hitPointNormal));
                if (hitTarget.renderer)
                {
                    ParticleSystem emitter = cloneDust.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
                    emitter.startColor = hitTarget.renderer.material.color;
                    emitter.renderer.material.color = hitTarget.renderer.material.color;
                }
                GameObject cloneBullethole = (GameObject) Instantiate(bulletHoleGround, hitPoint, Quaternion.LookRotation(hitPointNormal));
                Destroy(cloneBullethole.gameObject, 5f);
            }
            if (hitTarget.transform)
            {
                cloneDust.transform.parent = hitTarget.transform;
            }
            Destroy(cloneDust.gameObject, 2f);
            if (hitTarget.tag == "ShootingTarget")
            {
                // get texture maps!
                Texture2D tex = hitTarget.renderer.material.mainTexture as Texture2D;
                Vector2 pixelUV = hitBullet.textureCoord;
                // With a 512-pixel texture and a 32-pixel hole, a hit at u 0.99 gives 506.9, which
                // is clamped to 496, so the patch starts at pixel 480 and ends at the last column,
                // 511.
                pixelUV.x = Mathf.Clamp(pixelUV.x * tex.width, 16, tex.width - myTexture.width + 16);
                pixelUV.y = Mathf.Clamp(pixelUV.y * tex.height, 16, tex.height - myTexture.height + 16);
                // The read and write regions must lie inside the texture, and the texture must be
                // readable. Hits near an edge move the patch in, so it stays inside.
                lastPixels = tex.GetPixels((int) (pixelUV.x - 16), (int) (pixelUV.y - 16), myTexture.width, myTexture.height, 0);
                Color[] newColorList = new Color[lastPixels.Length];
                for (int p = 0; p < lastPixels.Length; p++)
                {
                    // Colors are multiplied channel by channel, so the hole texture darkens the
                    // target's pixels; white leaves them unchanged. Both arrays have width times
                    // height of the hole texture.
                    newColorList[p] = lastPixels[p] * pixels[p];
                }
                tex.SetPixels((int) (pixelUV.x - 16), (int) (pixelUV.y - 16), myTexture.width, myTexture.height, newColorList, 0);
                tex.Apply();
                hitTarget.BroadcastMessage("HitDistance", distanceToTarget, SendMessageOptions.DontRequireReceiver);
                hitTarget.BroadcastMessage("ApplyDamage", hitID, SendMessageOptions.DontRequireReceiver);
            }
            // physics effect on impact and play soundFx!
            if (hitTarget && hitTarget.rigidbody)
            {
                Vector3 pushDirection = bulletExit.transform.TransformDirection(0f, 0f, -1f);
                hitTarget.rigidbody.AddForceAtPosition(pushDirection * 20f, hitPoint);
            }
            // Ricochet loudness falls with distance: 0.5 units gives 1.0, 5 gives 0.55 and 10.5
            // gives 0.
            ricochetObject.audio.volume = 1.05f - distanceToTarget / 10;
            int ricochetIndex = Random.Range(0, ricochetsAudio.Length);
            StartCoroutine_Auto(PlayAudio(ricochetObject, 0f, ricochetsAudio[ricochetIndex], 1f));
        }
        StartCoroutine_Auto(PlayAudio(cloneShell.transform, 0f, bulletAndShellAudio[0], Random.Range(0.5f, 1.5f)));
        cloneShell.transform.parent = null;
        // The velocity is set in the actuator's space, about 1.5 units per second to its local
        // minus x, with a random upward part, then turned into world space; the shell is
        // unparented first so it moves freely.
        cloneShell.velocity = Actuator.transform.TransformDirection(new Vector3(-1.5f, Random.Range(1f, 2f), Random.Range(-0.1f, 0.1f)));
        cloneShell.AddRelativeTorque(Random.Range(-20, 20), Random.Range(-20, 20), Random.Range(-20, 20));
        Destroy(cloneShell.gameObject, 3f);
        barrelSmoke.enableEmission = true;
        barrelSpark.enableEmission = true;
        gunSmoke.enableEmission = true;
        // Emission stays on until the end of this frame only, so each shot gives one short burst
        // of smoke and sparks.
        yield return new WaitForEndOfFrame();
        gunSmoke.enableEmission = false;
        barrelSmoke.enableEmission = false;
        barrelSpark.enableEmission = false;
        // Adds one to the static shot counter on DemoControls.
        DemoControls.allShots++;
        yield break;
    }
    
    /// <summary>
    /// Reads the bullet-hole pixels once for reuse on every hit, so the texture must be readable.
    /// An initial sight-down setting is applied by running the toggle.
    /// </summary>
    public void Start()
    {
        rpmCount = MagazineRounds;
        myTexture = bulletHoleTex;
        pixels = myTexture.GetPixels(0, 0, myTexture.width, myTexture.height, 0);
        if (!RearSightIsUp)
        {
            StartCoroutine_Auto(SightMounting());
        }
    }
    
    public void Update()
    {
        // The muzzle points along bulletExit's local minus z; both rays use this direction and a
        // range of 100 units.
        Vector3 direction = bulletExit.transform.TransformDirection(0f, 0f, -1f);
        RaycastHit bulletRayInfo;
        // The bullet-layer hit is cached every frame so exitShell can use it when a shot fires in
        // FixedUpdate.
        if (Physics.Raycast(bulletExit.transform.position, direction, out bulletRayInfo, 100f, bullet_layerMask))
        {
            distanceToTarget = bulletRayInfo.distance;
            hitBullet = bulletRayInfo;
            hitPoint = bulletRayInfo.point;
            hitPointNormal = bulletRayInfo.normal;
            hitTarget = bulletRayInfo.collider.gameObject;
            Debug.DrawLine(bulletExit.transform.position, bulletRayInfo.point);
        }
        else
        {
            hitPoint = new Vector3(0f, 0f, 0f);
        }
        RaycastHit damageInfo;
        if (Physics.Raycast(bulletExit.transform.position, direction, out damageInfo, 100f, damage_layerMask))
        {
            hitID = damageInfo.collider.name;
        }
        else
        {
            hitID = string.Empty;
        }
        if (Input.GetMouseButtonDown(0))
        {
            Ray myRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit myHit;
            // Clicks count only within 10 units and on this object or its children. Each part
            // starts its coroutine only when its own flag is down, so repeated clicks during a
            // move are ignored.
            if (Physics.Raycast(myRay, out myHit, 10f) && myHit.collider.transform.IsChildOf(transform))
            {
                Transform theChosenOne = myHit.collider.transform;
                if (theChosenOne == Magazine && !mountMagazine)
                {
                    StartCoroutine_Auto(MagazineMounting());
                }
                
                if (maintenanceMode)
                {
                    if (theChosenOne == FixedStock && !mountFixedStock)
                    {
                        StartCoroutine_Auto(FixedStockMounting());
                    }
                    if (theChosenOne == HandGrip && !mountHandGripZ && !mountHandGripY)
                    {
                        StartCoroutine_Auto(HandGripMounting());
                    }
                }
                if (theChosenOne == RearSight && !mountSight)
                {
                    StartCoroutine_Auto(SightMounting());
                }
                if (theChosenOne == Actuator && !loadActuator)
                {
                    StartCoroutine_Auto(ActuatorLoading());
                }
                // A trigger click with a magazine in starts the full-auto cycle; the PullTrigger
                // call then animates the trigger and may play the empty click.
                if (theChosenOne == PistolTrigger)
                {
                    if (magazineIsMounted)
                    {
                        ShootFullAuto = true;
                    }
                    PullTrigger();
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            Ray myRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit myHit;
            if (Physics.Raycast(myRay, out myHit, 10f) && myHit.collider.transform.IsChildOf(transform))
            {
                Transform theChosenOne = myHit.collider.transform;
                // Releasing the button ends firing only if the pointer is still over the trigger.
                if (theChosenOne == PistolTrigger)
                {
                    StartCoroutine_Auto(ResetActuator());
                }
            }
        }
    }
    
    /// <summary>
    /// Lets the trigger return at once, then after 0.1 seconds ends an active burst and pulls the
    /// actuator back to 0.055 over half a second.
    /// </summary>
    public System.Collections.IEnumerator ResetActuator()
    {
        P7 = 0f;
        triggerPulled = false;
        yield return new WaitForSeconds(0.1f);
        if (ShootFullAuto)
        {
            ShootFullAuto = false;
            triggered = false;
            targetPos4 = 0.055f;
            P5 = 0f;
            loadActuator = true;
            yield return new WaitForSeconds(0.5f);
            loadActuator = false;
        }
        yield break;
    }
    
    public void FixedUpdate()
    {
        float lerpSlider;
        // In full auto the actuator runs between 0.055 and -0.025, and each arrival forward fires
        // one round. With P5 growing by 36 times a 0.02 second step, each stroke takes two steps
        // (0.72, then clamped at 1), so a shot comes every four steps, 0.08 seconds, or 750 rounds
        // a minute.
        if (ShootFullAuto && magazineIsMounted && rpmCount > 0)
        {
            if (Actuator.localPosition.z > 0.05f)
            {
                P5 = 0f;
                targetPos4 = -0.025f;
            }
            else
            {
                if (Actuator.localPosition.z < -0.023f)
                {
                    P5 = 0f;
                    P6 = 0f;
                    targetPos4 = 0.055f;
                    rpmCount--;
                    if (!fireOddEven)
                    {
                        fireOddEven = true;
                        audio.pitch = Random.Range(1.45f, 1.55f);
                        audio.volume = Random.Range(0.5f, 0.7f);
                        audio.Play();
                    }
                    else
                    {
                        fireOddEven = false;
                        altFireSoundObject.audio.pitch = Random.Range(1.45f, 1.55f);
                        altFireSoundObject.audio.volume = Random.Range(0.5f, 0.7f);
                        altFireSoundObject.audio.Play();
                    }
                    StartCoroutine_Auto(exitShell());
                }
            }
            P5 += Time.deltaTime * 36;
            Vector3 slideback = Actuator.localPosition;
            slideback.z = Mathf.Lerp(Actuator.localPosition.z, targetPos4, P5);
            Actuator.localPosition = slideback;
            // Runs on the step that fires the last round: the magazine is told it is empty and
            // ejected, and the burst is ended.
            if (rpmCount == 0)
            {
                Magazine.BroadcastMessage("EmptyMagazine", 0, SendMessageOptions.DontRequireReceiver);
                StartCoroutine_Auto(MagazineMounting());
                StartCoroutine_Auto(ResetActuator());
            }
        }
        if (Recoil)
        {
            P6 += Time.deltaTime * 10;
            // The kick is applied while the actuator is forward during firing; otherwise the body
            // eases back to rest at a tenth of that rate.
            if (Actuator.localPosition.z < -0.023f && ShootFullAuto && magazineIsMounted && rpmCount > 0)
            {
                Vector3 positioning = mainTransform.localPosition;
                positioning.z = Mathf.Lerp(mainTransform.localPosition.z, Random.Range(-0.01f, -0.02f), P6);
                mainTransform.localPosition = positioning;
                Vector3 rotating = mainTransform.localEulerAngles;
                rotating.x = Mathf.Lerp(mainTransform.localEulerAngles.x, Random.Range(0.25f, 1f), P6 / 5);
                mainTransform.localEulerAngles = rotating;
            }
            else
            {
                Vector3 positioning = mainTransform.localPosition;
                positioning.z = Mathf.Lerp(mainTransform.localPosition.z, 0f, P6 / 10);
                mainTransform.localPosition = positioning;
                Vector3 rotating = mainTransform.localEulerAngles;
                rotating.x = Mathf.Lerp(mainTransform.localEulerAngles.x, 0f, P6 / 10);
                mainTransform.localEulerAngles = rotating;
            }
        }
        if (this.Magazine != null)
        {
            if ((DrumMagazine && this.Magazine.localPosition.x < 0.01f) || (!DrumMagazine && this.Magazine.localPosition.y > -0.01f))
            {
                magazineIsMounted = true;
            }
            else
            {
                magazineIsMounted = false;
            }
            if (mountMagazine)
            {
                // At 1.6 seconds per unit of progress, P1 reaches about 0.63 before the one-second
                // flag drops, so the magazine moves most of the way in each step without snapping.
                P1 += Time.deltaTime / 1.6f;
                if (DrumMagazine)
                {
                    Vector3 position = this.Magazine.localPosition;
                    position.x = Mathf.Lerp(this.Magazine.localPosition.x, this.targetPos1, P1);
                    this.Magazine.localPosition = position;
                }
                else
                {
                    Vector3 position = this.Magazine.localPosition;
                    position.y = Mathf.Lerp(this.Magazine.localPosition.y, this.targetPos1, P1);
                    this.Magazine.localPosition = position;
                }
            }
        }
    
        if (FixedStock.localPosition.z < 0.01f)
        {
            fixedstockIsMounted = true;
        }
        else
        {
            fixedstockIsMounted = false;
        }
        if (mountFixedStock)
        {
            P2 += Time.deltaTime;
            Vector3 position = FixedStock.localPosition;
            position.z = Mathf.Lerp(FixedStock.localPosition.z, targetPos2, P2);
            FixedStock.localPosition = position;
        }
    
        if (HandGrip.localPosition.z > -0.01f)
        {
            handgripIsMounted = true;
        }
        else
        {
            handgripIsMounted = false;
        }
        if (mountHandGripZ)
        {
            P3 += Time.deltaTime;
            Vector3 position = HandGrip.localPosition;
            position.z = Mathf.Lerp(HandGrip.localPosition.z, targetPos3, P3);
            HandGrip.localPosition = position;
        }
        if (mountHandGripY)
        {
            P3 += Time.deltaTime;
            Vector3 position = HandGrip.localPosition;
            position.y = Mathf.Lerp(HandGrip.localPosition.y, targetPos3B, P3);
            HandGrip.localPosition = position;
        }
    
        if (mountSight)
        {
            P4 += Time.deltaTime;
            Vector3 rotation = RearSight.localEulerAngles;
            rotation.x = Mathf.Lerp(RearSight.localEulerAngles.x, targetRotation, P4);
            RearSight.localEulerAngles = rotation;
        }
    
        if (triggerPulled)
        {
            // P7 grows by five times the step and is not reset every frame, so the trigger reaches
            // its angle within 0.2 seconds of the last reset and then stays there.
            P7 += Time.deltaTime * 5;
            Vector3 rotation = PistolTrigger.localEulerAngles;
            rotation.x = Mathf.Lerp(PistolTrigger.localEulerAngles.x, 345f, P7);
            PistolTrigger.localEulerAngles = rotation;
        }
        else
        {
            P7 += Time.deltaTime * 5;
            Vector3 rotation = PistolTrigger.localEulerAngles;
            rotation.x = Mathf.Lerp(PistolTrigger.localEulerAngles.x, 359f, P7);
            PistolTrigger.localEulerAngles = rotation;
        }
        if (Actuator.localPosition.z > 0.05f)
        {
            actuatorIsLoaded = false;
        }
        else
        {
            if (Actuator.localPosition.z < 0.02f)
            {
                actuatorIsLoaded = true;
            }
        }
        // The loading move runs slowly (0.75) when the actuator already counts as loaded and fast
        // (10) when it does not, so a forward stroke eases in while a pull-back snaps.
        if (loadActuator)
        {
            if (actuatorIsLoaded)
            {
                lerpSlider = 0.75f;
            }
            else
            {
                lerpSlider = 10f;
            }
            P5 += Time.deltaTime * lerpSlider;
            Vector3 position = Actuator.localPosition;
            position.z = Mathf.Lerp(Actuator.localPosition.z, targetPos4, P5);
            Actuator.localPosition = position;
        }
    }
}
