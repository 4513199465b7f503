/*
 * Shows a loading label built from a localized prefix cached in Awake, followed by progress given
 * as a percent, a text, or a part of a total.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILoading : MonoBehaviour
{
    private static string kStrLoading = string.Empty;

    [SerializeField]
    private Text m_loadingText;

    // Use this for initialization
    void Awake ()
    {
        kStrLoading = TextHelper.Text("TXT_LOADING");
    }

    void Start()
    {
        ClearProgress();
    }

    public void ClearProgress()
    {
        m_loadingText.text = kStrLoading;
    }

    public void SetProgress(int progress)
    {
        m_loadingText.text = kStrLoading + progress + "%";
    }

    public void SetProgress(string info)
    {
        m_loadingText.text = kStrLoading + info;
    }

    public void SetProgress(string info, int subCount, int totalCount)
    {
        // Rounds the share up; for example, 3 of 8 gives 37.5, shown as 38%.
        m_loadingText.text = kStrLoading + info + Mathf.CeilToInt((float)subCount / totalCount * 100) + "%";
    }

    public void SetProgress(int progress, int subCount, int totalCount)
    {
        // Starting with the string prefix makes the chars join as text instead of adding as
        // numbers, so 40, 2, 5 gives the prefix followed by 40%(2/5).
        m_loadingText.text = kStrLoading + progress + '%' + '(' + subCount + '/' + totalCount + ')';
    }
}
