// The prefabs of the meta screens and popups: room selection and gacha, the room gallery's doors, the
// character gacha, the character screens, the trial offer, and the tube and head of the characters' scroll.
using System;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

public static class UIMetaPrefabs
{
    public static void Provide()
    {
        Resources.Provide("UIRooms", Rooms());
        Resources.Provide("UIRoomGacha", RoomGacha());
        Resources.Provide("UIGachaCharacter", GachaCharacter());
        Resources.Provide("UICharacterInfo", CharacterInfo());
        Resources.Provide("UINewCharacterScreen", NewCharacter());
        Resources.Provide("UITrialPurchaseScreen", TrialPurchase());
        Resources.Provide(UICharTube.CHAR_TUBE_SRC_PATH, CharCylinder());
        GameObject head = Prefab.Root("CharacterHead");
        head.AddComponent<tk2dSprite>();
        Resources.Provide(UICharTube.CHAR_HEAD_SRC_PATH, head);
    }

    // 选房间: one cell a room (made from the grid's first child), the selected room's name, level and
    // controls, the cheat lock/unlock of the selected room or of all, and back to the main room
    static GameObject Rooms()
    {
        GameObject root = Prefab.Root("UIRooms");
        UIRooms rooms = root.AddComponent<UIRooms>();
        GameObject grid = Prefab.Child(Prefab.Child(Prefab.Child(root, "ItemsView"), "ScrollView"), "ItemsGrid");
        Prefab.Place(grid, 360f, 760f, 720f, 680f);
        grid.AddComponent<GridLayoutGroup>().cellSize = new Vector2(140f, 140f);
        GameObject cell = Prefab.Child(grid, "Cell");
        Prefab.Place(cell, 360f, 760f, 140f, 140f);
        cell.AddComponent<Image>();
        CellRoom cellRoom = cell.AddComponent<CellRoom>();
        Prefab.Set(cellRoom, "m_uiRooms", rooms);
        UnityEventTools.AddPersistentListener(cell.AddComponent<Button>().onClick, cellRoom.Click);

        Texts(rooms, root, "m_textKeyCount", "m_textCoinCount", "m_textInfo", "m_textItemName", "m_textItemLevel", "m_textItemControls");
        Button cheat = Prefab.Button(root, "BtnCheatUnlock", 560f, 300f, 240f, 100f, rooms.ClickCheatUnlock);
        Prefab.Text(cheat.gameObject, "Text");
        Prefab.Set(rooms, "m_btnCheatUnlock", cheat.gameObject);
        Prefab.Button(root, "BtnUnlockAll", 160f, 300f, 240f, 100f, rooms.UnlockAll);
        Prefab.Button(root, "BtnRoomsBack", 80f, 1200f, 120f, 100f, rooms.ClickBtnBack);
        return root;
    }

    // the doors of the room gallery, put into the main room's gallery once the rooms are provided
    public static void ProvideDoorsScreen()
    {
        GameObject mainRoom = Resources.Load("Rooms/MainRoom") as GameObject;
        RoomGallery gallery = mainRoom != null ? mainRoom.GetComponentInChildren<RoomGallery>(true) : null;
        if (gallery != null)
        {
            // built while the room is inactive and handed over again, so its scripts wake only in copies
            mainRoom.SetActive(false);
            DoorsScreen(gallery.gameObject);
            Resources.Provide("Rooms/MainRoom", mainRoom);
            mainRoom.SetActive(true);
        }
    }

