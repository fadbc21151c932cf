// The scenes the game's scripts run in, built in code in the Unity editor's place. Each holds the
// objects and fields its scripts read, and the children they index.
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    public const int Loading = 0, Menu = 1, Level = 2, Joysticks = 3;

    public static void Register()
    {
        Engine.RegisterScene(Loading, BuildLoading);
        Engine.RegisterScene(Menu, BuildMenu);
        Engine.RegisterScene(Level, BuildLevel);
        Engine.RegisterScene(Joysticks, BuildJoysticks);
        Engine.layerNames[0] = "Default";
        Engine.layerNames[5] = "UI";
        Engine.layerNames[8] = "Barricade";
        Engine.layerNames[9] = "Enemies";
    }

    /// <summary>The AudioManager object: its AudioSource and every clip as a blank placeholder.</summary>
    static void BuildAudioManager()
    {
        AudioManager audio = Make.Object("AudioManager").With<AudioSource>().gameObject.With<AudioManager>();
        foreach (FieldInfo f in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(audio, Make.Clip(f.Name));
    }

    /// <summary>Scene 0: the loading screen, which goes on to the menu.</summary>
    static void BuildLoading()
    {
        Make.Object("LoadingScript").With<LoadingScript>();
        GameObject canvas = Make.Ui("Canvas", null, 960, 540, 1920, 1080);
        Make.Text("loading", canvas.transform).gameObject.With<SetLocalizedText>(s => s.StringID = LString.LOADING);
    }
}
