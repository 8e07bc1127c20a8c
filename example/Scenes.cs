// The host's scenes, built in code as the Unity scenes and prefabs would hold them: only the
// objects, components and references that the scripts look up or bind. Art and sound are blank
// placeholders. Prefabs wait under an inactive "Prefabs" object, as in-scene templates.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using halloween;

/// <summary>
/// Each builder below clears popups, then creates its objects and fills component fields by hand
/// where the editor would have serialized them; a builder is reached only through the name it is
/// given in Register.
/// </summary>
public static class Scenes
{
    /// <summary>The popup prefabs of the scene loaded last, for the open command.</summary>
    public static readonly Dictionary<string, GameObject> popups = new Dictionary<string, GameObject>();

    public static void Register()
    {
        // Only "Game" and "Main" map to builders whose names differ from the scene name: GameScene
        // and MainScene.
        Engine.RegisterScene("Common", Common);
        Engine.RegisterScene("Intro", Intro);
        Engine.RegisterScene("Title", Title);
        Engine.RegisterScene("Level", Level);
        Engine.RegisterScene("Game", GameScene);
        Engine.RegisterScene("Main", MainScene);
    }

    // ------------------------------------------------------------ helpers

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays is false, so the child keeps its default local position, rotation and
        // scale and sits at the parent's origin.
        if (parent != null) go.transform.SetParent(parent, false);
        // Activation is set after parenting; an object left active still counts as inactive in the
        // hierarchy while its parent, such as the Prefabs root, is inactive.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Creates the object through Obj and returns the single component of type T added to it;
    /// callers reach the object through the component's gameObject or transform.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new() =>
        Obj(name, parent, active).AddComponent<T>();

    static Text Txt(string name, Transform parent, string text = "", bool active = true)
    {
        Text t = Add<Text>(name, parent, active);
        t.text = text;
        return t;
    }

    static Sprite Blank(string name)
    {
        // A 1 by 1 texture with a full-size rect and a centered pivot gives a valid but empty
        // sprite.
        Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
        // The placeholders are otherwise identical, so the name is the only thing that tells them
        // apart.
        s.name = name;
        return s;
    }

    static Sprite[] Blanks(string name, int count)
    {
        Sprite[] list = new Sprite[count];
        // Each name gets its index as a suffix, so Blanks("icon", 3) gives icon0, icon1 and icon2.
        for (int i = 0; i < count; i++) list[i] = Blank(name + i);
        return list;
    }

    static AudioClip[] Clips(Type kinds)
    {
        // Enum.GetNames orders names by underlying value, so clip i belongs to the member whose
        // value is i when the values run from zero without gaps; SoundManager indexes these arrays
        // by the cast enum value.
        string[] names = Enum.GetNames(kinds);
        AudioClip[] clips = new AudioClip[names.Length];
        // Each clip is one sample long, mono, 44100 Hz, not streamed, and named after its enum
        // member.
        for (int i = 0; i < names.Length; i++) clips[i] = AudioClip.Create(names[i], 1, 1, 44100, false);
        return clips;
    }

    static Transform Canvas(string name = "Canvas")
    {
        GameObject go = Obj(name);
        // Adding the Canvas component is what turns the transform into a RectTransform, and the
        // cast that follows relies on that; every canvas gets a portrait 720 by 1280 size.
        go.AddComponent<Canvas>();
        ((RectTransform)go.transform).sizeDelta = new Vector2(720f, 1280f);
        return go.transform;
    }

    /// <summary>
    /// Obj is called with active false here, so every template placed under this root stays
    /// inactive in the hierarchy.
    /// </summary>
    static Transform Prefabs() => Obj("Prefabs", null, false).transform;

    static T Popup<T>(string name, Transform prefabs) where T : Component, new()
    {
        T popup = Add<T>(name, prefabs);
        // A later popup with the same name replaces the earlier entry instead of adding a second
        // one.
        popups[name] = popup.gameObject;
        return popup;
    }

    // ------------------------------------------------------------ scenes

