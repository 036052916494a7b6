// The host: the engine player's part. Installs the scene table, the prefabs and the platform back
// ends into the engine stand-in, opens the first scene and plays the commands read from input.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class GameHost
{
    /// <summary>Resets the engine, sets persistentDataPath, installs the scene builder and resource loader, creates the platform back ends.</summary>
    public static void Install(string DataPath)
    {
        EngineHost.Reset();
        Builder.Clear();
        HostDriver.Pending = null;
        Directory.CreateDirectory(DataPath);
        Application.persistentDataPath = DataPath;
        EngineHost.SceneBuilder = SceneTable.Build;
        EngineHost.ResourceLoader = Builder.Load;

        // The platform stand-in back ends (achievements, leaderboards) on one object kept across scenes.
        var Platform = new GameObject("Platform", typeof(HostDriver));
        foreach (Type T in typeof(PlatformAchievements).Assembly.GetTypes())
            if (!T.IsAbstract && (typeof(Achievements_Base).IsAssignableFrom(T) || typeof(Leaderboards_Base).IsAssignableFrom(T)))
                Platform.AddComponent(T);
        Object.DontDestroyOnLoad(Platform);
    }

    /// <summary>The default save folder: GAME_DATA_PATH, else ~/.local/share/&lt;product&gt;.</summary>
    public static string DefaultDataPath()
    {
        string FromEnvironment = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
        if (!string.IsNullOrEmpty(FromEnvironment))
            return FromEnvironment;
        string Product = string.IsNullOrEmpty(Application.productName) ? "Game" : Application.productName;
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), Product);
    }

    /// <summary>Opens scene or room class Name (null: the title screens) and runs the frame that loads it. Before a room
    /// it does the main menu's part: loads the save file and enters play.</summary>
    public static void Open(string Name)
    {
        if (Name != null && typeof(Room).IsAssignableFrom(SceneTable.RootType(Name)))
        {
            GameManager.Instance.GameData.Load();
            GameManager.Instance.EnterInGame();
        }
        SceneManager.LoadScene(Name ?? SceneTable.TitleScreens);
        EngineHost.RunFrame();
    }

    public static void RunFrames(int Count)
    {
        for (int i = 0; i < Count && !EngineHost.QuitRequested; i++)
            EngineHost.RunFrame();
    }

    public static void RunSeconds(float Seconds)
    {
        RunFrames(Mathf.RoundToInt(Seconds / EngineHost.FrameTime));
    }

    /// <summary>Reads commands until the end of Input or until the game quits.</summary>
    public static void Run(TextReader Input)
    {
        string Line;
        while (!EngineHost.QuitRequested && (Line = Input.ReadLine()) != null)
            Execute(Line);
    }

    /// <summary>One command: wait, click, key, hold, call, type, mouse. The line is echoed first.</summary>
    public static void Execute(string Command)
    {
        Command = Command.Trim();
        if (Command.Length == 0 || Command.StartsWith("#"))
            return;
        EngineHost.Output("> " + Command);

        int Space = Command.IndexOf(' ');
        string Verb = Space < 0 ? Command : Command.Substring(0, Space);
        string Rest = Space < 0 ? string.Empty : Command.Substring(Space + 1).Trim();
        string[] Args = Rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (Verb)
            {
                case "wait": RunSeconds(Number(Args[0])); break;
                case "click": Click(Rest); break;
                case "key": Press(Key(Args[0]), EngineHost.FrameTime); break;
                case "hold": Press(Key(Args[0]), Number(Args[1])); break;
                case "call": Call(Rest); break;
                case "type": EngineHost.TypeText(Rest); break;
                case "mouse": Input.mousePosition = new Vector3(Number(Args[0]), Number(Args[1]), 0); break;
                default: EngineHost.Output("[host] unknown command: " + Verb); break;
            }
        }
        catch (Exception E)
        {
            // Game code runs inside frames, where the engine reports its exceptions; this is the command's own.
            EngineHost.Output("[host] bad command: " + E.Message);
        }
    }

    private static float Number(string Text)
    {
        return float.Parse(Text, CultureInfo.InvariantCulture);
    }

    private static KeyCode Key(string Name)
    {
        return (KeyCode)Enum.Parse(typeof(KeyCode), Name, true);
    }

    /// <summary>Holds Key for Seconds (at least one frame), then releases it for one frame.</summary>
    private static void Press(KeyCode Key, float Seconds)
    {
        Input.SetKey(Key, true);
        RunFrames(Math.Max(1, Mathf.RoundToInt(Seconds / EngineHost.FrameTime)));
        Input.SetKey(Key, false);
        RunFrames(1);
    }

    /// <summary>Mouse onto the InteractableObject Name and the left button for one frame; else an active Button Name is clicked, or the pointer events are sent to the UI object Name.</summary>
    public static void Click(string Name)
    {
        InteractableObject Target = Builder.Interactables.Find(IO => IO != null && IO.name == Name);
        if (Target != null)
        {
            // Moved (by a pixel if already there), so the input reads the mouse as the device in use.
            Vector3 Spot = Target.transform.position;
            Input.mousePosition = Input.mousePosition == Spot ? Spot + new Vector3(1, 0, 0) : Spot;
            RunFrames(1);
            Input.SetMouseButton(0, true);
            RunFrames(1);
            Input.SetMouseButton(0, false);
            RunFrames(1);
            return;
        }

        GameObject Found = GameObject.Find(Name);
        Button ButtonFound = Found != null ? Found.GetComponent<Button>() : null;
        if (ButtonFound == null && Found != null && Found.GetComponent<IPointerDownHandler>() != null)
        {
            // A UI object that takes pointer events (a keypad arrow): the pointer enters, presses and leaves it,
            // unless a CanvasGroup above it takes no clicks (a closed window).
            for (Transform T = Found.transform; T != null; T = T.parent)
            {
                CanvasGroup Group = T.GetComponent<CanvasGroup>();
                if (Group != null && Group.enabled && !Group.blocksRaycasts)
                {
                    EngineHost.Output("[host] click " + Name + ": its window takes no clicks, nothing happens");
                    return;
                }
            }
            var Pointer = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
            RunInFrame(() =>
            {
                var Enter = Found.GetComponent<IPointerEnterHandler>();
                var Exit = Found.GetComponent<IPointerExitHandler>();
                if (Enter != null)
                    Enter.OnPointerEnter(Pointer);
                Found.GetComponent<IPointerDownHandler>().OnPointerDown(Pointer);
                if (Exit != null)
                    Exit.OnPointerExit(Pointer);
            });
            return;
        }
        if (ButtonFound == null)
        {
            EngineHost.Output("[host] click: no interactable, active button or pointer target named " + Name);
            return;
        }
        if (IsLocked(Found, "click " + Name))
            return;
        RunInFrame(ButtonFound.onClick.Invoke);
    }

    /// <summary>Runs Action in the Update of the next frame, as a click handled by the EventSystem would run.</summary>
    public static void RunInFrame(Action Action)
    {
        HostDriver.Pending = Action;
        RunFrames(1);
    }

    /// <summary>True, and says so, when Owner holds a Button that is not interactable: pressing it does nothing.</summary>
    private static bool IsLocked(GameObject Owner, string What)
    {
        Button Pressed = Owner.GetComponent<Button>();
        if (Pressed == null || Pressed.interactable)
            return false;
        EngineHost.Output("[host] " + What + ": its button is not interactable, nothing happens");
        return true;
    }

    /// <summary>Invokes the parameterless method of an active component: "Type.Method", or "Type.Method OBJECT" for the one on the active object OBJECT.</summary>
    public static void Call(string What)
    {
        int Space = What.IndexOf(' ');
        string ObjectName = Space < 0 ? null : What.Substring(Space + 1).Trim();
        if (Space >= 0)
            What = What.Substring(0, Space);
        int Dot = What.LastIndexOf('.');
        string TypeName = What.Substring(0, Dot), MethodName = What.Substring(Dot + 1);
        Type T = typeof(Room).Assembly.GetType(TypeName) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + TypeName);
        if (T == null)
        {
            EngineHost.Output("[host] call: no component type " + TypeName);
            return;
        }
        GameObject Named = ObjectName != null ? GameObject.Find(ObjectName) : null;
        Object Target = ObjectName == null ? Object.FindObjectOfType(T) : Named != null ? Named.GetComponent(T) : null;
        if (Target == null)
        {
            EngineHost.Output("[host] call: no active " + TypeName + (ObjectName == null ? "" : " on " + ObjectName));
            return;
        }
        if (IsLocked(((Component)Target).gameObject, "call " + What))
            return;
        MethodInfo Method = null;
        for (Type Owner = T; Owner != null && Method == null; Owner = Owner.BaseType)
            Method = Owner.GetMethod(MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
        if (Method == null)
        {
            EngineHost.Output("[host] call: " + TypeName + " has no parameterless method " + MethodName);
            return;
        }
        RunInFrame((Action)Delegate.CreateDelegate(typeof(Action), Target, Method));
    }
}

/// <summary>Runs the host's button clicks and calls inside a frame (scene loads and destroys then happen at its end).</summary>
public class HostDriver : MonoBehaviour
{
    public static Action Pending;

    private void Update()
    {
        Action Run = Pending;
        Pending = null;
        if (Run != null)
            Run();
    }
}
