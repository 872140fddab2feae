// The host: what the Unity player would do. It builds the start objects of the scene named on
// the command line, runs frames, feeds the input lines of standard input to the engine stand-in
// and prints what happens. It holds no game logic.
//   tap X Y    press and release the left mouse button at X,Y (pixels from the top left)
//   swipe X Y X2 Y2  press at X,Y, move to X2,Y2, release
//   key NAME   press and release a key (Escape, Menu, Space...)
//   wait S     run S seconds of frames
//   alert TEXT answer the game's native alert with its button TEXT (the alert plugin sends
//              AlertButtonClicked to the game's csGameManager object, as Unity's plugins do)
//   end H A [C T]  the level's gameplay ends the level: H and A (0 or 1) say whether the hidden
//              item was found and the achievement got, C of T crystals were collected in a bonus
//              level; then csGameManager.LevelCompleted records it and opens the results
//   quit       stop
// At the end of the input the host runs three more seconds, then stops; it stops at once when
// the game quits.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

static class Program
{
    // The start scenes: the objects each one holds when it loads.
    static readonly Dictionary<string, Action> StartScenes = new Dictionary<string, Action>
    {
        { "BlankScene", () => new GameObject("BlankScene").AddComponent<BlankScene>() },
        { "Load", () => { new GameObject("Load").AddComponent<Load>(); new GameObject("StartMenuController").AddComponent<AudioSource>(); } },
        { "Splash", () => { new GameObject("IAP").AddComponent<csIAP>(); new GameObject("Splash").AddComponent<Splash>(); } },
    };

    static int Main(string[] args)
    {
        string start = args.Length > 0 ? args[0] : "Load";
        if (!StartScenes.ContainsKey(start))
        {
            Console.Error.WriteLine("Unknown start scene " + start + "; the start scenes are: " + string.Join(", ", StartScenes.Keys));
            return 2;
        }
        // The build order (Application.LoadLevel(int), loadedLevel): the maze game's scenes, its
        // levels 1-20 at 2-21.
        Engine.SceneNames.AddRange(new[] { "Splash", "IslandMenu" });
        for (int level = 1; level <= 20; level++)
            Engine.SceneNames.Add("Maze" + level);
        Engine.SceneNames.AddRange(new[] { "Loading", "BlankScene" });
        Engine.SceneHook = name =>
        {
            Action build;
            if (StartScenes.TryGetValue(name, out build))
                build();
        };
        Application.LoadLevel(start);
        Engine.Step();
        string line;
        while (!Quit() && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            switch (words[0])
            {
                case "tap":
                    Engine.Tap(Number(words[1]), Number(words[2]));
                    break;
                case "swipe":
                    Engine.Swipe(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
                    break;
                case "key":
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    break;
                case "alert":
                    GameObject game = GameObject.Find("csGameManager");
                    if (game == null)
                        Console.Error.WriteLine("No alert in this game: " + line);
                    else
                        game.SendMessage("AlertButtonClicked", words[1], SendMessageOptions.DontRequireReceiver);
                    break;
                case "end":
                    if (GameObject.Find("csGameManager") == null)
                    {
                        Console.Error.WriteLine("No level to end in this game: " + line);
                        break;
                    }
                    csGameManager.FoundHiddenItem = words[1] == "1";
                    csGameManager.GotAchievement = words[2] == "1";
                    if (words.Length > 4)
                    {
                        csGameManager.BonusTacosCollected = (int)Number(words[3]);
                        csGameManager.BonusTacosTotal = (int)Number(words[4]);
                    }
                    csGameManager.LevelCompleted();
                    break;
                case "wait":
                    Engine.Run(Number(words[1]));
                    break;
                case "quit":
                    return 0;
                default:
                    Console.Error.WriteLine("Unknown input: " + line);
                    break;
            }
        }
        for (float t = 0f; t < 3f && !Quit(); t += Engine.FrameTime)
            Engine.Step();
        return 0;
    }

    static bool Quit()
    {
        return Engine.Output.Contains("[quit]");
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }
}
