/*
 * A single door cell that shows its room's sprite and lock tint and animates its scale when
 * staged. Stage sets a grow flag that animScale, run from Update, follows toward scale 1.5. When
 * the door reaches that scale it hides its own images and asks its csDoorStage to create the
 * enlarged copy. Unstage sets a shrink flag back to scale 1, has the stage destroy that copy,
 * re-enables the images and refreshes the door.
 */
using UnityEngine;
using UnityEngine.UI;

public class csScrollDoor : MonoBehaviour {
    [SerializeField]
    private Image ImageDoor;

    [SerializeField]
    private Image ImageClaw;

    private int roomid_;
    private int indexInScroll_ = 0;

    private csDoorStage _stage;
    private bool _onStage = false;

    private bool _animScaleOn = false;
    private bool _animScaleOff = false;

    [SerializeField]
    private float DoorScaleSpeedMultiplier = 0.4f;

    public int IndexInScroll {
        get { return indexInScroll_; }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        animScale();
	}

    public void SetIndexInScroll(int indexInScroll) {
        indexInScroll_ = indexInScroll;
    }
    
    public int RoomID() {
        return roomid_;
    }

    public void SetRoomID(int rid) {
        roomid_ = rid;
        Refresh();
    }

    /// <summary>
    /// Used on the copy created by csDoorStage: it marks the copy as on stage, so Refresh picks the
    /// gacha door sprite, without starting any scale animation.
    /// </summary>
    public void SetStageRoomID(int rid) {
        roomid_ = rid;
        _onStage = true;
        Refresh();
    }

    public void Refresh() {
        // A room ID unknown to RoomManager leaves the sprite and colour as they were.
        RoomManager.RoomInfo room = Singleton<RoomManager>.Instance().GetRoomInfo(roomid_);
        if (room == null) {
            return;
        }

        if (_onStage) {
            if (ImageDoor != null) {
                ImageDoor.overrideSprite = Resources.Load(room.UIGachaDoorPath_, typeof(Sprite)) as Sprite;
            }
        } else {
            if (ImageDoor != null) {
                ImageDoor.overrideSprite = Resources.Load(room.uiCloseDoor_, typeof(Sprite)) as Sprite;
            }
        }

        // Unlocked rooms are tinted white and locked rooms dark grey at 0.2 per channel.
        if (room.m_isUnlocked) {
            if (ImageDoor != null) {
                Color white = new Color(1f, 1f, 1f);
                ImageDoor.color = white;
            }
        } else {
            if (ImageDoor != null) {
                Color black = new Color(0.2f, 0.2f, 0.2f);
                ImageDoor.color = black;
            }
        }
    }

    public void Stage(csDoorStage stage) {
        _stage = stage;

        // Only the first Stage call starts the grow animation; a repeated call just updates the
        // stored stage.
        if (!_onStage) {
            _onStage = true;
            _animScaleOn = true;
            _animScaleOff = false;
            OnStage();
        }
    }

    public void Unstage() {
        if (_onStage) {
            _onStage = false;
            _animScaleOn = false;
            _animScaleOff = true;
            OffStage();
        }
    }

    private void animScale() {
        if (_animScaleOn) {
            Vector3 target = Vector3.one * 1.5f;
            // MoveTowards moves at most DoorScaleSpeedMultiplier in vector length per frame, so
            // the speed depends on frame rate. Example: from (1,1,1) with 0.4, each axis gains
            // about 0.23, giving 1.23, then 1.46, then exactly 1.5 on the third frame.
            target = Vector3.MoveTowards(transform.localScale, target, DoorScaleSpeedMultiplier);
            transform.localScale = target;
            if (transform.localScale.x >= 1.5f) {
                _animScaleOn = false;
                OnScaleOnAnimDone();
            }
        } else if (_animScaleOff) {
            Vector3 target = Vector3.one;
            // Shrinking uses a fixed 0.4 step. MoveTowards lands exactly on Vector3.one, so the
            // exact Equals test ends the animation.
            target = Vector3.MoveTowards(transform.localScale, target, 0.4f);
            transform.localScale = target;
            if (transform.localScale.Equals(Vector3.one)) {
                _animScaleOff = false;
            }
        }
    }

    void OnStage() {
    }

    void OffStage() {
        // Depends on _stage having been set by an earlier Stage call.
        _stage.DestroyStagedDoor();

        Image[] imgs = GetComponentsInChildren<Image>();
        foreach (Image img in imgs) {
            img.enabled = true;
        }

        Refresh();
    }

    //~ 刚变大时，就该做的事情
    void OnScaleOnAnimDone() {
        Image[] imgs = GetComponentsInChildren<Image>();
        foreach (Image img in imgs) {
            img.enabled = false;
        }

        if (_stage != null) {
            _stage.CreateStagedDoor();
        }
    }
}
