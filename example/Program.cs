// The start: plays the scenes from typed input, one command a line, in the engine's place.
//   wait SECONDS | click X Y | down X Y | up X Y | move X Y | press KEY | release KEY
//   axis NAME VALUE | show          (X Y are GUI points, origin top-left; # starts a comment)
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Host.Load(args.Length > 0 ? int.Parse(args[0]) : 0);
        for (string line; !Host.Quit && (line = Console.ReadLine()) != null;)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
            switch (w[0])
            {
                case "wait": Host.Run(F(1)); break;
                case "click": Host.Click(F(1), F(2)); break;
                case "down": Host.Mouse(F(1), F(2), true); break;
                case "up": Host.Mouse(F(1), F(2), false); break;
                case "move": Host.Mouse(F(1), F(2)); break;
                case "press": Host.Key(Enum.Parse<KeyCode>(w[1]), true); break;
                case "release": Host.Key(Enum.Parse<KeyCode>(w[1]), false); break;
                case "axis": Host.Axis(w[1], F(2)); break;
                case "show": Console.Write(Host.Show()); break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
    }
}