    // 种子门 (csDoorsScreen, in world units): one door a room in a scroll, four blank ones at each end;
    // the door in the stage's rectangle is staged, grown and shown with its room's info
    static void DoorsScreen(GameObject gallery)
    {
        GameObject door = Prefab.Root("ScrollDoor");
        Prefab.Place(door, 0f, 0f, 2f, 3f);
        csScrollDoor scrollDoor = door.AddComponent<csScrollDoor>();
        Prefab.Set(scrollDoor, "ImageDoor", door.AddComponent<Image>());
        Prefab.Set(scrollDoor, "ImageClaw", Prefab.Child<Image>(door, "Claw"));

        GameObject screen = Prefab.Child(gallery, "DoorsScreen");
        csDoorsScreen doors = screen.AddComponent<csDoorsScreen>();
        Prefab.Set(doors, "ScrollDoor", door);
        Prefab.Set(doors, "VFXGachaNew", Prefab.Child<ParticleSystem>(screen, "VFXGachaNew"));
        Prefab.Set(doors, "VFXGachaUpgrade", Prefab.Child<ParticleSystem>(screen, "VFXGachaUpgrade"));
        // a canvas seen by the main camera; a swipe on the view (as high as the doors, clear of the main
        // screen's buttons) drags the doors sideways
        screen.AddComponent<Canvas>();
        screen.AddComponent<RenderOnMainCamera>();
        GameObject view = Prefab.Child(screen, "ScrollView");
        Prefab.Place(view, gallery.transform.position.x, gallery.transform.position.y, 12f, 3f);
        view.AddComponent<Image>();
        view.AddComponent<RectMask2D>();
        ScrollRect scroll = view.AddComponent<ScrollRect>();
        scroll.vertical = false;
        GameObject content = Prefab.Child(view, "Content");
        // the scroll at its start (the last blank door in the stage); a staged door grows 1.5 times,
        // so the doors are spaced for it to stay clear of its neighbours
        scroll.content = Prefab.Place(content, view.transform.position.x + 41f, view.transform.position.y, 100f, 3f);
        GridLayoutGroup grid = content.AddComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(2f, 3f);
        grid.spacing = new Vector2(1f, 0f);
        // where the scroll brings the door it goes to
        GameObject stageRect = Prefab.Child(view, "StageRect");
        Prefab.Set(doors, "StageRect", Prefab.Place(stageRect, view.transform.position.x + 1f, view.transform.position.y, 2.8f, 4f));

        csDoorStage stage = Prefab.Child<csDoorStage>(stageRect, "Stage");
        stage.gameObject.AddComponent<AudioSource>();
        Prefab.Set(stage, "ScrollDoor", door);
        csDoorInfo info = Prefab.Child<csDoorInfo>(screen, "DoorInfo");
        Texts(info, info.gameObject, "TextRoomName", "TextRoomDesc", "TextActionType", "TextLevelNumber", "TextLevelDesc");
        Image[] levels = new Image[RoomManager.MAX_ROOM_LEVEL];
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i] = Prefab.Child<Image>(info.gameObject, "Level" + (i + 1));
        }
        Prefab.Set(info, "ImageLevelIcons", levels);
        Prefab.Set(stage, "ScriptDoorInfo", info);
    }

    // 房间扭蛋: the spin (its animator flashed by the banner's animation) and the door that drops on
    // the floor when a room is drawn
    static GameObject RoomGacha()
    {
        GameObject root = Prefab.Root("UIRoomGacha");
        UIRoomGacha gacha = root.AddComponent<UIRoomGacha>();
        Texts(gacha, root, "m_textCost", "m_textCoin", "m_textRoomName");
        Prefab.Set(gacha, "m_soundSpin", new AudioClip { name = "Spin" });
        Button spin = Prefab.Button(root, "BtnRoomGachaSpin", 360f, 240f, 300f, 140f, gacha.ClickBtnSpin);
        Button back = Prefab.Button(root, "BtnRoomGachaBack", 80f, 1200f, 120f, 100f, gacha.ClickBtnBack);

        UIBannerRoomGacha banner = Prefab.Child<UIBannerRoomGacha>(root, "BannerRoomGacha");
        banner.fxFirework = Prefab.Child<ParticleSystem>(banner.gameObject, "Firework");
        banner.animButton = spin.gameObject.AddComponent<Animator>();
        banner.audioSource = banner.gameObject.AddComponent<AudioSource>();

        GameObject door = Prefab.Child(root, "DropDoor", 360f, 700f);
        door.AddComponent<Rigidbody2D>();
        door.AddComponent<BoxCollider2D>();
        UIDropDoor dropDoor = door.AddComponent<UIDropDoor>();
        dropDoor.m_host = gacha;
        Prefab.Set(gacha, "m_dropDoor", dropDoor);
        // the tutorial's first room draw (unlock a new room), done as the drawn door shows: back with it
        Prefab.Set(door.AddComponent<TutorialUnlockNewRoom>(), "m_back", back);
        Prefab.Child(root, "Floor", 360f, 600f).AddComponent<BoxCollider2D>().size = new Vector2(720f, 1f);
        return root;
    }

    // 角色扭蛋 (the gold gacha): the spin, the drawn character's popup with its photo and its play
    // and spin-again buttons, the ten-spin result popup, and the tutorial's first spin
    static GameObject GachaCharacter()
    {
        GameObject root = Prefab.Root("UIGachaCharacter");
        UIGacha gacha = root.AddComponent<UIGacha>();
        Texts(gacha, root, "m_textCost", "m_textCurrency", "m_textResultName");
        Prefab.Set(gacha, "m_soundSpin", new AudioClip { name = "Spin" });
        Prefab.Button(root, "BtnGachaSpin", 360f, 240f, 300f, 140f, gacha.ClickBtnSpin);
        Button back = Prefab.Button(root, "BtnGachaBack", 80f, 1200f, 120f, 100f, gacha.ClickBtnBack);

        UIPopupGachaChar popup = Prefab.Child<UIPopupGachaChar>(root, "PopupGachaChar");
        Prefab.Place(popup.gameObject, 360f, 640f, 720f, 1280f);
        popup.photoObj = Prefab.Child(popup.gameObject, "Photo");
        Prefab.Set(gacha, "m_photo", popup.photoObj.AddComponent<Image>());
        Prefab.Set(gacha, "m_popupChar", popup);
        popup.btnPlay = Prefab.Button(popup.gameObject, "BtnGachaPlay", 360f, 400f, 300f, 140f, gacha.ClickBtnPlay).gameObject;
        popup.btnSpin = Prefab.Button(popup.gameObject, "BtnGachaSpinAgain", 360f, 240f, 300f, 140f, gacha.ClickBtnSpin).gameObject;
        popup.btnSpin.AddComponent<Animator>();
        popup.btnShare = Prefab.Child(popup.gameObject, "Share");
        popup.btnShare.AddComponent<Animator>();

        UIPopupGachaChars chars = Prefab.Child<UIPopupGachaChars>(root, "PopupGachaChars");
        chars.charsGOList = new GameObject[10];
        for (int i = 0; i < chars.charsGOList.Length; i++)
        {
            chars.charsGOList[i] = Prefab.Child(chars.gameObject, "Char" + i);
            chars.charsGOList[i].AddComponent<tk2dSprite>();
            Prefab.Text(chars.charsGOList[i], "Name");
        }
        Prefab.Set(chars, "m_btnConfirm", Prefab.Button(chars.gameObject, "BtnGachaCharsOK", 360f, 160f, 300f, 120f, chars.OnClickButtonConfirm));
        Prefab.Set(gacha, "m_popupChars", chars);

        // the tutorial's first spin (make a minion): no way back, and the play button in the middle
        TutorialMakeAMinion lesson = root.AddComponent<TutorialMakeAMinion>();
        Prefab.Set(lesson, "m_hiddenGameObjects", new[] { back.gameObject });
        Prefab.Set(lesson, "m_buttonPlayNewCharacter", popup.btnPlay.transform);
        return root;
    }

    // 角色信息 (UICharacters' info button)
    static GameObject CharacterInfo()
    {
        GameObject root = Prefab.Root("UICharacterInfo");
        UICharactersInfo info = root.AddComponent<UICharactersInfo>();
        Texts(info, root, "m_textName", "m_textLevel", "m_textBonus", "m_textColdDown", "m_textReviveCost");
        Prefab.Set(info, "m_imageCharacter", Prefab.Child<Image>(root, "Character"));
        Prefab.Button(root, "BtnInfoBack", 80f, 1200f, 120f, 100f, info.ClickBtnBack);
        return root;
    }

    // 新角色 (UICharacters' cheat unlock)
    static GameObject NewCharacter()
    {
        GameObject root = Prefab.Root("UINewCharacterScreen");
        NewCharacterScreen screen = root.AddComponent<NewCharacterScreen>();
        Texts(screen, root, "m_textName");
        Prefab.Set(screen, "m_imageCharacter", Prefab.Child<Image>(root, "Character"));
        Prefab.Button(root, "BtnNewCharacterOK", 360f, 240f, 300f, 140f, screen.ClickBtnOK);
        return root;
    }

    // 试用角色的购买: the trial character runs on its stand; buy it, or go on to the game over
    static GameObject TrialPurchase()
    {
        GameObject root = Prefab.Root("UITrialPurchaseScreen");
        UITrialPurchaseScreen screen = root.AddComponent<UITrialPurchaseScreen>();
        screen.tParent = Prefab.Child(root, "Character", 360f, 700f).transform;
        screen.textTip = Prefab.Text(root, "Tip");
        screen.textPrice = Prefab.Text(root, "Price");
        screen.preBuyButton = Prefab.Button(root, "BtnTrialBuy", 360f, 400f, 300f, 140f, screen.OnClickBuy).gameObject;
        screen.behindBuyButton = Prefab.Child(root, "Bought");
        Prefab.Button(root, "BtnTrialNext", 360f, 200f, 300f, 120f, screen.OnClickBtnNext);
        return root;
    }

    // the characters' scroll tube (CharsScroll, CharStage): the glass, the cover and star background
    // by rarity, the level or cooldown text, the character's place, and its button
    static GameObject CharCylinder()
    {
        GameObject root = Prefab.Root("CharCylinder");
        UICharTube tube = root.AddComponent<UICharTube>();
        tube.m_collider = root.AddComponent<BoxCollider>();
        Prefab.Set(tube, "m_button", Prefab.Button(root, "BtnTube", 0f, 1f, 2f, 3f, tube.OnButtonClick));
        Prefab.Set(tube, "m_cooldownText", Prefab.Text(root, "Level"));
        tube.starbackground = Prefab.Child<SpriteRenderer>(root, "StarBG");
        tube.StarBG = new Sprite[3]; // rarity 1..3
        Prefab.Set(tube, "m_cylinderCoverRenderer", Prefab.Child<SpriteRenderer>(root, "Cover"));
        Prefab.Set(tube, "m_cylinderCoverByRarity", new Sprite[3]);
        tube.m_backGlassNode = Prefab.Child(root, "BackGlassNode").transform;
        tube.m_backGlassSR = Prefab.Child<SpriteRenderer>(tube.m_backGlassNode.gameObject, "BackGlass");
        tube.m_frontGlassSR = Prefab.Child<SpriteRenderer>(root, "FrontGlass");
        Prefab.Set(tube, "m_vfxSparks", Prefab.Child<ParticleSystem>(root, "VfxSparks"));
        Type offsets = typeof(UICharTube).GetField("m_offsetXCharacter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).FieldType;
        Prefab.Set(tube, "m_offsetXCharacter", Array.CreateInstance(offsets.GetElementType(), 0));
        Prefab.Child(root, "CharPos", -0.2f, 0.6f);
        return root;
    }

    // a Text child for each named Text field of the script
    static void Texts(Component script, GameObject root, params string[] fields)
    {
        foreach (string field in fields)
        {
            Prefab.Set(script, field, Prefab.Text(root, field.StartsWith("m_") ? field.Substring(2) : field));
        }
    }
}
