/*
 * Applies a sorting layer and order to this object's renderer and to every renderer under it
 * whenever the component is enabled, in edit mode too. The static helper instead gives a whole
 * hierarchy one layer with rising orders.
 */
using UnityEngine;


[ExecuteInEditMode]
public class SortingLayer : MonoBehaviour {
    #region member Variables
    private Renderer[] m_rendererArray = null;
    #endregion

    #region class member variables
    
    public string        m_sortLayerName    = "Player";
    public int            m_sortOrder     = 1;
    #endregion
    
    void OnEnable()
    {
        Renderer renderer = GetComponent<Renderer>();
        if ( renderer )
        {
            renderer.sortingLayerName = m_sortLayerName;
            renderer.sortingOrder = m_sortOrder;
        }
        // Without the includeInactive flag, renderers on inactive children are skipped; the search
        // also returns this object's own renderer, which the loop skips.
        m_rendererArray = GetComponentsInChildren<Renderer>();
        for ( int i = 0; i < m_rendererArray.Length; ++i )
        {
            Renderer subRenderer = m_rendererArray[i];
            if ( subRenderer == renderer )
                continue;
            subRenderer.sortingLayerName = m_sortLayerName;
            // Children sit one order above the root, so with the default 1 the root gets 1 and
            // every child gets 2.
            subRenderer.sortingOrder = m_sortOrder + 1;
        }
    }

    /// <summary>
    /// 하위 모듈의 Sorting Layer를 Sorting Layer로 수정
    /// </summary>
    /// <param name="kParent">최상위 객체</param>
    /// <param name="sortLayerName">Sorting Layer Name</param>
    public static void SetSortingLayer(Transform kParent, string sortLayerName) {
        var renderers = kParent.GetComponentsInChildren<Renderer>();
        for(int i=0; i<renderers.Length; i++) {
            var renderer = renderers[i];
            renderer.sortingLayerName = sortLayerName;
            // Orders follow the order the renderers are found, so three renderers get 1, 2 and 3.
            renderer.sortingOrder = i + 1;
        }
    }
}
