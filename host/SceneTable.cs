// The host: stands in for the Unity project's scene files: scene name -> the root component it
// holds, plus what every room scene holds around its room.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public static class SceneTable
{
    /// <summary>The first scene (not in Globals.Scenes): the title screens.</summary>
    public const string TitleScreens = "TitleScreens";

    // "names:RootComponent" groups; a name whose script is not in this part of the program is absent.
    private const string Table =
        "TitleScreens:TitleScreensManager|MainMenu:MainMenuManager|Intro:Intro_Room|Entrance:Entrance_Room|" +
        "LivingRoom,LivingRoom_B:LivingRoom_Room|PhoneBox_A,TelephoneExterior:Phone_Room|Bedroom2,Bedroom_2:Bedroom2_Room|" +
        "Bathroom:Bathroom_Room|Corridor:Corridor_Room|Bedroom_1:Bedroom1_Room|Office,Office_D:Office_Room|" +
        "LivingRoom2:LivingRoom2_Room|Kitchen,Kitchen_D:Kitchen_Room|Laundry:LaundryRoom_Room|LivingRoom_D:LivingRoom_D_Room|" +
        "EntrancesB:Entrance_D_Room|LivingRoom2_D,Living_Room_2D:LivingRoom2_D_Room|Corridor_D:Corridor_D_Room|" +
        "Entrance_A,EntrancesA:Entrance_A_Room|Entrance2_A,Entrance_A_02:Entrance2_A_Room|" +
        "LivingRoom_A,Living_Room_A,LivingRoom_0_A:LivingRoom_A_Room|LivingRoom2_A,LivingRoom2A,Living_Room_2A:LivingRoom2_A_Room|" +
        "Kitchen_A,AlarmKitchen:Kitchen_A_Room|Corridor_A:Corridor_A_Room|Bedroom2_A:Bedroom2_A_Room|Bathroom_A:Bathroom_A_Room|" +
        "Office_A:Office_A_Room|Basement,Basement_A:Basement_A_Room|Basement2_A:Basement2_A_Room|" +
        "BasementExterior,BasementExterior_A:BasementExterior_A_Room|Island_A:Island_A_Room|IslandComputer_A:IslandComputer_A_Room|" +
        "FinalBasement:FinalChamber_A_Room|OldSchool:OldSchoolExterior_Room";

    private static Dictionary<string, Type> _Scenes;

    /// <summary>Scene name (or room class name, for the rooms no name reaches) -> root component type; null: empty scene.</summary>
    public static Type RootType(string Name)
    {
        if (_Scenes == null)
        {
            _Scenes = new Dictionary<string, Type>();
            foreach (string Group in Table.Split('|'))
            {
                string[] Parts = Group.Split(':');
                Type Root = typeof(Room).Assembly.GetType(Parts[1]);
                foreach (string SceneName in Parts[0].Split(','))
                    _Scenes[SceneName] = Root;
            }
        }

        Type Found;
        if (_Scenes.TryGetValue(Name, out Found))
            return Found;

        // Exit_A_Room, Street_Room, OldSchoolInterior_Room (and any room) open by class name.
        Type ByClass = typeof(Room).Assembly.GetType(Name);
        return ByClass != null && typeof(Room).IsAssignableFrom(ByClass) ? ByClass : null;
    }

    /// <summary>EngineHost.SceneBuilder: builds the stand-in scene NAME.</summary>
    public static void Build(string Name)
    {
        Type Root = RootType(Name);
        if (Root == null)
            EngineHost.Output("[host] scene " + Name + ": its script is not in this part of the program (empty scene)");

        Builder.Interactables.Clear();
        var Roots = new List<GameObject>();
        // An empty scene is a room scene whose room is elsewhere: it keeps the camera and canvas.
        bool IsRoom = Root == null || typeof(Room).IsAssignableFrom(Root);
        if (IsRoom || Root == typeof(MainMenuManager))
        {
            // The camera effects the code reaches (RadialBlur: transitions; brightness, gamma, grain: settings).
            GameObject CameraGO = IsRoom
                ? Builder.BuildRoot("Main Camera", typeof(Camera), typeof(RadialBlur), typeof(BrightnessGammaEffect), typeof(Grain), typeof(DepthEffect))
                : Builder.BuildRoot("Main Camera", typeof(Camera), typeof(RadialBlur), typeof(BrightnessGammaEffect), typeof(Grain));
            CameraGO.tag = "MainCamera";
            Roots.Add(CameraGO);
            Roots.Add(Builder.BuildRoot("EventSystem", typeof(EventSystem)));

            if (IsRoom)
            {
                GameObject CanvasGO = Builder.BuildRoot("GameCanvas", typeof(Canvas));
                CanvasGO.GetComponent<Canvas>().worldCamera = CameraGO.GetComponent<Camera>();
                Builder.CollisionsGroup = Builder.NewObject("Collisions", CanvasGO.transform).transform;
                // DepthEffect's container is a rectangle inside the game canvas.
                CameraGO.transform.Find("RectContainer").SetParent(CanvasGO.transform, false);
                Roots.Add(CanvasGO);
            }
        }

        if (Root != null)
            Roots.Add(Builder.BuildRoot(Root.Name, Root));
        Builder.CollisionsGroup = null;

        // Built inactive and filled first, so each Awake sees its fields set (Unity's order).
        foreach (GameObject Go in Roots)
            Go.SetActive(true);
    }
}
