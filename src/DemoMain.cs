using UnityEngine;
using UnityEngine.UI;

public class DemoMain : MonoBehaviour 
{
    #region Copy from DemoMain topic.
    public Text m_label = null;
    #endregion

    #region Copy from Unity Demo

    // Use this for initialization
    void Start () 
    {
    }

    // Update is called once per frame
    void Update () 
    {

    }

    #endregion

    #region Copy from DemoMain topic.
    void ShowLog(string msg)
    {
        if (m_label != null) 
        {
            m_label.text = msg;
        }
    }

    #endregion
}
