using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine's scene and frame state is shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes through the host's side of the stand-in and reads what the scripts left.</summary>
public abstract class Play : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Scenes.Register();
        Console.SetOut(output);
    }

    public void Dispose() => Console.SetOut(console);

    protected string Printed => output.ToString();

    protected static void Load(int scene)
    {
        Host.Load(scene);
        Host.Frame();
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static TommyGun_action Gun => Find("Actuator").transform.parent.GetComponent<TommyGun_action>();

    protected static string Text(string name) => Find(name).GetComponent<GUIText>().text;

    /// <summary>Clicks the middle of the GUI control whose label starts with the given text, then runs a frame to draw the result.</summary>
    protected static void Press(string label)
    {
        Match m = Regex.Match(Host.Show(), $"(?:Button|Toggle) \"{Regex.Escape(label)}[^\"]*\" \\((\\d+), (\\d+), (\\d+), (\\d+)\\)");
        Assert.True(m.Success, label + " is not drawn");
        Host.Click(N(m, 1) + N(m, 3) / 2, N(m, 2) + N(m, 4) / 2);
        Host.Frame();
    }

    /// <summary>Clicks the GUI point that the host's list gives for an object's collider.</summary>
    protected static void ClickOn(string name)
    {
        Match m = Regex.Match(Host.Show(), $"object {Regex.Escape(name)} .* point \\((-?\\d+), (-?\\d+)\\)");
        Assert.True(m.Success, name + " has no point on screen");
        Host.Click(N(m, 1), N(m, 2));
    }

    static float N(Match m, int group) => float.Parse(m.Groups[group].Value);
}
