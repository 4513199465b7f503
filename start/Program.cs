// The start: does the engine's part for the first scene and no more. It builds the objects the scene
// holds and runs the frame loop. It stands in for the screen: when what the active screens show
// changes (looked at twice a second) it prints each screen's name, its visible texts in quotes and
// its buttons in brackets, and it prints what the game logs. It stands in for the touch screen: each
// line of standard input is a touch, played at a look once the touch before has played, so that
// what it touched is printed in between: "x y" taps that screen point, an empty line the middle, a
// button's name taps that button (waiting for it to be shown), "hold S" holds the middle for S
// seconds, "swipe X1 Y1 X2 Y2" presses at the first point, moves to the second and lets go, "back"
// presses the back key. It stops after the seconds given as its argument, or without
// one once its input has ended and been played.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    const float FrameTime = 0.02f;
    const float LookTime = 0.5f;
    const float ButtonWait = 10f;
    const int SwipeFrames = 10;

    // the scene's own screens: the consent and the splash
    static GameObject[] s_sceneScreens = new GameObject[0];

    static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : float.MaxValue;
        Prefabs.ProvideAll();
        BuildScene();

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string read;
            while ((read = Console.ReadLine()) != null) lines.Add(read);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        string line = null, shown = "";
        float now = 0f, busyUntil = 0f, releaseAt = -1f, waitUntil = 0f, nextLook = 0f;
        for (int frame = 0; frame * FrameTime < seconds; frame++)
        {
            now = frame * FrameTime;
            if (releaseAt >= 0f && now >= releaseAt)
            {
                InputFeed.Release();
                releaseAt = -1f;
            }
            // twice a second: the screens are printed when they changed, then the next line is played
            if (now >= nextLook)
            {
                nextLook = now + LookTime;
                shown = Show(now, shown);
                if (now >= busyUntil && line == null && lines.TryTake(out line)) waitUntil = now + ButtonWait;
                if (line != null && now >= busyUntil)
                {
                    float hold = Touch(line);
                    if (hold >= 0f || now >= waitUntil)
                    {
                        if (hold < 0f) Console.WriteLine("(no button " + line + " is shown)");
                        if (hold > 0f) releaseAt = busyUntil = now + hold;
                        line = null;
                    }
                }
                else if (line == null && now >= busyUntil && lines.IsCompleted && seconds == float.MaxValue) break;
            }
            FrameLoop.Step(FrameTime);
            int ahead = (int)((frame + 1) * FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0) Thread.Sleep(ahead);
        }
        Show(now, shown);
        return 0;
    }

    // prints the screens when they show something else than what was shown
    static string Show(float now, string shown)
    {
        string screens = Screens();
        if (screens != shown) Console.Write("-- " + now.ToString("0.0", CultureInfo.InvariantCulture) + " s\n" + screens);
        return screens;
    }

    // plays a line; the seconds it holds the touch, or -1 while the button it names is not shown
    public static float Touch(string line)
    {
        string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        float[] p = new float[4];
        if (parts.Length == 0)
            InputFeed.Tap(Screen.width / 2f, Screen.height / 2f);
        else if (parts.Length == 2 && parts[0] == "hold" && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
        {
            InputFeed.Press(Screen.width / 2f, Screen.height / 2f);
            return Math.Max(x, FrameTime);
        }
        else if (parts.Length == 2 && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            InputFeed.Tap(x, y);
        else if (parts.Length == 5 && parts[0] == "swipe" && Array.TrueForAll(new[] { 1, 2, 3, 4 },
            i => float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out p[i - 1])))
        {
            // pressed at the first point, moved to the second over the swipe's frames, released
            for (int i = 0; i <= SwipeFrames; i++)
                InputFeed.Press(Mathf.Lerp(p[0], p[2], (float)i / SwipeFrames), Mathf.Lerp(p[1], p[3], (float)i / SwipeFrames));
            InputFeed.Release();
        }
        else if (line.Trim() == "back")
            InputFeed.PressKey(KeyCode.Escape);
        else
        {
            GameObject button = FindButton(line.Trim());
            if (button == null) return -1f;
            Vector2 centre = ScreenCentre(button);
            InputFeed.Tap(centre.x, centre.y);
        }
        return 0f;
    }

    // the active screens: the scene's own, then those UIManager holds (popups last)
    static List<GameObject> ActiveScreens()
    {
        var screens = new List<GameObject>();
        foreach (GameObject go in s_sceneScreens)
            if (go != null && go.activeInHierarchy) screens.Add(go);
        UIManager ui = UnityEngine.Object.FindObjectOfType<UIManager>();
        if (ui != null)
            foreach (Transform child in ui.transform)
                if (child.gameObject.activeInHierarchy) screens.Add(child.gameObject);
        return screens;
    }

    static string Screens()
    {
        var text = new StringBuilder();
        foreach (GameObject screen in ActiveScreens())
        {
            text.Append(screen.name);
            foreach (Text t in screen.GetComponentsInChildren<Text>())
                if (t.IsActive() && t.text != "") text.Append(" \"").Append(t.text).Append('"');
            foreach (GameObject button in Buttons(screen)) text.Append(" [").Append(button.name).Append(']');
            text.AppendLine();
        }
        return text.ToString();
    }

    // what a tap clicks: active click handlers (buttons while interactable) with a place on the screen
    // that a tap reaches (no other screen's graphic over its middle)
    static List<GameObject> Buttons(GameObject screen)
    {
        var buttons = new List<GameObject>();
        foreach (MonoBehaviour b in screen.GetComponentsInChildren<MonoBehaviour>())
        {
            Selectable selectable = b as Selectable;
            if (b is IPointerClickHandler && b.isActiveAndEnabled && (selectable == null || selectable.IsInteractable())
                && Place(b.gameObject) != null && Reached(b.gameObject) && !buttons.Contains(b.gameObject))
                buttons.Add(b.gameObject);
        }
        return buttons;
    }

    static GameObject FindButton(string name)
    {
        List<GameObject> screens = ActiveScreens();
        for (int i = screens.Count - 1; i >= 0; i--)
            foreach (GameObject button in Buttons(screens[i]))
                if (string.Equals(button.name, name, StringComparison.OrdinalIgnoreCase)) return button;
        return null;
    }

    // a tap at the button's middle clicks it: the top graphic there is the button's or under it
    // (with no event system a tap clicks nothing)
    static bool Reached(GameObject button)
    {
        if (EventSystem.current == null) return false;
        var hits = new List<RaycastResult>();
        EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = ScreenCentre(button) }, hits);
        return hits.Count > 0 && ExecuteEvents.GetEventHandler<IPointerClickHandler>(hits[0].gameObject) == button;
    }

    // the graphic a tap on the button hits: its own, else the first one under it
    static Graphic Place(GameObject button)
    {
        Graphic own = button.GetComponent<Graphic>();
        if (own != null && own.transform is RectTransform) return own;
        foreach (Graphic g in button.GetComponentsInChildren<Graphic>())
            if (g.raycastTarget && g.IsActive() && g.transform is RectTransform) return g;
        return null;
    }

    // the middle of the button's box on the screen, through its canvas's camera when it has one
    static Vector2 ScreenCentre(GameObject button)
    {
        Graphic g = Place(button);
        Vector3[] corners = new Vector3[4];
        ((RectTransform)g.transform).GetWorldCorners(corners);
        Canvas canvas = g.GetComponentInParent<Canvas>();
        Camera cam = canvas != null ? canvas.worldCamera : null;
        Vector3 a = cam != null ? cam.WorldToScreenPoint(corners[0]) : corners[0];
        Vector3 b = cam != null ? cam.WorldToScreenPoint(corners[2]) : corners[2];
        return new Vector2((a.x + b.x) / 2f, (a.y + b.y) / 2f);
    }

    // What the first scene holds. Objects whose scripts read their inspector data on Awake are
    // built inactive, filled in, then switched on, as a scene loads them.
    public static void BuildScene()
    {
        BuildCamera();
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

        // the configs: a sound preset (a blank clip) for each sound id
        cfgSounds sounds = new GameObject("ConfigsCenter").AddComponent<cfgSounds>();
        IList presets = (IList)typeof(cfgSounds).GetField("m_audioClipPresets", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sounds);
        Type presetType = presets.GetType().GetGenericArguments()[0];
        foreach (cfgSounds.SoundID id in Enum.GetValues(typeof(cfgSounds.SoundID)))
        {
            object preset = Activator.CreateInstance(presetType);
            presetType.GetField("m_soundID").SetValue(preset, id);
            presetType.GetField("m_audioClip").SetValue(preset, new AudioClip { name = id.ToString() });
            presets.Add(preset);
        }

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
        s_sceneScreens = new[] { privacy, copyright };

        global::Main boot = new GameObject("Main").AddComponent<global::Main>();
        boot.m_privacy = privacy;
        boot.m_copyright = copyright;
    }

    // the main camera: the scene's copy of the camera prefab
    public static GameCamera BuildCamera()
    {
        GameObject camera = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GameCamera"));
        camera.name = "GameCamera";
        return camera.GetComponent<GameCamera>();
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