    static void Common()
    {
        popups.Clear();
        // UModule, IgaManager, ShareManager and NativeMgr are all added to this one object.
        GameObject module = Obj("UModule");
        UModule scriptModule = module.AddComponent<UModule>();
        module.AddComponent<IgaManager>();
        module.AddComponent<ShareManager>();
        module.AddComponent<NativeMgr>();

        Add<ADInfo>("ADInfo");
        Add<MySavedGame>("MySavedGame");

        SoundManager sound = Add<SoundManager>("SoundManager");
        // There are two sources on one object: the looping one becomes audioBGM for music, and the
        // other becomes audioEffect, which PlayEffect uses for one-shots.
        sound.audioBGM = sound.gameObject.AddComponent<AudioSource>();
        sound.audioBGM.loop = true;
        sound.audioEffect = sound.gameObject.AddComponent<AudioSource>();
        sound.clipBGM = Clips(typeof(enumBgm));
        sound.clipEffect = Clips(typeof(enumSound));

        ToastManager toast = Add<ToastManager>("ToastManager");
        // The toast starts inactive; ToastManager.ShowToast turns it on and hides it again after
        // its timer. The Text sits on the toast object itself, so it hides along with it.
        toast.objToast = Obj("Toast", toast.transform, false);
        toast.txtToast = toast.objToast.AddComponent<Text>();

        SpriteManager sprites = Add<SpriteManager>("SpriteManager");
        // The array is sized so that index (int)enumBubbleKind.item_wheel is the last valid entry.
        sprites.sprBubble = Blanks("bubble", (int)enumBubbleKind.item_wheel + 1);

        Transform canvas = Canvas();
        // The loader starts inactive under the canvas, and UModule receives its GameObject, not
        // the component.
        SceneLoader loader = Add<SceneLoader>("SceneLoader", canvas, false);
        loader.imgProgress = Add<Image>("Progress", loader.transform);
        loader.imgProgress.fillAmount = 0f;
        loader.txtLoading = Txt("Loading", loader.transform);
        scriptModule.objSceneLoader = loader.gameObject;
    }

    static void Intro()
    {
        popups.Clear();
        Transform canvas = Canvas("CanvasMiddle");
        IntroManager intro = Add<IntroManager>("IntroManager", canvas);
        // Nine monsters stand in a row 80 units apart at y -200: i = 0 is at x -320 and i = 8 is
        // at x 320.
        intro.scriptMonster = new Monster[9];
        for (int i = 0; i < intro.scriptMonster.Length; i++)
        {
            intro.scriptMonster[i] = Add<Monster>("Monster" + i, canvas);
            intro.scriptMonster[i].transform.localPosition = new Vector3(-320f + 80f * i, -200f, 0f);
        }
        // The dialog starts hidden; its text and icon are its children, so they show and hide with
        // it.
        intro.objDialog = Obj("Dialog", canvas, false);
        intro.txtDialog = Txt("DialogText", intro.objDialog.transform);
        intro.imgIcon = Add<Image>("DialogIcon", intro.objDialog.transform);
        intro.sprIcons = Blanks("icon", 9);
    }

    static void Title()
    {
        popups.Clear();
        // A canvas is created but not used as a parent; both saved-game popups below sit at the
        // scene root, inactive, and neither is registered in popups.
        Canvas();
        HistoryManager history = Add<HistoryManager>("HistoryManager");

        PopSavedGame load = Add<PopSavedGame>("PopSavedGame", null, false);
        load.txtDataInfo = Txt("DataInfo", load.transform);
        load.txtSavedDate = Txt("SavedDate", load.transform);
        load.txtQuestion = Txt("Question", load.transform, "Load the saved game?");
        load.txtBtnCancel = Txt("Cancel", load.transform, "Cancel");
        load.txtBtnOk = Txt("Ok", load.transform, "OK");
        history.popSavedGameForLoad = load.gameObject;

        GoogleSavedGameSave save = Add<GoogleSavedGameSave>("GoogleSavedGameSave", null, false);
        save.txtPlayTime = Txt("PlayTime", save.transform);
        save.txtPlayTimeLocal = Txt("PlayTimeLocal", save.transform);
        history.popSavedGameForSave = save.gameObject;
    }

