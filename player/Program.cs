// The start: plays the engine's part for the game. It builds what the first scene holds, runs the
// engine stand-in's frame loop at 30 frames a second, and takes the device's input as typed
// commands on standard input:
//   click <path>         a tap on the object (its UIEventListener, UIButton, UIToggle, OnClick)
//   press <path> <sec>   holds the object pressed for the seconds, then lets it go (OnPress)
//   tap <path>           a touch on a 3D object of the scene: NGUI's camera on the world reports it
//                        hovered, the engine's ray from the pointer hits its collider and mouse
//                        button 0 is down for one frame
//   type <path> <text>   sets the text of the object's UIInput
//   screen               prints the active windows with their labels' text and sprites (not what is
//                        scaled to nothing)
//   wait <seconds>       lets the game run
//   send <object> <method> <text>
//                        the host's UnitySendMessage: SendMessage on that object (the SDK's callbacks)
//   quit
// A path is below the popup parent that holds the windows (e.g. UI_Login/btn_register), or from a
// root object. Where children share a name, the shown one is taken; "name#n" takes the n-th shown
// of them (e.g. UI_AreaWindow/leftGrid/AreaItem(Clone)#2). Nothing here does the game's work.
//   dotnet run --project player -- <web port>
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

public class Player
{
    public const float FrameTime = 1f / 30f;

    GameObject m_Scene;

    /// <summary>
    /// Builds the first scene: the Main Camera, then the GameMain object with the objects its
    /// fields name. The web port is the run's setting for the game's web interface (AddDevice and
    /// notice).
    /// </summary>
    public void Start(int webPort)
    {
        GameGlobal.WeblocationUrl = "http://127.0.0.1:" + webPort;
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // No scene files exist here, so the camera the scenes would bring stays across loads.
        UnityEngine.Object.DontDestroyOnLoad(camera);
        GameObject scene = (GameObject)Resources.Load("FirstScene");
        // The intro animation is art, which is not here: its controller is a blank placeholder.
        RuntimeAnimatorController intro = new RuntimeAnimatorController();
        intro.name = "Intro";
        scene.GetComponent<GameMain>().anim.runtimeAnimatorController = intro;
        // The waiting spinner starts hidden; each request to the server shows it.
        scene.GetComponent<GameMain>().loadData.SetActive(false);
        m_Scene = (GameObject)UnityEngine.Object.Instantiate(scene);
        m_Scene.name = "GameMain";
    }

    /// <summary>Runs the game for the given seconds of frames, paced in real time.</summary>
    public void Wait(float seconds)
    {
        int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
        for (int i = 0; i < frames && !EngineLoop.QuitRequested; i++)
        {
            DateTime start = DateTime.UtcNow;
            EngineLoop.Step(FrameTime);
            int left = (int)(FrameTime * 1000 - (DateTime.UtcNow - start).TotalMilliseconds);
            if (left > 0) Thread.Sleep(left);
        }
    }

    public GameObject Find(string path)
    {
        Transform found = FindShown(GameMain.Instance.GameStageUIObj.transform, path);
        if (found != null) return found.gameObject;
        return GameObject.Find(path);
    }

    /// <summary>
    /// The object at a path below t; where children share a name, the one that is shown, or with
    /// "name#n" the n-th shown of them (from 1).
    /// </summary>
    static Transform FindShown(Transform t, string path)
    {
        foreach (string part in path.Split('/'))
        {
            if (part.Length == 0) continue;
            Transform found = null;
            string name = part;
            int nth = 0;
            int mark = part.LastIndexOf('#');
            if (mark > 0 && int.TryParse(part.Substring(mark + 1), out nth)) name = part.Substring(0, mark);
            foreach (Transform child in t)
            {
                if (child.name != name) continue;
                if (nth > 0)
                {
                    if (child.gameObject.activeSelf && --nth == 0) { found = child; break; }
                }
                else if (found == null || (!found.gameObject.activeSelf && child.gameObject.activeSelf)) found = child;
            }
            if (found == null) return null;
            t = found;
        }
        return t;
    }

