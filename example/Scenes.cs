// The game's scenes in build order, built in code in the engine's place, with the field values an
// inspector would set. Art is blank placeholders with plain names.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the game's three scenes in code, as trees of objects that carry the components and field
/// values the scripts read, and registers the builders with the host in build order. Register has
/// to run before Host.Load, because Load calls the n-th entry of Host.Scenes. Each builder composes
/// small helpers that create and place an object under a parent, attach a renderer, box collider or
/// audio source, and make blank named textures and clips. Guns, shells, hit effects and enemies are
/// passed to Host.Prefab, which keeps them out of the live scene as templates.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Ground and target boxes go on layer 8 and the head, heart and body zones on layer 9;
    /// Physics.Raycast keeps a box only if its layer's bit is in the mask, so each gun gets 1
    /// &lt;&lt; 8 = 256 and 1 &lt;&lt; 9 = 512.
    /// </summary>
    const int BulletLayer = 8, DamageLayer = 9;

    public static void Register()
    {
        // Clearing first makes Register repeatable; without it a second call would append another
        // copy of all three builders.
        Host.Scenes.Clear();
        // List position is the scene index: Host.Load(0), the default when Program gets no
        // argument, runs the splash, and Application.LoadLevel(1) or (2) reaches the menu or the
        // gun demo at the end of a frame.
        Host.Scenes.Add(SplashScene);
        Host.Scenes.Add(MenuScene);
        Host.Scenes.Add(GunDemoScene);
    }

    static void SplashScene() => Obj("Splash").AddComponent<SplashScreen>().splashTexture = Tex("splash");

    static void MenuScene()
    {
        GameObject g = Obj("Menu");
        Menu menu = g.AddComponent<Menu>();
        Sound(g, "music");
        menu.musicOnText = Tex("music on");
        menu.musicOffText = Tex("music off");
        menu.texSoundOn = Tex("sound on");
        menu.texSoundOff = Tex("sound off");
        menu.texQuit = Tex("quit dialog");
        menu.gameTitle = Tex("title");
        menu.BackgroundTexture = Tex("background");
        menu.soundPop = Tex("sound panel");
        menu.buttonClick = Clip("click");
        // With empty text the stub GUI.Button labels a button by its style's name, so these names
        // are what Show lists for buttons drawn with these styles.
        menu.mySkin = new GUISkin { customStyles = new[] { "button", "play", "more games" }.Select(n => new GUIStyle { name = n }).ToArray() };
    }

    static void GunDemoScene()
    {
        Obj("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
        GameObject slot = Obj("MainCamSlot", null, -0.85f, 0.15f, -0.85f);
        slot.tag = "MainCamSlot";
        // The slot sits at (-0.85, 0.15, -0.85) and looks along (0.85, -0.15, 0.85), which is
        // exactly the offset back to the origin, so whatever is placed there faces the origin.
        slot.transform.rotation = Quaternion.LookRotation(new Vector3(0.85f, -0.15f, 0.85f));

        Material[] grounds = { new Material { name = "asphalt" }, new Material { name = "grass" }, new Material { name = "mud" } };
        GameObject ground = Obj("Ground", null, 0, -1, 0);
        // A 60 x 0.8 x 60 box centred at y = -1 spans y -1.4 to -0.6, on the layer of the first
        // gun mask.
        Box(ground, new Vector3(), new Vector3(60, 0.8f, 60), BulletLayer);
        ground.AddComponent<Renderer>().material = grounds[0];

        GameObject gangsters = Obj("Gangsters"), officers = Obj("Officers");
        Target<GangsterBoss>(gangsters.transform, "Gangster Boss");
        Target<GestapoOfficer>(officers.transform, "Gestapo Officer");
        // Host.Objects skips inactive roots, so the officer target gets no script calls and no
        // raycast hits until its group is switched on.
        officers.active = false;

        GameObject gui = Obj("GUI");
        DemoControls controls = gui.AddComponent<DemoControls>();
        controls.GunModels = new[]
        {
            Gun("Anti Bandit Gun", "M1921, drum of 50", true, 50),
            Gun("Chicago Typewriter", "M1928, drum of 100", true, 100),
            Gun("Trench Broom", "M1A1, stick of 30", false, 30),
        };
        controls.SceneGrounds = grounds;
        controls.SceneSkyColors = new[] { new Color(0.5f, 0.7f, 1f), new Color(0.2f, 0.2f, 0.3f), new Color(0.6f, 0.6f, 0.6f) };
        controls.Gangsters = gangsters;
        controls.Officers = officers;
        controls.groundObject = ground;
        controls.nameGuitext = Text(gui, "GunName");
        controls.titleGuitext = Text(gui, "GunTitle");
        controls.rpmGuitext = Text(gui, "Rounds");
        controls.accuracyText = Text(gui, "Accuracy");
        controls.reactionSpeedText = Text(gui, "ReactionTime");
        controls.accuracyText.gameObject.active = controls.reactionSpeedText.gameObject.active = false;
        controls.reactionStrings = Enumerable.Range(0, 10).Select(s => s + " s").ToArray();

        EnemySpawner spawner = Obj("EnemySpawner").AddComponent<EnemySpawner>();
        GameObject[] enemies = Enumerable.Range(1, 4).Select(i =>
        {
            // Only the origin points stay in the scene, at x = 2, 4, 6 and 8 and z = -8; the
            // matching enemies become prefabs.
            Obj("Enemy_Origin_pt" + i, null, 2 * i, 0, -8);
            return Host.Prefab(Look(Obj("Enemy" + i), "enemy").gameObject);
        }).ToArray();
        (spawner.enemy1, spawner.enemy2, spawner.enemy3, spawner.enemy4) = (enemies[0], enemies[1], enemies[2], enemies[3]);
    }

    // A target in the line of fire of the gun at the origin turned to 135 degrees; aiming higher
    // or lower picks the head, heart or body.
    static void Target<T>(Transform group, string name) where T : Component
    {
        GameObject target = Obj(name, group, -4.56f, 0.5f, 5.26f);
        target.tag = "ShootingTarget";
        target.AddComponent<T>();
        Box(target, new Vector3(), new Vector3(1, 2.4f, 1), BulletLayer);
        Look(target, name).material.mainTexture = Tex(name, 256);
        target.AddComponent<HingeJoint>();
        // In target-local height the head spans 0.6 to 1.0, the heart 0 to 0.6 and the body -1.2
        // to 0, all inside the main box's -1.2 to 1.2, so the height of a point picks one zone;
        // 1.0 to 1.2 has none.
        Box(Obj("Head", target.transform, 0, 0.8f, 0), new Vector3(), new Vector3(1, 0.4f, 1), DamageLayer);
        Box(Obj("Heart", target.transform, 0, 0.3f, 0), new Vector3(), new Vector3(1, 0.6f, 1), DamageLayer);
        Box(Obj("Body", target.transform, 0, -0.6f, 0), new Vector3(), new Vector3(1, 1.2f, 1), DamageLayer);
    }

    // A gun prefab: the barrel along local -Z, every part at local zero and mounted, with its box
    // where it sits on the gun.
    static GameObject Gun(string name, string title, bool drum, int rounds)
    {
        GameObject root = Obj(name);
        TommyGun_action gun = root.AddComponent<TommyGun_action>();
        TommyGun_controls controls = root.AddComponent<TommyGun_controls>();
        Sound(root, "shot");
        gun.GunName = name;
        gun.GunTitle = title;
        gun.DrumMagazine = drum;
        gun.MagazineRounds = rounds;
        controls.ExploreText = "ARROW KEYS turn the gun. CLICK a part to take it off or put it back, the bolt to cock it, the trigger to pull it.";
        controls.ActionText = "MOUSE aims, SPACE fires, S looks through the sight. CLICK the magazine, sight or bolt to work them.";

        Transform t = root.transform;
        gun.Actuator = Part(t, "Actuator", 0, 0.05f, 0, 0.04f, true);
        gun.Magazine = Part(t, "Magazine", 0, -0.1f, -0.1f, drum ? 0.12f : 0.06f, true);
        // Three bullets under the magazine at local y -0.07, -0.09 and -0.11 (i = 1 gives -0.05 -
        // 0.02), all at z -0.1, become the Magazine's slots.
        gun.Magazine.gameObject.AddComponent<Magazine>().bulletSlots = Enumerable.Range(1, 3)
            .Select(i => Look(Obj("Bullet" + i, gun.Magazine, 0, -0.05f - 0.02f * i, -0.1f), "brass").gameObject).ToArray();
        gun.FixedStock = Part(t, "FixedStock", 0, 0, 0.35f, 0.1f, true);
        gun.HandGrip = Part(t, "HandGrip", 0, -0.08f, -0.3f, 0.05f, false);
        gun.RearSight = Part(t, "RearSight", 0, 0.08f, 0.12f, 0.03f, false);
        gun.PistolTrigger = Part(t, "PistolTrigger", 0, -0.05f, 0.08f, 0.03f, true);
        gun.RearSight.localEulerAngles = gun.PistolTrigger.localEulerAngles = new Vector3(359, 0, 0);
        gun.bulletPoint = Obj("bulletPoint", t, 0, 0.05f, 0.02f).transform;
        gun.bulletExit = Obj("bulletExit", t, 0, 0.03f, -0.45f).transform;
        controls.SightCamSlot = Obj("SightCamSlot", t, 0, 0.1f, 0.25f).transform;
        // The stub camera looks along its +Z; turned 180 degrees about Y, the slot looks along the
        // gun's -Z, the barrel direction.
        controls.SightCamSlot.localRotation = Quaternion.Euler(0, 180, 0);
        gun.altFireSoundObject = Sound(Obj("AltFireSound", t), "shot").transform;
        gun.ricochetObject = Sound(Obj("Ricochet", t)).transform;
        gun.mainTransform = Look(Obj("Model", t), "gun metal").transform;
        gun.gunSmoke = Obj("GunSmoke", t, 0, 0.05f, 0.02f).AddComponent<ParticleSystem>();
        gun.barrelSmoke = Obj("BarrelSmoke", t, 0, 0.03f, -0.45f).AddComponent<ParticleSystem>();
        gun.barrelSpark = Obj("BarrelSpark", t, 0, 0.03f, -0.45f).AddComponent<ParticleSystem>();

        GameObject shell = Obj("Shell");
        Look(shell, "brass");
        Sound(shell);
        gun.Shell = shell.AddComponent<Rigidbody>();
        Host.Prefab(shell);
        gun.hitBlood = Host.Prefab(Obj("Blood"));
        gun.hitBlood.AddComponent<ParticleSystem>();
        gun.hitDust = Host.Prefab(Look(Obj("Dust"), "dust").gameObject);
        gun.hitDust.AddComponent<ParticleSystem>();
        gun.bulletHoleGround = Host.Prefab(Look(Obj("BulletHole"), "bullet hole").gameObject);
        gun.bulletHoleTex = Tex("bullet hole", 32, true);
        gun.mountingAudio = Clips("mount", "unmount");
        gun.actuatorAudio = Clips("bolt back", "bolt forward");
        gun.triggerAndKnobsAudio = Clips("dry click");
        gun.bulletAndShellAudio = Clips("shell");
        gun.ricochetsAudio = Clips("ricochet 1", "ricochet 2", "ricochet 3");
        gun.bullet_layerMask = 1 << BulletLayer;
        gun.damage_layerMask = 1 << DamageLayer;
        return Host.Prefab(root);
    }

    static Transform Part(Transform gun, string name, float x, float y, float z, float size, bool sound)
    {
        GameObject part = Obj(name, gun);
        Look(part, name);
        // The part object stays at the gun's origin and only its box centre carries the offset;
        // for example, the magazine's box centres 0.1 below and 0.1 toward the barrel, with a side
        // of 0.12 for a drum.
        Box(part, new Vector3(x, y, z), new Vector3(size, size, size));
        if (sound) Sound(part);
        return part.transform;
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        if (parent) g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static GUIText Text(GameObject parent, string name) => Obj(name, parent.transform).AddComponent<GUIText>();

    static Renderer Look(GameObject g, string material)
    {
        Renderer r = g.AddComponent<Renderer>();
        r.material = new Material { name = material };
        return r;
    }

    static void Box(GameObject g, Vector3 center, Vector3 size, int layer = 0)
    {
        // Layer defaults to 0, so the gun parts' boxes lie outside both gun masks.
        g.layer = layer;
        Collider c = g.AddComponent<Collider>();
        c.center = center;
        c.size = size;
    }

    static AudioSource Sound(GameObject g, string clip = null)
    {
        AudioSource a = g.AddComponent<AudioSource>();
        if (clip != null) a.clip = Clip(clip);
        return a;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static AudioClip[] Clips(params string[] names) => names.Select(Clip).ToArray();

    // A readable texture, white, or for a bullet hole darker towards the middle.
    static Texture2D Tex(string name, int size = 1, bool hole = false)
    {
        var t = new Texture2D(size, size) { name = name };
        var pixels = new Color[size * size];
        for (int i = 0; i < pixels.Length; i++)
        {
            // i % size is the column, i / size the row, and d is their distance from the centre
            // over half the size, capped at 1: at size 32 the centre pixel (16, 16) gets 0, black,
            // while the corner (0, 0) gets 22.6 / 16 = 1.41, capped to 1, white.
            float d = hole ? Math.Min(1f, (float)Math.Sqrt(Math.Pow(i % size - size / 2, 2) + Math.Pow(i / size - size / 2, 2)) / (size / 2)) : 1f;
            pixels[i] = new Color(d, d, d);
        }
        t.SetPixels(0, 0, size, size, pixels, 0);
        return t;
    }
}
