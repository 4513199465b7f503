using UnityEngine;

// 漫画: the comic strip of the first start, one page at a time. Next shows the following page;
// after the last page (or Skip) onComplete runs and the screen removes itself.
public class UIComic : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_pages;

    public System.Action onComplete;

    private int m_pageIndex;
    private bool m_isCompleted;

    void OnEnable()
    {
        m_pageIndex = 0;
        m_isCompleted = false;
        ShowPage();
    }

    private void ShowPage()
    {
        if (m_pages == null)
        {
            return;
        }
        for (int i = 0; i < m_pages.Length; i++)
        {
            if (m_pages[i] != null)
            {
                m_pages[i].SetActive(i == m_pageIndex);
            }
        }
    }

    public void ClickBtnNext()
    {
        m_pageIndex++;
        if (m_pages == null || m_pageIndex >= m_pages.Length)
        {
            Complete();
            return;
        }
        ShowPage();
    }

    public void ClickBtnSkip()
    {
        Complete();
    }

    private void Complete()
    {
        if (m_isCompleted)
        {
            return;
        }
        m_isCompleted = true;
        SingletonBehaviour<UIManager>.Instance().DestroyUI(gameObject);
        if (onComplete != null)
        {
            onComplete();
        }
    }
}
