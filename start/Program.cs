// The start: does the engine's part for the first scene and no more. It builds the objects the scene
// holds, runs the frame loop, turns each line of standard input into a tap ("x y" taps that screen
// point, an empty line the middle), prints what the game logs, and stops at the end of its input or
// after the seconds given as its argument.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    const float FrameTime = 0.02f;

    static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : float.MaxValue;
        Prefabs.ProvideAll();
        BuildScene();

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        for (int frame = 0; frame * FrameTime < seconds && !lines.IsCompleted; frame++)
        {
            string line;
            while (lines.TryTake(out line)) Tap(line);
            FrameLoop.Step(FrameTime);
            int ahead = (int)((frame + 1) * FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0) Thread.Sleep(ahead);
        }
        return 0;
    }

    static void Tap(string line)
    {
        string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length >= 2)
            InputFeed.Tap(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
        else
            InputFeed.Tap(Screen.width / 2f, Screen.height / 2f);
    }

    // What the first scene holds. Objects whose scripts read their inspector data on Awake are
    // built inactive, filled in, then switched on, as a scene loads them.
    public static void BuildScene()
    {
        GameObject camera = new GameObject("GameCamera");
        camera.SetActive(false);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographic = true;
        camera.AddComponent<AudioListener>();
        camera.AddComponent<AudioSource>();
        camera.AddComponent<CameraFollow>();
        camera.AddComponent<CameraZoom>();
        camera.AddComponent<CameraMove>();
        camera.AddComponent<NoiseEffect>();
        GameCamera gameCamera = camera.AddComponent<GameCamera>();
        gameCamera.m_screenCam = Child(camera, "ScreenCam").AddComponent<Camera>();
        gameCamera.m_blackBG = Child(camera, "BlackBG");
        camera.SetActive(true);

        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("TutorialChecker").AddComponent<TutorialChecker>();

        // the difficulty curve: one step a difficulty, each a little faster
        GameObject curveObject = new GameObject("DifficultyCurve");
        curveObject.SetActive(false);
        DifficultyCurve curve = curveObject.AddComponent<DifficultyCurve>();
        Array values = Enum.GetValues(typeof(eDifficulty));
        DifficultyCurve.Data[] data = new DifficultyCurve.Data[values.Length];
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = new DifficultyCurve.Data();
            data[i].Index = i;
            data[i].Difficulty = (eDifficulty)values.GetValue(i);
            SetField(data[i], "m_gameTimeScale", 1f + 0.1f * i);
        }
        SetField(curve, "m_data", data);
        curveObject.SetActive(true);

        // the consent (its accept button fills the screen) and the splash wait inactive
        GameObject privacy = new GameObject("Privacy");
        privacy.SetActive(false);
        Privacy consent = privacy.AddComponent<Privacy>();
        GameObject accept = Child(privacy, "BtnAccept");
        RectTransform rect = accept.AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(Screen.width, Screen.height);
        rect.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        accept.AddComponent<Image>();
        accept.AddComponent<Button>().onClick.AddListener(consent.ClickBtnAccept);

        GameObject copyright = new GameObject("UICopyright");
        copyright.SetActive(false);
        copyright.AddComponent<UICopyright>();

        global::Main boot = new GameObject("Main").AddComponent<global::Main>();
        boot.m_privacy = privacy;
        boot.m_copyright = copyright;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    // a serialized field, as the scene file sets it
    static void SetField(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }
}
