// The example plays Unity's part: it registers what a game's Resources would hold for the framework's
// hooks, sets a build list of two scenes, boots the engine stand-in over the AlriLin assembly, runs a few
// seconds of frames and prints the log and the managers alive under the root.
using System;
using System.Collections.Generic;
using System.IO;
using AlriLin.Audio;
using AlriLin.Audio.Config.Hook;
using AlriLin.Audio.Hook;
using AlriLin.DI;
using UnityEngine;
using UnityEngine.Audio;

public static class Program
{
    public static void Main()
    {
        Setup(Path.Combine(Path.GetTempPath(), "AlriLinExample"));
        EngineHost.Boot(typeof(BaseManager).Assembly);
        EngineHost.RunFrames(180);

        Console.WriteLine("--- log");
        foreach (var entry in EngineHost.Logs)
        {
            Console.WriteLine($"[{entry.Type}] {entry.Message}");
        }

        Console.WriteLine($"--- managers under {Container.GetRootObject().name}");
        foreach (Transform child in Container.GetRootObject().transform)
        {
            Console.WriteLine(child.name);
        }
    }

    /// <summary>
    /// What a game's project holds for the framework: the build list, the data folder and the hook prefabs.
    /// </summary>
    public static void Setup(string persistentDataPath)
    {
        EngineHost.SetBuildScenes("Assets/Scenes/Title.unity", "Assets/Scenes/Game.unity");
        EngineHost.PersistentDataPath = persistentDataPath;
        Directory.CreateDirectory(persistentDataPath);

        var sound = EngineHost.CreatePrefab("SoundHook");
        EngineHost.SetField(sound.AddComponent<AudioMixerHook>(), "_audioMixer", new AudioMixer());
        var clipHook = sound.AddComponent<DefaultClipHook>();
        EngineHost.SetField(clipHook, "_loadingOrder", 1);
        var clips = ScriptableObject.CreateInstance<ClipScriptableObject>();
        EngineHost.SetField(clips, "_seList", new List<AudioInfo> { Info("Click") });
        EngineHost.SetField(clips, "_bgmList", new List<AudioInfo> { Info("Title") });
        EngineHost.SetField(clipHook, "_clipScriptableObject", clips);
        EngineHost.SetField(clipHook, "_seAudioSourcePrefab", EngineHost.CreatePrefab("Se").AddComponent<AudioSource>());
        EngineHost.SetField(clipHook, "_bgmAudioSourcePrefab", EngineHost.CreatePrefab("Bgm").AddComponent<AudioSource>());
        EngineHost.SetField(sound.AddComponent<ShrinkTimerHook>(), "_loadingOrder", 2);
        EngineHost.RegisterResource("Hook/Sound/SoundHook", sound);

        var soundSetting = EngineHost.CreatePrefab("SoundSettingHook");
        soundSetting.AddComponent<SoundSettingHook>();
        EngineHost.RegisterResource("Hook/SoundSetting/SoundSettingHook", soundSetting);
    }

    private static AudioInfo Info(string key)
    {
        return new AudioInfo { IdentifierKey = key, DisplayName = key, AudioClip = AudioClip.Create(key, 44100, 1, 44100, false) };
    }
}