    /// <summary>
    /// Before a click or typing, as a user on a slow machine does: waits (up to 20 s) for its object to show.
    /// </summary>
    public void WaitShown(string line)
    {
        string[] words = line.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length < 2 || (words[0] != "click" && words[0] != "type" && words[0] != "tap")) return;
        string path = words[0] != "type" ? line.Trim().Substring(words[0].Length).Trim() : words[1];
        for (int i = 0; i < 600; i++)
        {
            GameObject go = Find(path);
            if (go != null && go.activeInHierarchy) return;
            Wait(FrameTime);
        }
    }

    public string Do(string line)
    {
        string[] words = line.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return string.Empty;
        switch (words[0])
        {
            case "click":
                {
                    // The path is the rest of the line: names may hold spaces ("Scroll View").
                    string path = line.Trim().Substring(words[0].Length).Trim();
                    GameObject go = path.Length > 0 ? Find(path) : null;
                    if (go == null) return "no object " + path;
                    bool done = UICamera.Click(go);
                    Wait(FrameTime);
                    return done ? "clicked " + path : path + " is not active";
                }
            case "tap":
                {
                    string path = line.Trim().Substring(words[0].Length).Trim();
                    GameObject go = path.Length > 0 ? Find(path) : null;
                    if (go == null) return "no object " + path;
                    Collider collider = go.GetComponent<Collider>();
                    if (collider == null || !collider.enabled || !go.activeInHierarchy) return path + " takes no touch";
                    UICamera.hoveredObject = go;
                    Physics.Point(collider);
                    Input.Touch();
                    Wait(FrameTime);
                    Physics.Point(null);
                    return "tapped " + path;
                }
            case "press":
                {
                    GameObject go = words.Length > 1 ? Find(words[1]) : null;
                    if (go == null) return "no object " + (words.Length > 1 ? words[1] : "");
                    if (!UICamera.Press(go, true)) return words[1] + " is not active";
                    Wait(words.Length > 2 ? float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture) : 1f);
                    UICamera.Press(go, false);
                    Wait(FrameTime);
                    return "pressed " + words[1];
                }
            case "type":
                {
                    GameObject go = words.Length > 1 ? Find(words[1]) : null;
                    UIInput input = go != null ? go.GetComponent<UIInput>() : null;
                    if (input == null) return "no input " + (words.Length > 1 ? words[1] : "");
                    input.value = words.Length > 2 ? words[2] : string.Empty;
                    Wait(FrameTime);
                    return "typed into " + words[1];
                }
            case "send":
                {
                    string[] parts = line.Trim().Split(new char[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
                    GameObject go = parts.Length > 2 ? Find(parts[1]) : null;
                    if (go == null) return "no object " + (parts.Length > 1 ? parts[1] : "");
                    go.SendMessage(parts[2], parts.Length > 3 ? parts[3] : string.Empty, SendMessageOptions.RequireReceiver);
                    Wait(FrameTime);
                    return "sent " + parts[2] + " to " + parts[1];
                }
            case "screen":
                return Screen();
            case "wait":
                Wait(words.Length > 1 ? float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) : 1f);
                return string.Empty;
            case "quit":
                Application.Quit();
                return string.Empty;
        }
        return "commands: click <path>, tap <path>, type <path> <text>, send <object> <method> <text>, screen, wait <seconds>, quit";
    }

    /// <summary>The active windows, each with the text of its active labels and its sprites.</summary>
    public string Screen()
    {
        StringBuilder sb = new StringBuilder();
        if (GameMain.Instance.loadData.activeInHierarchy) sb.AppendLine("(waiting for the server)");
        foreach (Transform window in GameMain.Instance.GameStageUIObj.transform)
        {
            if (!window.gameObject.activeInHierarchy) continue;
            sb.AppendLine("== " + window.name);
            Describe(window, string.Empty, sb);
        }
        return sb.ToString().TrimEnd();
    }

    static void Describe(Transform t, string path, StringBuilder sb)
    {
        foreach (Transform child in t)
        {
            if (!child.gameObject.activeSelf) continue;
            // an object scaled to nothing is not seen (the battle HUD hides a skill button so)
            if (child.localScale == Vector3.zero) continue;
            string p = path.Length == 0 ? child.name : path + "/" + child.name;
            UILabel label = child.GetComponent<UILabel>();
            if (label != null && !string.IsNullOrEmpty(label.text)) sb.AppendLine("  " + p + ": \"" + label.text + "\"");
            UISprite sprite = child.GetComponent<UISprite>();
            if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) sb.AppendLine("  " + p + ": [" + sprite.spriteName + "]");
            UIInput input = child.GetComponent<UIInput>();
            if (input != null) sb.AppendLine("  " + p + ": <input \"" + input.value + "\">");
            Describe(child, p, sb);
        }
    }

    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: player <web port>");
            return 2;
        }
        Player player = new Player();
        player.Start(int.Parse(args[0]));
        BlockingCollection<string> commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) commands.Add(line);
            commands.Add("quit");
        }) { IsBackground = true }.Start();
        while (!EngineLoop.QuitRequested)
        {
            string command;
            if (commands.TryTake(out command))
            {
                player.WaitShown(command);
                string answer = player.Do(command);
                if (answer.Length > 0) Console.WriteLine(answer);
                Console.Out.Flush();
            }
            else
            {
                player.Wait(FrameTime);
            }
        }
        return 0;
    }
}
