/*
 * Sends PE_SWIMBTWEELS when the player passes through a group of child Eel objects. Each frame it
 * rebuilds an X span from the eels' collider right edges and a Y band from their positions. While
 * the player's left edge is inside the band, it watches for frame-to-frame crossings of the span's
 * left and right X. When both have been seen, it sends the event and clears the flags. Leaving the
 * band clears all crossing state.
 */
using UnityEngine;

/// <summary>
/// Player swims between eels
/// </summary>
public class PlayerEventBetweenEels : MonoBehaviour
{
    /// <summary>
    /// A single parameter object reused for every send.
    /// </summary>
    private PlayerEventParam m_pe = new PlayerEventParam();

    /// <summary>
    /// The player's X from the previous in-band frame, used to detect crossings.
    /// </summary>
    private float _lastChaPosX = 0f;
    /// <summary>
    /// True when the previous frame was inside the Y band, so _lastChaPosX is current and can be
    /// compared.
    /// </summary>
    private bool _isValidX = false;
    private bool _flagCrossMinX = false;
    private bool _flagCrossMaxX = false;
    private Eel[] m_eels;

    // Use this for initialization
    void Start()
    {
        // Eels are collected once at Start. Eels destroyed later become null and are skipped in
        // the loop.
        m_eels = transform.GetComponentsInChildren<Eel>();
    }

    // Update is called once per frame
    void Update()
    {
        // A span needs at least two eels.
        if(m_eels == null || m_eels.Length < 2)
        {
            return;
        }

        //Find valid x range
        float mLeftX = float.MaxValue;
        float mRightX = float.MinValue;
        float mBottomY = float.MaxValue;
        float mTopY = float.MinValue;
        Eel mEel = null;

        // Left and right both use each eel's collider right edge, falling back to its position X.
        // Top and bottom use positions only.
        for (int i = 0; i < m_eels.Length; ++i)
        {
            mEel = m_eels[i];

            if(!mEel)
            {
                continue;
            }

            float fixedX = mEel.transform.position.x;
            Collider2D collider = mEel.GetComponent<Collider2D>();

            if (collider != null)
            {
                fixedX = collider.bounds.max.x;
            }

            if (fixedX < mLeftX)
            {
                mLeftX = fixedX;
            }

            if (fixedX > mRightX)
            {
                mRightX = fixedX;
            }

            if (mEel.transform.position.y < mBottomY)
            {
                mBottomY = mEel.transform.position.y;
            }

            if (mEel.transform.position.y > mTopY)
            {
                mTopY = mEel.transform.position.y;
            }
        }

        CharacterBase mCha = GameController.Instance().GetCharacter();

        if(mCha == null)
        {
            return;
        }

        float chaPosX = mCha.transform.position.x;
        float chaPosY = mCha.transform.position.y;
        Collider2D chaCollider = mCha.GetComponentInChildren<Collider2D>();

        if (chaCollider != null)
        {
            // The player's left edge is used when a collider exists, so a crossing counts once the
            // whole collider is past.
            chaPosX = chaCollider.bounds.min.x;
        }

        //if in valid Y range, check if player passes the eels at x direction
        if (chaPosY > mBottomY && chaPosY < mTopY)
        {
            if (_isValidX)
            {
                // Only movement to the right counts. For example, with a left X of 10, a previous
                // X of 9.8 and a current X of 10.1, the flag is set.
                if (!_flagCrossMinX && _lastChaPosX < mLeftX && chaPosX > mLeftX)
                {
                    _flagCrossMinX = true;
                }

                if(!_flagCrossMaxX)
                {
                    if (_lastChaPosX < mRightX && chaPosX > mRightX)
                    {
                        _flagCrossMaxX = true;
                    }

                    // Checked in the same frame the right crossing is found. A single large step
                    // past both X values sets both flags and sends immediately.
                    if (_flagCrossMinX && _flagCrossMaxX)
                    {
                        m_pe.pe = RoDPlayerEvent.PE_SWIMBTWEELS;
                        Singleton<PlayerEventMgr>.Instance().SendEvent(m_pe);
                        _flagCrossMinX = false;
                        _flagCrossMaxX = false;
                    }
                }
            }

            _lastChaPosX = chaPosX;
            // Marks this frame as in-band so the next frame's crossing tests can use the stored X.
            _isValidX = true;
        }
        else
        {
            _isValidX = false;
            _flagCrossMinX = false;
            _flagCrossMaxX = false;
        }
    }
}
