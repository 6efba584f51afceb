/*
 * Drive the gun demo level (scene 2) through Host and the Play helpers, by loading it, pressing
 * GUI buttons, clicking gun parts, holding keys, moving axes and the mouse, and running simulated
 * seconds. They then check transforms, static counters, GUI texts, printed sound lines and the
 * Host.Show output. Part animations get 1.2 s of Host.Run and a bolt stroke gets 1 s before their
 * results are read. Positions are compared to two decimals, and angles are read back in the 0 to
 * 360 range, so a small negative turn shows as a value just under 360.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GunDemoTests : Play
{
    /// <summary>
    /// The slot the main camera is parented to; tests compare it with named slot transforms to tell
    /// which view is active.
    /// </summary>
    static Transform CameraSlot => Camera.main.transform.parent;
    static Transform MainSlot => Find("MainCamSlot").transform;

    /// <summary>
    /// Each call moves the bolt one stroke: from forward, the first call leaves it back at z 0.055
    /// and the next returns it forward to -0.025, each with its own sound line.
    /// </summary>
    static void Cock()
    {
        ClickOn("Actuator");
        Host.Run(1);
    }

    [Fact]
    public void EachGunButtonPutsThatGunInItsScene()
    {
        Load(2);
        DemoControls controls = Find("GUI").GetComponent<DemoControls>();
        string[] guns = { "Anti Bandit Gun", "Chicago Typewriter", "Trench Broom" };
        for (int i = 0; i < 3; i++)
        {
            // Detaching the camera and setting allShots to 4 before each press lets the asserts
            // below show that a gun button puts the camera back in MainCamSlot and zeroes the shot
            // count.
            Camera.main.transform.parent = null;
            DemoControls.allShots = 4;
            Press(guns[i]);
            Assert.Equal(guns[i], Text("GunName"));
            Assert.Equal(Gun.GunTitle, Text("GunTitle"));
            Assert.Equal(Gun.MagazineRounds.ToString(), Text("Rounds"));
            // Exactly one Actuator in the shown scene means the previous gun model did not stay
            // alongside the new one.
            Assert.Single(Regex.Matches(Host.Show(), "object Actuator "));
            Assert.Equal(MainSlot, CameraSlot);
            Assert.Equal(0, DemoControls.allShots);
            Assert.Equal("Accuracy: N/A", controls.accuracyText.text);
            Assert.Same(controls.SceneGrounds[i], Find("Ground").renderer.material);
            Assert.Equal(controls.SceneSkyColors[i], Camera.main.backgroundColor);
            // The bool cast reads a missing object as false: the first two guns get the Gangster
            // Boss scene, the third gets the Gestapo Officer one.
            Assert.Equal(i < 2, (bool)Find("Gangster Boss"));
            Assert.Equal(i == 2, (bool)Find("Gestapo Officer"));
        }
        // Magazine sizes of the three models, in button order.
        Assert.Equal(new[] { 50, 100, 30 }, controls.GunModels.Select(g => g.GetComponent<TommyGun_action>().MagazineRounds));
    }

    [Fact]
    public void ActionModeHidesLooseParts_MaintenanceShowsThemAgain()
    {
        Load(2);
        ClickOn("FixedStock");
        Host.Run(1.2f);
        // The magazine is half out at 0.05 before the switch; action mode is expected to drive it
        // to the fully out 0.15, not back in.
        Gun.Magazine.localPosition = new Vector3(0.05f, 0, 0);
        Press(">>> ACTION MODE");
        Host.Run(1.2f);
        Assert.False(Find("FixedStock"));
        Assert.True(Find("HandGrip"));
        Assert.Equal(0.15f, Gun.Magazine.localPosition.x, 2);
        Assert.Equal("Accuracy: N/A", Text("Accuracy"));
        Assert.StartsWith("ReactionTime:", Text("ReactionTime"));

        // S switches to the sight camera in action mode, so the last assert shows that maintenance
        // brings the camera back to the main slot.
        Host.Key(KeyCode.S, true);
        Press("MAINTENANCE <<<");
        Assert.True(Find("FixedStock"));
        Assert.False(Find("Accuracy"));
        Assert.False(Find("ReactionTime"));
        Assert.Equal(MainSlot, CameraSlot);
    }

    [Fact]
    public void SightButtonAndSKeySwitchTheCameraInActionModeOnly()
    {
        Load(2);
        // In maintenance the S key leaves the camera in the main slot.
        Host.Key(KeyCode.S, true);
        Assert.Equal(MainSlot, CameraSlot);
        Press(">>> ACTION MODE");
        Press("SIGHT MODE");
        Assert.Equal(Find("SightCamSlot").transform, CameraSlot);
        Press("SIGHT MODE");
        Assert.Equal(MainSlot, CameraSlot);
        Host.Key(KeyCode.S, true);
        Assert.Equal(Find("SightCamSlot").transform, CameraSlot);
        Host.Key(KeyCode.S, true);
        Assert.Equal(MainSlot, CameraSlot);
    }

    [Fact]
    public void KeysTurnTheGunInMaintenance_MouseAimsInAction_RecoilToggleInMaintenanceOnly()
    {
        Load(2);
        // One axis step to 1 and back to 0 turns the gun to a yaw of 140 and a local pitch of 357,
        // which is -3 read back in the 0 to 360 range.
        Host.Axis("Horizontal", 1);
        Host.Axis("Horizontal", 0);
        Assert.Equal(140f, Gun.transform.eulerAngles.y, 2);
        Host.Axis("Vertical", 1);
        Host.Axis("Vertical", 0);
        Assert.Equal(357f, Gun.transform.localEulerAngles.x, 2);
        // In maintenance the mouse does not turn the gun, so the yaw stays at 140.
        Host.Mouse(900, 100);
        Assert.Equal(140f, Gun.transform.eulerAngles.y, 2);

        // The button label starts with a space; pressing it turns recoil off, and the button is
        // gone from the shown GUI once action mode is on.
        Press(" USE RECOIL");
        Assert.False(Gun.Recoil);
        Press(">>> ACTION MODE");
        Host.Run(0.5f);
        // In action mode the mouse aims: at (480, 150) the gun reads a yaw of 180 and a pitch of
        // 347.5.
        Host.Mouse(480, 150);
        Assert.Equal(180f, Gun.transform.eulerAngles.y, 2);
        Assert.Equal(347.5f, Gun.transform.localEulerAngles.x, 2);
        Assert.DoesNotContain("USE RECOIL", Host.Show());
    }

    [Fact]
    public void ClicksTakeOffAndPutBackTheParts()
    {
        Load(2);
        TommyGun_action gun = Gun;
        ClickOn("Magazine");
        Host.Run(1.2f);
        Assert.Equal(0.15f, gun.Magazine.localPosition.x, 2);
        // With three rounds left and the top bullet hidden, putting the magazine back refills
        // rpmCount to 50 and shows Bullet1 again.
        gun.rpmCount = 3;
        Find("Bullet1").SetActiveRecursively(false);
        ClickOn("Magazine");
        Host.Run(1.2f);
        Assert.Equal(0f, gun.Magazine.localPosition.x, 2);
        Assert.Equal(50, gun.rpmCount);
        Assert.True(Find("Bullet1"));

        // Taken-off positions are stock z 0.135, grip y -0.04 and z -0.06, and rear sight pitch
        // 270; the three clicks below start together and all finish within one 1.2 s run.
        ClickOn("FixedStock");
        Host.Run(1.2f);
        Assert.Equal(0.135f, gun.FixedStock.localPosition.z, 2);
        ClickOn("HandGrip");
        Host.Run(1.2f);
        Assert.Equal(-0.04f, gun.HandGrip.localPosition.y, 2);
        Assert.Equal(-0.06f, gun.HandGrip.localPosition.z, 2);
        ClickOn("RearSight");
        Host.Run(1.2f);
        Assert.Equal(270f, gun.RearSight.localEulerAngles.x, 0);
        ClickOn("FixedStock");
        ClickOn("HandGrip");
        ClickOn("RearSight");
        Host.Run(1.2f);
        Assert.Equal(0f, gun.FixedStock.localPosition.z, 2);
        Assert.Equal(0f, gun.HandGrip.localPosition.y, 2);
        Assert.Equal(0f, gun.HandGrip.localPosition.z, 2);
        Assert.Equal(359f, gun.RearSight.localEulerAngles.x, 0);

        Cock();
        Assert.Equal(0.055f, gun.Actuator.localPosition.z, 2);
        Cock();
        Assert.Equal(-0.025f, gun.Actuator.localPosition.z, 2);
        Assert.Contains("sound: bolt back (Actuator)", Printed);
        Assert.Contains("sound: bolt forward (Actuator)", Printed);
    }

    [Fact]
    public void TriggerWithTheBoltForwardAndNoMagazineClicksOnceUntilTheBoltIsWorked()
    {
        Load(2);
        ClickOn("Magazine");
        Host.Run(1.2f);
        // With the magazine out and the bolt forward, two trigger pulls give one dry click; a full
        // bolt stroke back and forward allows one more.
        ClickOn("PistolTrigger");
        ClickOn("PistolTrigger");
        Assert.Single(Regex.Matches(Printed, "sound: dry click \\(PistolTrigger\\)"));
        Cock();
        Cock();
        ClickOn("PistolTrigger");
        Assert.Equal(2, Regex.Matches(Printed, "sound: dry click").Count);
    }

    [Fact]
    public void HoldingSpaceFiresRoundsThatHitTheTargetUntilTheMagazineIsEmpty()
    {
        Host.Load(2);
        // The texture before any hit, kept to show that hits paint a new texture and leave this
        // one unmarked.
        Texture2D clean = (Texture2D)Find("Gangster Boss").renderer.material.mainTexture;
        Host.Frame();
        Cock();
        Press(">>> ACTION MODE");
        Host.Mouse(120, 300);
        Host.Run(0.5f);
        // The hits land 2 cm in from the target's left edge, where the bullethole patch is moved in.
        Find("Gangster Boss").transform.position += new Vector3(0.48f, 0, 0);
        // Five rounds are held down for a second: all five fire, the count and label reach 0,
        // there is one shell sound per shot and 5 damage, and the empty magazine hides Bullet1 and
        // ends at the out position 0.15.
        Gun.rpmCount = 5;
        Host.Key(KeyCode.Space, true);
        Host.Run(1);
        Host.Key(KeyCode.Space, false);
        Host.Run(1.2f);

        Assert.Equal(0, Gun.rpmCount);
        Assert.Equal("0", Text("Rounds"));
        Assert.Equal(5, DemoControls.allShots);
        Assert.Equal(5, Regex.Matches(Printed, "sound: shell").Count);
        GameObject target = Find("Gangster Boss");
        var painted = (Texture2D)target.renderer.material.mainTexture;
        Assert.NotSame(clean, painted);
        // Hit marks are dark pixels in the painted copy's 16 leftmost columns, while the clean
        // texture has no pixel with red below 1.
        Assert.Contains(painted.GetPixels(0, 0, 16, 256, 0), c => c.r < 0.5f);
        Assert.DoesNotContain(clean.GetPixels(0, 0, 256, 256, 0), c => c.r < 1);
        Assert.Equal(5, target.GetComponent<GangsterBoss>().currentDamage);
        Assert.False(Find("Bullet1"));
        Assert.Equal(0.15f, Gun.Magazine.localPosition.x, 2);
    }

    [Fact]
    public void TargetsTakeDamageByPartAndDistance_FallAndComeBack_ReportTheSecondKill()
    {
        Load(2);
        GangsterBoss boss = Find("Gangster Boss").GetComponent<GangsterBoss>();
        HingeJoint hinge = boss.GetComponent<HingeJoint>();
        // Sets the hit distance before applying the part, and returns only what that one hit added
        // to currentDamage.
        int Damage(string part, float distance)
        {
            int before = boss.currentDamage;
            boss.HitDistance(distance);
            boss.ApplyDamage(part);
            return boss.currentDamage - before;
        }
        // A body hit at 12 adds 0 and at 3 adds 2, and a heart hit at 8 adds 3; a head hit at 8 in
        // action mode adds 13, making 18 in all, and the hinge target drops to -60.
        Assert.Equal(0, Damage("Body", 12));
        Assert.Equal(2, Damage("Body", 3));
        Assert.Equal(3, Damage("Heart", 8));
        Press(">>> ACTION MODE");
        Assert.Equal(13, Damage("Head", 8));
        Assert.Equal(-60, hinge.spring.targetPosition);
        Texture shot = boss.renderer.material.mainTexture;
        // After 5.1 s the target is back, with damage 0, hinge target 0 and a texture other than
        // the shot one.
        Host.Run(5.1f);
        Assert.Equal(0, boss.currentDamage);
        Assert.Equal(0, hinge.spring.targetPosition);
        Assert.NotSame(shot, boss.renderer.material.mainTexture);

        // A kill 1.5 s after the target came back is listed as 1 s; after leaving and re-entering
        // action mode, the next kill adds no line.
        Host.Run(1.5f);
        Damage("Head", 8);
        Host.Frame();
        Assert.Equal("ReactionTime: \n>>> 1 s\n", Text("ReactionTime"));

        Press("MAINTENANCE <<<");
        Press(">>> ACTION MODE");
        Host.Run(5.1f);
        Damage("Head", 8);
        Host.Frame();
        Assert.Equal("ReactionTime: \n", Text("ReactionTime"));

        // Once the officers group is activated, a head hit at 8 gives the officer 4 damage; after
        // two more hits and 5.1 s, the texture in use has been destroyed, which the bool cast
        // reads as false.
        Find("GUI").GetComponent<DemoControls>().Officers.SetActiveRecursively(true);
        Host.Frame();
        GestapoOfficer officer = Find("Gestapo Officer").GetComponent<GestapoOfficer>();
        officer.HitDistance(8);
        officer.ApplyDamage("Head");
        Assert.Equal(4, officer.currentDamage);
        Texture used = officer.renderer.material.mainTexture;
        officer.ApplyDamage("Head");
        officer.ApplyDamage("Head");
        Host.Run(5.1f);
        Assert.False(used);
    }

    [Fact]
    public void AccuracyIsHitsOverShotsCappedAndReactionLinesGoNewestFirst()
    {
        Load(2);
        Press(">>> ACTION MODE");
        DemoControls.allShots = 4;
        DemoControls.allHits = 3;
        Host.Frame();
        // Accuracy is allHits over allShots as a percentage with one decimal, so 3 of 4 gives
        // 75.0; a hit count above the shot count is cut back to it, 6 becoming 4.
        Assert.Equal("Accuracy: 75.0 %", Text("Accuracy"));
        DemoControls.allHits = 6;
        Host.Frame();
        Assert.Equal(4, DemoControls.allHits);

        // The leading "/" limits the search to active root objects.
        GameObject gui = Find("/GUI");
        // Lines are listed newest first, with ">>>" on the newest. The 2 s line is still there
        // after 3 s and gone by 5.1 s, and the 7 s line is gone 5.1 s after it came, so a line
        // lasts between 3 and 5.1 s.
        gui.BroadcastMessage("DisplayReactionSpeed", 2, SendMessageOptions.DontRequireReceiver);
        Host.Run(3);
        gui.BroadcastMessage("DisplayReactionSpeed", 7, SendMessageOptions.DontRequireReceiver);
        Host.Frame();
        Assert.Equal("ReactionTime: \n>>> 7 s\n2 s\n", Text("ReactionTime"));
        Host.Run(2.1f);
        Assert.Equal("ReactionTime: \n>>> 7 s\n", Text("ReactionTime"));
        Host.Run(3);
        Assert.Equal("ReactionTime: \n", Text("ReactionTime"));
    }
}
