using System.Collections.Generic;
using UnityEngine;

// The UI root. Screens are loaded from Resources by path, placed under this object and kept by name
// (the last part of the path), one of each; popups are made over them and can be several of a name.
// A screen closed by its name (the main screen while a run goes on, the loading screen) is hidden and
// kept, as the main room is, and loading it again shows it: the tutorial's hooks on it last.
public class UIManager : SingletonBehaviour<UIManager>
{
    private const string KEY_GAME_RATING_ASKED = "GameRatingAsked";

    private Dictionary<string, GameObject> m_uis = new Dictionary<string, GameObject>();
    private List<GameObject> m_popups = new List<GameObject>();

    // the screen of that path, loaded the first time
    public GameObject LoadUI(string path)
    {
        string name = UIName(path);
        GameObject ui = FindUI(name);
        if (ui != null)
        {
            ui.SetActive(true);
            return ui;
        }

        GameObject prefab = Resources.Load(path) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("UIManager, LoadUI: no UI " + path);
            return null;
        }
        ui = Instantiate(prefab, transform, false) as GameObject;
        ui.name = name;
        m_uis[name] = ui;
        return ui;
    }

    public GameObject FindUI(string name)
    {
        name = UIName(name);
        GameObject ui;
        if (m_uis.TryGetValue(name, out ui))
        {
            if (ui != null)
            {
                return ui;
            }
            m_uis.Remove(name);
        }
        return null;
    }

    public void DestroyUI(string name, bool isPopup = false)
    {
        name = UIName(name);
        if (isPopup)
        {
            foreach (GameObject popup in m_popups.ToArray())
            {
                if (popup != null && popup.name == name)
                {
                    DestroyUI(popup, true);
                }
            }
            return;
        }

        GameObject ui = FindUI(name);
        if (ui != null)
        {
            ui.SetActive(false);
        }
    }

    public void DestroyUI(GameObject ui, bool isPopup = false)
    {
        if (ui == null)
        {
            return;
        }
        if (isPopup)
        {
            m_popups.Remove(ui);
        }
        else
        {
            foreach (KeyValuePair<string, GameObject> pair in new List<KeyValuePair<string, GameObject>>(m_uis))
            {
                if (pair.Value == ui)
                {
                    m_uis.Remove(pair.Key);
                }
            }
        }
        Destroy(ui);
    }

    // the hidden screens stay, to be shown again
    public void DestroyAllUI()
    {
        foreach (GameObject ui in new List<GameObject>(m_uis.Values))
        {
            if (ui != null && ui.activeSelf)
            {
                DestroyUI(ui);
            }
        }

        foreach (GameObject popup in m_popups)
        {
            if (popup != null)
            {
                Destroy(popup);
            }
        }
        m_popups.Clear();
    }

    // a popup over the screens; null (and nothing left behind) when the prefab has no T
    public T CreateUIPopup<T>(string path) where T : Component
    {
        GameObject prefab = Resources.Load(path) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("UIManager, CreateUIPopup: no UI " + path);
            return null;
        }
        GameObject popup = Instantiate(prefab, transform, false) as GameObject;
        popup.name = UIName(path);
        popup.transform.SetAsLastSibling();

        T component = popup.GetComponent<T>();
        if (component == null)
        {
            Debug.LogError("UIManager, CreateUIPopup: " + path + " has no " + typeof(T).Name);
            Destroy(popup);
            return null;
        }
        m_popups.Add(popup);
        return component;
    }

    public UIMain MainUI()
    {
        return FindUIComponent<UIMain>("UIMain");
    }

    public UIInfo InfoUI()
    {
        return FindUIComponent<UIInfo>("UIInfo");
    }

    public UIGameOver GameOver()
    {
        return FindUIComponent<UIGameOver>("UIGameOver");
    }

    // Asks the player once to rate the game in the store. False when the player was asked before,
    // so the caller goes on by itself; else onClosed runs when the store page has been opened.
    public bool GameRating(System.Action onClosed)
    {
        if (PlayerPrefsX.GetBool(KEY_GAME_RATING_ASKED, false))
        {
            return false;
        }
        PlayerPrefsX.SetBool(KEY_GAME_RATING_ASKED, true);
        PlayerPrefsX.Save();

        Application.OpenURL("market://details?id=" + Application.identifier);
        if (onClosed != null)
        {
            onClosed();
        }
        return true;
    }

    private T FindUIComponent<T>(string name) where T : Component
    {
        GameObject ui = FindUI(name);
        if (ui == null)
        {
            return null;
        }
        return ui.GetComponent<T>();
    }

    // "UI/UILoading" is kept as "UILoading"
    private static string UIName(string path)
    {
        int slash = path.LastIndexOf('/');
        return slash >= 0 ? path.Substring(slash + 1) : path;
    }
}
