/*
 * Plays the transition room's door, light, text and sound effects as its status changes. SetStatus
 * stores the status and, unless the character is already past the room, applies that status's
 * effects: green lights for Revive and OutRoom, red lights and a random hint for InRoom, and
 * back-door motion for Wait and InRoom. Idle runs Reset, which restores idle doors, white lights
 * and the waiting text and hides the black background and revive animation.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class TransformRoom : Room {

    [SerializeField]
    public enum RoomStatus {
        Idle,
        Revive,
        Wait,
        InRoom,
        OutRoom
    }
    public RoomStatus status = RoomStatus.Idle;

    public AudioClip audioDoorOpen;
    public AudioClip audioDoorClose;
    public AudioClip audioLight;
    public AudioClip audioRevive;
    public Text textToShow;
    public Animator door;
    public Animator doorBack;
    public tk2dSprite markLight;
    public tk2dSprite lightBottom;
    public tk2dSprite lightSide;
    public SpriteRenderer blackBG;
    public Animator reviveAnim;
    public ParticleSystem reviveVFX;

    void OnEnable() {
        // Hidden on each enable so the revive door only appears after StartReviveAnimation.
        reviveAnim.gameObject.SetActive(false);
    }

    public override void Reset ()
    {
        base.Reset ();
        door.Play ("RoomDoorIdle");
        doorBack.Play("RoomDoorIdle");
        markLight.color = Color.white;
        // Each colour change is followed by Build so the tk2d sprite regenerates with the new
        // colour.
        markLight.Build();
        lightBottom.color = Color.white;
        lightBottom.Build();
        lightSide.color = Color.white;
        lightSide.Build();
        // The text and black background are optional references; the animators and sprites are
        // used without null checks and must be assigned.
        if (textToShow != null) {
			textToShow.text = TextHelper.Text ("TXT_TRANSITION_DOOR_WAITING");
        }
        if (blackBG != null) {
            blackBG.gameObject.SetActive(false);
        }
        reviveAnim.gameObject.SetActive(false);
    }

    public void ShowBlackBG() {
        if (blackBG != null) {
            blackBG.gameObject.SetActive(true);
        }
    }

    public void SetStatus(RoomStatus currentStatus) {
        // The status is saved before the distance check, so it changes even when no effect is
        // played.
        status = currentStatus;
        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        // Example: with the room at X 10 and the character at X 12.5, 12.5 > 12 and the method
        // returns before any visual or sound change.
        if (character.transform.position.x > transform.position.x + 2f) {
            return;
        }

        // info may be null; the ads tip is only touched when it exists and
        // Global.HasVideoInEndPanel is set.
        UIInfo info = SingletonBehaviour<UIManager>.Instance().InfoUI();

        switch (status) {
            case RoomStatus.Idle: {
                // Idle reuses Reset, which also runs the base Room reset.
                Reset();
                break;
            }
            case RoomStatus.Revive: {
                    markLight.color = Color.green;
                    markLight.Build();
                    lightBottom.color = Color.green;
                    lightBottom.Build();
                    lightSide.color = Color.green;
                    lightSide.Build();
                    if (textToShow != null)
                    {
                        textToShow.text = TextHelper.Text("TXT_REVIVING");
                    }
                    SingletonBehaviour<AudioManager>.Instance().Play(audioRevive, transform);
                    if (Global.HasVideoInEndPanel && info != null)
                    {
                        // The revive-ads tip shown here is hidden again in OutRoom.
                        info.m_showReviveAdsTip.gameObject.SetActive(true);
                    }
                    break;
                }
            case RoomStatus.Wait:
                {
                    // Wait opens only the back door; the front door is left as it was.
                    doorBack.Play("RoomDoorOpen");
                    SingletonBehaviour<AudioManager>.Instance().Play(audioDoorOpen, transform);
                    break;
                }
            case RoomStatus.InRoom:
                {
                    doorBack.Play("RoomDoorClose");
                    markLight.color = Color.red;
                    markLight.Build();
                    lightBottom.color = Color.red;
                    lightBottom.Build();
                    lightSide.color = Color.red;
                    lightSide.Build();
                    if (textToShow != null)
                    {
                        int maxHintWords = 25;
                        // The integer overload of Random.Range excludes the upper bound, so
                        // randomNum is 0 to 24 and the key suffix runs 1 to 25, e.g. 0 gives
                        // TXT_TRANSITION_DOOR_TEXT1.
                        int randomNum = UnityEngine.Random.Range(0, maxHintWords);
                        textToShow.text = TextHelper.Text("TXT_TRANSITION_DOOR_TEXT" + (randomNum + 1));
                    }
                    // The character is set to a looping stand animation while shut inside.
                    SingletonBehaviour<GameController>.Instance().GetCharacter().SetAnimation("stand", true);
                    SingletonBehaviour<AudioManager>.Instance().Play(audioDoorClose, transform);
                    break;
                }
            case RoomStatus.OutRoom:
                {
                    if (Global.HasVideoInEndPanel && info != null)
                    {
                        info.m_showReviveAdsTip.gameObject.SetActive(false);
                    }
                    markLight.color = Color.green;
                    markLight.Build();
                    lightBottom.color = Color.green;
                    lightBottom.Build();
                    lightSide.color = Color.green;
                    lightSide.Build();
                    SingletonBehaviour<AudioManager>.Instance().Play(audioLight, transform);
                    // The front door opens 0.3 seconds after the light sound, through
                    // DelayOpenDoor.
                    Invoke("DelayOpenDoor", 0.3f);
                    break;
                }
        }
    }

    /// <summary>
    /// Called by name through Invoke from OutRoom, so renaming it would silently break that call.
    /// </summary>
    void DelayOpenDoor() {
        SingletonBehaviour<AudioManager>.Instance().Play(audioDoorOpen, transform);
        door.Play("RoomDoorOpen");
    }

    public void StartReviveAnimation() {
        // Shows the revive animator that Reset and OnEnable hide, then plays its door clip.
        reviveAnim.gameObject.SetActive(true);
        reviveAnim.Play("RoomReviveDoor");
    }

    public void PlayReviveVFX() {
        // Without an assigned VFX this call does nothing.
        if (reviveVFX != null) {
            reviveVFX.Play();
        }
    }
}
