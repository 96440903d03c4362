// Starts the example: loads the scene, then plays it from commands read on standard input, one a line.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// The scene is loaded and stepped once before the first command is read, so every command
    /// starts from a scene that has already run a step.
    /// </summary>
    public static void Main()
    {
        Scene.Load();
        Engine.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with # are skipped without an echo.
            // quit ends the loop before it would be echoed.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            if (words[0] == "quit") break;
            Console.WriteLine("> " + line.Trim());
            Action command;
            // Only these parse errors become the usage line. The command itself runs outside the
            // try, so anything it throws is not caught here.
            try { command = Read(words); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("usage: wait S | key K | hold K S | point X Y | click X Y | dclick X Y | drag X1 Y1 X2 Y2 | rdrag X1 Y1 X2 Y2 | scroll V | press NAME | slide NAME V | show [NAME] | quit");
                continue;
            }
            command(); // the game's own errors show as they are
        }
    }

    /// <summary>
    /// The invariant culture keeps "1.5" a decimal number whatever the machine's locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    /// <summary>
    /// Key names ignore case, so "space" gives KeyCode.Space.
    /// </summary>
    static KeyCode K(string s) => Enum.Parse<KeyCode>(s, true);

    /// <summary>Reads the command's words into the call it makes; a mistyped word throws here, before anything runs.</summary>
    static Action Read(string[] w)
    {
        // Every value is parsed before the lambda is built. A bad number or a missing word
        // therefore throws here, and the echoed command runs no step. An unknown first word
        // reaches the default case.
        switch (w[0])
        {
            case "wait": { float s = F(w[1]); return () => Host.Wait(s); }
            case "key": { var k = K(w[1]); return () => Host.Key(k); }
            case "hold": { var k = K(w[1]); float s = F(w[2]); return () => Host.Hold(k, s); }
            case "point": { float x = F(w[1]), y = F(w[2]); return () => Host.Point(x, y); }
            case "click": { float x = F(w[1]), y = F(w[2]); return () => Host.Click(x, y); }
            case "dclick": { float x = F(w[1]), y = F(w[2]); return () => Host.DoubleClick(x, y); }
            // The two commands share parsing: drag uses mouse button 0 and rdrag uses button 1.
            case "drag": case "rdrag": { float x1 = F(w[1]), y1 = F(w[2]), x2 = F(w[3]), y2 = F(w[4]); int b = w[0] == "drag" ? 0 : 1; return () => Host.Drag(x1, y1, x2, y2, b); }
            case "scroll": { float v = F(w[1]); return () => Host.Scroll(v); }
            // press and show join all remaining words with single spaces, so their names may
            // contain spaces. slide takes only w[1] as the name and w[2] as the value.
            case "press": { string name = string.Join(' ', w, 1, w.Length - 1); return () => Host.Press(name); }
            case "slide": { float v = F(w[2]); return () => Host.Slide(w[1], v); }
            case "show": { string name = w.Length > 1 ? string.Join(' ', w, 1, w.Length - 1) : null; return () => Console.Write(Host.Show(name)); }
            default: throw new ArgumentException(w[0]);
        }
    }
}
