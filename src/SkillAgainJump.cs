/*
 * Grants a limited number of extra mid-air jumps. AgainJump spends one use while m_times is below
 * m_jumpTimes, and JumpTimesReset sets the count back to zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillAgainJump : SkillBase {

    public float m_jumpForce = 10f;
    public int m_jumpTimes = 1;

    [SerializeField]
    private AudioClip m_audioThirdJump;

    /// <summary>
    /// IsEffectiveNextRoom reports true only for these room types.
    /// </summary>
    protected List<RoomManager.RoomType> m_effectiveRooms = new List<RoomManager.RoomType> { 
        RoomManager.RoomType.LASER_ROOM ,
        RoomManager.RoomType.ICE_ROOM,
        RoomManager.RoomType.ART_GALLERY_ROOM
    };

    /// <summary>
    /// Counts the jumps used since the last JumpTimesReset.
    /// </summary>
    protected int m_times = 0;

    public void AgainJump()
    {
        if(!IsCanJump())
        {
            return;
        }

        m_times++;
        // Clearing vertical velocity first gives the same jump whether the body is falling or
        // rising.
        GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 0f);
        // Scaling the impulse by mass makes the upward velocity change equal m_jumpForce, for
        // example 10 units per second at any mass.
        gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.up * m_jumpForce * gameObject.GetComponent<Rigidbody2D>().mass, ForceMode2D.Impulse);

        SingletonBehaviour<AudioManager>.Instance().Play(m_audioThirdJump, transform);

        GameObject boosterExplode = Instantiate(Resources.Load("VFX/againjump")) as GameObject;
        if (boosterExplode != null)
        {
            boosterExplode.transform.position = transform.position + Vector3.up * 0.5f;
            boosterExplode.GetComponent<ParticleSystem>().Play();
            Destroy(boosterExplode, 0.2f);
        }
    }

    public bool IsCanJump()
    {
        if(m_times < m_jumpTimes)
        {
            return true;
        }

        return false;
    }

    public void JumpTimesReset()
    {
        m_times = 0;
    }


    public override bool IsEffectiveNextRoom(RoomManager.RoomType roomType)
    {
        if(m_effectiveRooms.Contains(roomType))
        {
            return true;
        }

        return false;
    }
}