    static void MainScene()
    {
        popups.Clear();
        Transform canvas = Canvas();
        RankManager rank = Add<RankManager>("RankManager", canvas);
        rank.imgUser = Add<Image>("UserImage", rank.transform);
        rank.txtUserRank = Txt("UserRank", rank.transform);
        rank.txtUserName = Txt("UserName", rank.transform);
        rank.txtUserScore = Txt("UserScore", rank.transform);
        // Ten rows, matching the RANK_COUNT scores that MyGoogle.GetRankTen loads into rankTop.
        const int ROWS = 10;
        rank.imgRanker = new Image[ROWS];
        rank.txtRankerRank = new Text[ROWS];
        rank.txtRankerName = new Text[ROWS];
        rank.txtRankerScore = new Text[ROWS];
        for (int i = 0; i < ROWS; i++)
        {
            // Each row keeps its Image on the row object itself, with rank, name and score texts
            // as children; the four arrays share the index i.
            Transform row = Obj("Rank" + i, rank.transform).transform;
            rank.imgRanker[i] = row.gameObject.AddComponent<Image>();
            rank.txtRankerRank[i] = Txt("Rank" + i + "Rank", row);
            rank.txtRankerName[i] = Txt("Rank" + i + "Name", row);
            rank.txtRankerScore[i] = Txt("Rank" + i + "Score", row);
        }
    }

    static void Level()
    {
        popups.Clear();
        Transform canvas = Canvas();
        LevelManager level = Add<LevelManager>("LevelManager", canvas);
        level.txtHeart = Txt("Heart", level.transform);
        level.txtCoin = Txt("Coin", level.transform);
        level.txtSpin = Txt("Spin", level.transform);

        // The tooltip is a sibling of LevelManager on the same canvas, with color, pattern and
        // remaining-count children.
        Tooltip tooltip = Add<Tooltip>("Tooltip", canvas);
        tooltip.imgColor = Add<Image>("TooltipColor", tooltip.transform);
        tooltip.imgPattern = Add<Image>("TooltipPattern", tooltip.transform);
        tooltip.txtRemain = Txt("TooltipRemain", tooltip.transform);

        Transform prefabs = Prefabs();

        // ShopConfirm is a template under Prefabs but does not go through Popup, so it is missing
        // from popups and reachable only through shop.popConfirm.
        ShopConfirm confirm = Add<ShopConfirm>("ShopConfirm", prefabs);
        confirm.objItems = new GameObject[D.ITEM_KIND];
        // One text per item index, with its text taken from D.SHOP_ITEM_NAME at that index, so
        // that array needs at least D.ITEM_KIND entries.
        for (int i = 0; i < D.ITEM_KIND; i++) confirm.objItems[i] = Txt("ConfirmItem" + i, confirm.transform, D.SHOP_ITEM_NAME[i]).gameObject;

        ShopPopup shop = Popup<ShopPopup>("ShopPopup", prefabs);
        shop.popConfirm = confirm.gameObject;
        shop.items = new ShopItem[D.ITEM_KIND];
        for (int i = 0; i < D.ITEM_KIND; i++)
        {
            ShopItem item = shop.items[i] = Add<ShopItem>("ShopItem" + i, shop.transform);
            item.txtItem = Txt("ShopItem" + i + "Name", item.transform);
            item.txtItemDesc = Txt("ShopItem" + i + "Desc", item.transform);
            item.txtPrice = Txt("ShopItem" + i + "Price", item.transform);
        }

        SpinPopup spin = Popup<SpinPopup>("SpinPopup", prefabs);
        spin.txtSpinCount = Txt("SpinCount", spin.transform);
        spin.txtRemainVideoCount = Txt("RemainVideoCount", spin.transform);
        spin.scriptWheel = Add<SpinWheel>("SpinWheel", spin.transform);
        // The result panel starts inactive and is held by the wheel's scriptResult, not by the
        // spin popup.
        SpinResult result = spin.scriptWheel.scriptResult = Add<SpinResult>("SpinResult", spin.transform, false);
        string[] wheelItems = Enum.GetNames(typeof(enumWheelItem));
        result.objItems = new GameObject[wheelItems.Length];
        // One object per enumWheelItem name in Enum.GetNames order, so objItems[i] is labelled
        // with the member whose value is the i-th smallest.
        for (int i = 0; i < wheelItems.Length; i++) result.objItems[i] = Txt("Result_" + wheelItems[i], result.transform, wheelItems[i]).gameObject;
        result.resultFail = Txt("ResultFail", result.transform, "Try again!").gameObject;
        result.resultSuccess = Txt("ResultSuccess", result.transform, "You got it!").gameObject;
        result.objBonusSpin = Txt("BonusSpin", result.transform, "Bonus!").gameObject;

        Ricimi.SettingsPopup settings = Popup<Ricimi.SettingsPopup>("SettingsPopup", prefabs);
        settings.sprEnableBack = Blank("enable_back");
        settings.sprDisableBack = Blank("disable_back");
        settings.sprEnableButton = Blank("enable_button");
        settings.sprDisableButton = Blank("disable_button");
        settings.imgSoundBack = Add<Image>("SoundBack", settings.transform);
        settings.imgSoundButton = Add<Image>("SoundButton", settings.transform);
        settings.imgMusicBack = Add<Image>("MusicBack", settings.transform);
        settings.imgMusicButton = Add<Image>("MusicButton", settings.transform);
        settings.sliderMusic = Add<Slider>("MusicSlider", settings.transform);
        settings.sliderMusic.value = 1f;
        // The persistent listener names the SettingsPopup method to call on change:
        // ButtonBackground for the music slider here, ButtonEffect for the effect slider and
        // ButtonNotification for the toggle below.
        settings.sliderMusic.onValueChanged.AddPersistentListener(settings, "ButtonBackground");
        settings.sliderEffect = Add<Slider>("EffectSlider", settings.transform);
        settings.sliderEffect.value = 1f;
        settings.sliderEffect.onValueChanged.AddPersistentListener(settings, "ButtonEffect");
        settings.toggleNotification = Add<Toggle>("NotificationToggle", settings.transform);
        settings.toggleNotification.onValueChanged.AddPersistentListener(settings, "ButtonNotification");
        // An empty array rather than null, holding no quality toggles.
        settings.toggleQualities = new Toggle[0];
    }

