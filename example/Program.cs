// The engine's input loop: boots the game, then reads one command a line from standard input and
// hands it to the scripts as the player's input. It stands in for the Unity player.
using System;
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine;

public static class Program
{
    public static bool Android;

    public static void Main(string[] args)
    {
        string save = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ArcadeGame");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--android") Android = true;
            else if (args[i] == "--promo") GameServicesLib.promoDataUrl = args[++i];
            else if (args[i] == "--save") save = args[++i];
        }
        Boot(save);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") Execute(line);
    }

    /// <summary>Starts afresh from the Boot scene and runs until the Game scene is loaded.</summary>
    public static void Boot(string saveFolder)
    {
        EngineLoop.Reset();
        Scenes.Register();
        Application.persistentDataPath = saveFolder;
        if (Android) Application.platform = RuntimePlatform.Android;
        EngineLoop.LoadLevel("Boot");
        for (int i = 0; i < 3600 && Application.loadedLevelName != "Game"; i++) EngineLoop.Frame();
        EngineLoop.Frame();
    }

    public static void Execute(string line)
    {
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        GameObject target = w.Length > 1 ? GameObject.Find(w[1]) : null;
        if (w[0] == "wait") EngineLoop.Run(Seconds(w[1]));
        else if (w[0] == "hold") Hold(w[1], Seconds(w[2]));
        else if (w[0] == "show") Show(w[1]);
        else if (target == null) Console.WriteLine("? " + line);
        else if (w[0] == "click") Click(target);
        else if (w[0] == "send" && w.Length > 3) target.SendMessage(w[2], w[3]);
        else if (w[0] == "send") target.SendMessage(w[2]);
        else Console.WriteLine("? " + line);
    }

    static float Seconds(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // The mouse released over the object, or a tap on it, as seen by the camera its script uses;
    // then the 0.3 s in which a button sends its action.
    static void Click(GameObject target)
    {
        var button = target.GetComponent<BtGUi>();
        var promo = target.GetComponent<BtPromo>();
        string camera = button != null && button.CameraName != string.Empty ? button.CameraName : "UiCamera";
        if ((button != null && button.MainCam) || (promo != null && promo.MainCam)) camera = "Main Camera";
        Vector3 at = GameObject.Find(camera).GetComponent<Camera>().WorldToScreenPoint(target.transform.position);
        if (Android)
        {
            Input.touches = new[] { new Touch(at, TouchPhase.Began) };
            EngineLoop.Frame();
            Input.touches = new[] { new Touch(at, TouchPhase.Ended) };
        }
        Input.ReleaseMouse(at);
        EngineLoop.Frame();
        Input.touches = new Touch[0];
        EngineLoop.Run(0.3f);
    }

    // A key held, or with --android a finger on that half of the screen, two fingers for up.
    static void Hold(string key, float seconds)
    {
        var left = new Touch(new Vector2(Screen.width / 4f, Screen.height / 2f), TouchPhase.Stationary);
        var right = new Touch(new Vector2(Screen.width * 3 / 4f, Screen.height / 2f), TouchPhase.Stationary);
        if (Android) Input.touches = key == "up" ? new[] { left, right } : new[] { key == "left" ? left : right };
        else Input.SetKey(key, true);
        EngineLoop.Run(seconds);
        Input.touches = new Touch[0];
        Input.SetKey(key, false);
    }

    static void Show(string name)
    {
        foreach (GameObject go in EngineLoop.Objects)
            if (go.name == name)
            {
                var text = go.GetComponent<TextMeshPro>();
                Console.WriteLine(name + ": active " + go.activeInHierarchy + ", position " + go.transform.position
                    + (text == null ? "" : ", text \"" + text.text + "\""));
            }
    }
}
