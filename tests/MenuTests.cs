/*
 * Plays the splash (scene 0) and the menu (scene 1). The splash switches to level 1 after three
 * seconds, and the menu's music and sound toggles store their state in PlayerPrefs and its file.
 * Escape opens a quit dialog, and the play and more games buttons print what they open. Click
 * feedback is counted from the sound lines in Printed.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Switching a setting from on to off plays no click, while switching from off to on plays one.
    /// </summary>
    int Clicks => Regex.Matches(Printed, "sound: click").Count;

    [Fact]
    public void SplashLoadsTheMenuAfterThreeSeconds()
    {
        Load(0);
        Host.Run(2.8f);
        Assert.Contains("Texture \"splash\"", Host.Show());
        Assert.DoesNotContain("level: 1", Printed);
        Host.Run(0.2f);
        Assert.Contains("level: 1", Printed);
        Host.Frame();
        Assert.Contains("Button \"play\"", Host.Show());
    }

    [Fact]
    public void SettingsSwitchOffAndOnClickingOnlyWhenSwitchingOn()
    {
        PlayerPrefs.SetString("MusicOn", "True");
        PlayerPrefs.SetString("SoundOn", "True");
        Load(1);
        Press("music on");
        Assert.Equal("False", PlayerPrefs.GetString("MusicOn"));
        Assert.Matches("object Menu .* sound off", Host.Show());
        Press("sound on");
        Assert.Equal("False", PlayerPrefs.GetString("SoundOn"));
        Assert.Equal(0, Clicks);
        Assert.Contains("MusicOn\tFalse", File.ReadAllText("PlayerPrefs.txt"));

        Press("music off");
        Assert.Equal(1, Clicks);
        Assert.DoesNotMatch("object Menu .* sound off", Host.Show());
        Press("sound off");
        Assert.Equal(2, Clicks);
        Assert.Equal("True", PlayerPrefs.GetString("SoundOn"));
        Assert.Contains("SoundOn\tTrue", File.ReadAllText("PlayerPrefs.txt"));
    }

    [Fact]
    public void EscapeOpensTheQuitDialogWhereCancelClosesItAndYesQuits()
    {
        Load(1);
        Host.Key(KeyCode.Escape, true);
        Host.Frame();
        Assert.Contains("Texture \"quit dialog\"", Host.Show());
        Assert.DoesNotContain("\"play\"", Host.Show());
        // Screen points of the dialog's buttons: 632, 355 hits cancel and 328, 355 hits yes, after
        // which Host.Quit is true.
        Host.Click(632, 355);
        Host.Frame();
        Assert.DoesNotContain("quit dialog", Host.Show());
        Assert.False(Host.Quit);

        Host.Key(KeyCode.Escape, true);
        Host.Frame();
        Host.Click(328, 355);
        Assert.True(Host.Quit);
        // Both flags are static, so they are reset here or they would carry into later tests.
        Host.Quit = Menu.isQuit = false;
    }

    [Fact]
    public void PlayLoadsTheGunDemoAndMoreGamesOpensTheStore()
    {
        PlayerPrefs.SetString("SoundOn", "True");
        Load(1);
        // A click at this point removes the button labelled "button" from the shown GUI.
        Host.Click(720, 144);
        Host.Frame();
        Assert.DoesNotContain("Button \"button\"", Host.Show());
        Press("more games");
        Assert.Contains("open url: https://play.google.com/store/search?q=pelnoto", Printed);
        Assert.Equal(1, Clicks);

        Press("play");
        Assert.Contains("activity indicator: Large", Printed);
        Assert.Contains("level: 2", Printed);
        Host.Frame();
        Assert.Contains("Button \"Trench Broom\"", Host.Show());
    }
}