    static void GameScene()
    {
        popups.Clear();
        Obj("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        Transform canvas = Canvas();
        Transform prefabs = Prefabs();

        // Game is a root object; its script and object fields are filled in as each part is built
        // below.
        Game game = Add<Game>("Game");

        // 보드: 벽, 천장, 버블 생성기
        Wall("WallLeft", "Wall", new Vector2(-2.96f, 0f), new Vector2(1f, 20f));
        // Each side wall is 1 unit wide, with centers at -2.96 and 3.04, which puts the inner
        // faces at -2.46 and 2.54: a 5-unit gap centered on x 0.04, the same x as Top.
        Wall("WallRight", "Wall", new Vector2(3.04f, 0f), new Vector2(1f, 20f));
        // Top is 6 units wide at y 4.82 and spans x -2.96 to 3.04, from the center of one side
        // wall to the center of the other.
        Wall("Top", "Top", new Vector2(0.04f, 4.82f), new Vector2(6f, 1f));
        Transform board = Obj("Board").transform;
        // The spawner is a child of Board and is also game.scriptBubble; the bubble, ghost,
        // time-add and bat templates below are assigned to it.
        BubbleSpawner spawner = game.scriptBubble = Add<BubbleSpawner>("BubbleSpawner", board);

        AudioSource pop = Add<AudioSource>("Pop", prefabs);
        pop.gameObject.AddComponent<TimedDestroy>().mfTime = 0.5f;

        Bubble bubble = Add<Bubble>("Bubble", prefabs);
        GameObject objBubble = bubble.gameObject;
        objBubble.tag = "Bubble";
        // Bubbles are on layer 9 and the walls and top on layer 8, so each can be told apart by
        // layer.
        objBubble.layer = 9;
        Rigidbody2D body = objBubble.AddComponent<Rigidbody2D>();
        // Kinematic with zero gravity, so neither forces nor gravity move the bubble.
        body.bodyType = RigidbodyType2D.Kinematic;
        body.gravityScale = 0f;
        CircleCollider2D col = objBubble.AddComponent<CircleCollider2D>();
        col.radius = 0.25f;
        // The template's collider is disabled, and instances start with it off as well.
        col.enabled = false;
        bubble.imgBubble = objBubble.AddComponent<SpriteRenderer>();
        // The pop template, which carries a TimedDestroy with mfTime 0.5, doubles as the bubble's
        // explosion prefab.
        bubble.pfExplosion = pop.gameObject;
        spawner.pfBubble = objBubble;

        Ghost ghost = Add<Ghost>("Ghost", prefabs);
        CircleCollider2D ghostCol = ghost.gameObject.AddComponent<CircleCollider2D>();
        ghostCol.radius = 0.2f;
        // The ghost's collider is a trigger with radius 0.2, smaller than the bubble's 0.25, on a
        // kinematic body.
        ghostCol.isTrigger = true;
        ghost.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        spawner.pfGhost = ghost.gameObject;
        spawner.pfTimeAdd = Add<TimeAdd>("TimeAdd", prefabs).gameObject;
        spawner.pfWarningBat = Add<BatWarning>("Bat", prefabs).gameObject;

        // UI
        Timer timer = game.scriptTimer = Add<Timer>("Timer", canvas);
        // The time text is a child of the canvas, not of the timer object, and the "+10" template
        // below it carries AutoDestroy.
        timer.txtTime = Txt("Time", canvas);
        Text timeText = Txt("TimeText", prefabs, "+10");
        timeText.gameObject.AddComponent<AutoDestroy>();
        timer.pfTimeText = timeText.gameObject;

        Score score = game.scriptScore = Add<Score>("Score", canvas);
        score.txtScore = score.gameObject.AddComponent<Text>();

        RankProgress progress = game.scriptProgress = Add<RankProgress>("RankProgress", canvas);
        progress.imgProgress = Add<Image>("ProgressBar", progress.transform);
        progress.objUser = Obj("User", progress.transform);
        progress.imgProfiles = new Image[0];

        ItemController items = game.scriptItem = Add<ItemController>("Items", canvas);
        // Three boost buttons; each keeps its icon, check, lock, count and plus parts inactive at
        // first, with white as the enabled color and grey 0.5 as the disabled one.
        items.scriptBoostButton = new BoostButtonGame[3];
        for (int i = 0; i < 3; i++)
        {
            BoostButtonGame button = items.scriptBoostButton[i] = Add<BoostButtonGame>("BoostButton" + i, items.transform);
            button.imgBack = button.gameObject.AddComponent<Image>();
            button.imgItem = Add<Image>("BoostButton" + i + "Icon", button.transform, false);
            button.objCheck = Obj("Check", button.transform, false);
            button.objLock = Obj("Lock", button.transform, false);
            button.objCountBack = Obj("CountBack", button.transform, false);
            // The count text is a child of CountBack, so it can show only while CountBack is
            // active.
            button.txtCount = Txt("BoostButton" + i + "Count", button.objCountBack.transform);
            button.objPlus = Obj("Plus", button.transform, false);
            button.enabledColor = Color.white;
            button.disabledColor = new Color(0.5f, 0.5f, 0.5f);
        }

        FrostEffect frost = game.scriptFrozen = Add<FrostEffect>("Frost", canvas);
        frost.objFrost = Add<Image>("FrostImage", frost.transform, false).gameObject;

        // Alert, Countdown and GameOver start inactive on the canvas; Game holds the last two as
        // GameObjects.
        Alert alert = game.scriptAlert = Add<Alert>("Alert", canvas, false);
        alert.gameObject.AddComponent<AudioSource>();

        CountDown countdown = Add<CountDown>("Countdown", canvas, false);
        countdown.txtCount = countdown.gameObject.AddComponent<Text>();
        game.objCountdown = countdown.gameObject;

        GameObject gameOver = Obj("GameOver", canvas, false);
        gameOver.AddComponent<GameOver>();
        gameOver.AddComponent<Text>().text = "GAME OVER";
        game.objGameOver = gameOver;

        // 조준선
        Liner liner = game.scriptLiner = Add<Liner>("Liner");
        liner.transform.position = D.POS_CUR_BUBBLE;
        liner.gameObject.AddComponent<LineRenderer>();
        liner.objParticle1 = Obj("Particle1", liner.transform).transform;
        liner.objParticle2 = Obj("Particle2", liner.transform).transform;
        // The ghost bubble, P1 and P2 are root objects, not children of the liner, and the ghost
        // starts inactive.
        liner.objGhost = Obj("GhostBubble", null, false);
        liner.objGhost.AddComponent<SpriteRenderer>();
        liner.p1 = Obj("P1").transform;
        liner.p2 = Obj("P2").transform;
        liner.dotLiner1 = DotLine("DotLiner1");
        liner.dotLiner2 = DotLine("DotLiner2");

        // 팝업
        ResultPopup result = Popup<ResultPopup>("ResultPopup", prefabs);
        result.objNewRecord = Txt("NewRecord", result.transform, "NEW RECORD").gameObject;
        result.txtScore = Txt("ResultScore", result.transform);
        result.txtBestScore = Txt("ResultBestScore", result.transform);
        result.txtLevel = Txt("ResultLevel", result.transform);
        // Three profile sprites but only two profile images; rankers has three entries, each with
        // rank, name and score texts.
        result.sprProfiles = Blanks("profile", 3);
        result.imgProfiles = new Image[] { Add<Image>("Profile0", result.transform), Add<Image>("Profile1", result.transform) };
        result.rankers = new Ranker[3];
        for (int i = 0; i < 3; i++)
        {
            Ranker ranker = result.rankers[i] = Add<Ranker>("Ranker" + i, result.transform);
            ranker.txtRank = Txt("Ranker" + i + "Rank", ranker.transform);
            ranker.txtName = Txt("Ranker" + i + "Name", ranker.transform);
            ranker.txtScore = Txt("Ranker" + i + "Score", ranker.transform);
        }
        // Game holds the result and pause templates as GameObjects, and both are also listed in
        // popups.
        game.pfResultPop = result.gameObject;

        PausePopup pause = Popup<PausePopup>("PausePopup", prefabs);
        pause.txtLevel = Txt("PauseLevel", pause.transform);
        pause.sprMusicEnable = Blank("music_on");
        pause.sprMusicDisable = Blank("music_off");
        pause.sprEffectEnable = Blank("effect_on");
        pause.sprEffectDisable = Blank("effect_off");
        pause.imgMusicButton = Add<Image>("MusicButton", pause.transform);
        pause.imgEffectButton = Add<Image>("EffectButton", pause.transform);
        game.pfPausePop = pause.gameObject;
    }

    static void Wall(string name, string tag, Vector2 center, Vector2 size)
    {
        GameObject wall = Obj(name);
        wall.tag = tag;
        // All walls and the top share layer 8; the tag passed in is what separates "Top" from
        // "Wall".
        wall.layer = 8;
        wall.transform.position = center;
        // The box is centered on the object, so center is the middle of the collider and size is
        // its full width and height.
        wall.AddComponent<BoxCollider2D>().size = size;
    }

    static DotLiner DotLine(string name)
    {
        GameObject go = Obj(name);
        LineRenderer line = go.AddComponent<LineRenderer>();
        // Each dot line gets its own material with the Sprites/Default shader and a blank 1 by 1
        // main texture.
        line.sharedMaterial = new Material(Shader.Find("Sprites/Default")) { mainTexture = new Texture2D(1, 1) };
        return go.AddComponent<DotLiner>();
    }
}
