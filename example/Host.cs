// The start: does what the engine and the scene would do for the game, and no more. It sets up
// the "Highscore Manager" and main as the scene would, then runs frames of 20 ms, each Update()
// then OnGUI(), with the input that each command gives.
using System;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public class Host
{
    public readonly main game = new main();
    public readonly hiscore_manager scores = new hiscore_manager();
    public bool realTime;   // frames take 20 ms of real time, as on a screen

    public Host(int width = 1080, int height = 1920)
    {
        Screen.width = width;
        Screen.height = height;
        Application.hasQuit = false;
        new GameObject("Highscore Manager");
        scores.Start();
        game.cam = new Camera();
        game.gSoundCamera = new AudioSource { clip = new AudioClip { name = "menu music" }, loop = true };
        game.gSoundBall = new AudioSource();
        game.gSoundModes = new AudioSource();
        game.gSoundBeep = new AudioSource();
        foreach (FieldInfo field in typeof(main).GetFields())
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(game, new AudioClip { name = field.Name });
            else if (field.FieldType == typeof(GUIStyle))
                field.SetValue(game, new GUIStyle { name = field.Name });
        game.Start();
    }

    public void Frame()
    {
        if (realTime)
            Thread.Sleep(20);
        Time.deltaTime = 0.02f;
        Time.time += Time.deltaTime;
        GUI.NewFrame();
        game.Update();
        game.RunCoroutines();
        game.OnGUI();
        Input.mouseDown = false;
        Input.key = KeyCode.None;
        Input.inputString = "";
    }

    /// <summary>
    /// Runs one command: click X Y, esc, type TEXT, wait MS or size W H. A tap, a key or typed text
    /// is held for one frame, and one more frame shows what it did. Returns what the last frame
    /// drew, one line an item, then the sounds started meanwhile.
    /// </summary>
    public string Run(string command)
    {
        string[] words = command.Trim().Split(' ');
        AudioSource.started.Clear();
        switch (words[0])
        {
            case "click":
                Input.mouseDown = true;
                Input.mousePosition = new Vector3(int.Parse(words[1]), Screen.height - int.Parse(words[2]), 0);
                Frame();
                break;
            case "esc":
                Input.key = KeyCode.Escape;
                Frame();
                break;
            case "type":
                Input.inputString = command.Trim().Substring(4).Trim();
                Frame();
                break;
            case "wait":
                for (int ms = int.Parse(words[1]); ms > 20; ms -= 20)
                    Frame();
                break;
            case "size":
                Screen.width = int.Parse(words[1]);
                Screen.height = int.Parse(words[2]);
                break;
            default:
                return "commands: click X Y, esc, type TEXT, wait MS, size W H\n";
        }
        Frame();
        StringBuilder shown = new StringBuilder();
        foreach (GUI.Call call in GUI.calls)
            shown.AppendLine(call.ToString());
        foreach (string sound in AudioSource.started)
            shown.AppendLine("sound " + sound);
        return shown.ToString();
    }
}
