// Starts the example: loads the scene, then plays it from commands read on standard input, one a line.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scene.Load();
        Engine.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            if (words[0] == "quit") break;
            Console.WriteLine("> " + line.Trim());
            try { Run(words); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("usage: wait S | key K | hold K S | point X Y | click X Y | dclick X Y | drag X1 Y1 X2 Y2 | rdrag X1 Y1 X2 Y2 | scroll V | press NAME | slide NAME V | show [NAME] | quit");
            }
        }
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    static KeyCode K(string s) => Enum.Parse<KeyCode>(s, true);

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "wait": Host.Wait(F(w[1])); break;
            case "key": Host.Key(K(w[1])); break;
            case "hold": Host.Hold(K(w[1]), F(w[2])); break;
            case "point": Host.Point(F(w[1]), F(w[2])); break;
            case "click": Host.Click(F(w[1]), F(w[2])); break;
            case "dclick": Host.DoubleClick(F(w[1]), F(w[2])); break;
            case "drag": Host.Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
            case "rdrag": Host.Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]), 1); break;
            case "scroll": Host.Scroll(F(w[1])); break;
            case "press": Host.Press(string.Join(' ', w, 1, w.Length - 1)); break;
            case "slide": Host.Slide(w[1], F(w[2])); break;
            case "show": Console.Write(Host.Show(w.Length > 1 ? string.Join(' ', w, 1, w.Length - 1) : null)); break;
            default: throw new ArgumentException(w[0]);
        }
    }
}
