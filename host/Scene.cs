// The scene the engine would load, built in code: objects, their fields, the buttons' wiring and the
// prefabs; then activated as a scene load does. Also finds the visible buttons by name and clicks them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AudienceNetwork;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// The root of every built object except the prefabs; Buttons searches only under it, so prefab
    /// templates are never listed.
    /// </summary>
    public static GameObject Root;

    public static void Build(string saveFolder)
    {
        Engine.Reset();
        Directory.CreateDirectory(saveFolder);
        // Everything the game saves through the persistent data path goes into the chosen folder.
        Application.persistentDataPath = saveFolder;
        Root = new GameObject("Scene");
        // The root stays inactive while its fields are filled, so no component wakes before its
        // references are set; the final SetActive(true) brings the whole scene up at once.
        Root.SetActive(false);
        var prefabs = new GameObject("Prefabs");
        // The prefab holder is never activated here and is not under Root, so its templates
        // neither run nor show up in the visible search.
        prefabs.SetActive(false);
        var t = Root.transform;

        var cam = Go("Main Camera", t);
        cam.AddComponent<Camera>();
        var scaler = cam.AddComponent<CameraScaler>();
        var background = Add<SpriteRenderer>("background", t);
        background.sprite = Spr("background");
        scaler.m_Background = new List<GameObject> { background.gameObject };

        // Managers, added in the order their Start runs.
        var lb = Add<Leaderboard>("Leaderboard", t);
        Add<PackageManager>("PackageManager", t);
        var sm = Add<SoundManager>("SoundManager", t);
        sm.audioSource = sm.gameObject.AddComponent<AudioSource>();
        // One SoundModel per SoundName value, each with an empty clip named after the value, so a
        // sound can be found for every name.
        sm.sounds = Enum.GetValues<SoundName>().Select(n => new SoundModel { strName = n.ToString(), soundName = n, clip = new AudioClip { name = n.ToString() } }).ToList();
        var ui = Add<UIManager>("UIManager", t);
        Add<FirebaseManager>("FirebaseManager", t);
        Add<Purchaser>("Purchaser", t);
        var admob = Add<AdmobController>("AdmobController", t);
        var nat = admob.gameObject.AddComponent<NativeAdTest>();
        admob.cameraScaler = scaler;
        admob.nativeAd = nat;
        var gm = Add<GameManager>("GameManager", t);
        var ps = Add<PlayScene>("PlayScene", t);
        // Builds a button action that hides the given popup.
        UnityAction Hide(PopupName n) => () => ui.HidePopup(n);

        var canvas = Rect("Canvas", t);
        scaler.m_Canvas = canvas.gameObject.AddComponent<CanvasScaler>();
        var canvasIngame = Rect("CanvasIngame", t);
        scaler.m_CanvasIngame = canvasIngame.gameObject.AddComponent<CanvasScaler>();
        // Creates the popup inactive, under the canvas unless a parent is given, and adds it to
        // PlayScene's popups list, whose order is the order Show prints.
        Transform Popup(PopupName n, Transform parent = null)
        {
            var p = Go(n.ToString(), parent ?? canvas, false);
            ps.popups.Add(p);
            return p.transform;
        }

        // Main menu
        var mmt = Popup(PopupName.PopupMainMenu);
        var mm = ps.panelMainMenu = mmt.gameObject.AddComponent<PanelMainMenu>();
        mm.textQuickPlay = Txt("quickplay", Btn("quickplay", mmt, ps.QuickPlay).transform);
        // One button per PackType, named in lower case, such as "star" or "rotation". The foreach
        // gives each lambda its own type, so each button selects its own mode.
        foreach (var type in Enum.GetValues<PackType>())
            Btn(type.ToString().ToLower(), mmt, () => ps.SelectedPackType(type));
        (mm.progressStar, mm.progressClassic, mm.progressMoving, mm.progressRotation) = (Img("progress star", mmt), Img("progress classic", mmt), Img("progress moving", mmt), Img("progress rotation", mmt));
        var challengeButton = Btn("challenge", mmt, () => ui.ShowPopup(PopupName.PopupDailyChallenge)).transform;
        mm.buttonDailyChallenge = challengeButton.gameObject;
        mm.textDay = Txt("day", challengeButton);
        mm.imageChallengeNoti = Img("badge", challengeButton);
        // The badge's sprite is one of these two, and Show prints its name.
        mm.challengeNotiSprite = Sprites("challenge badge new", "challenge badge done");
        var bar = Rect("bottombar", mmt);
        scaler.m_BottomBars = new List<RectTransform> { bar };
        var shopButton = Btn("shop", bar, () => ui.ShowPopup(PopupName.PopupShop));
        Btn("settings", bar, () => ui.ShowPopup(PopupName.PopupSetting));
        var lbButton = Btn("leaderboard", bar, lb.OnShowLeaderBoard).transform;
        (mm.imageLeaderboard, mm.imageLeaderboardText) = (Img("icon", lbButton), Img("label", lbButton));
        // The order is icon off, label off, icon, label.
        mm.leaderboards = Sprites("leaderboard icon off", "leaderboard label off", "leaderboard icon", "leaderboard label");

        // Pack list and its item prefab
        var spt = Popup(PopupName.PopupSelectPack);
        var sp = ps.panelSelectPack = spt.gameObject.AddComponent<PanelSelectPack>();
        sp.textStar = Txt("total", spt);
        var packScroll = Rect("scroll", spt);
        sp.content = Rect("content", packScroll);
        sp.anchor = Go("anchor", sp.content);
        (sp.itemSprite, sp.borderSprite) = (TypeSprites("pack"), TypeSprites("pack border"));
        Btn("menu", spt, ps.OnMainMenu);
        // A template under the inactive prefab holder; the panel builds its pack items from it.
        var pi = Add<SelectPackItem>("pack", prefabs.transform);
        var pit = pi.transform;
        // The pack item is itself the button, so a click lands on its OnClick.
        Wire(pi.gameObject, pi.OnClick);
        (pi.sprite, pi.border, pi.textName) = (Img("sprite", pit), Img("border", pit), Txt("name", pit));
        pi.progress = Go("progress", pit);
        pi.txtStarCount = Txt("stars", pi.progress.transform);
        // The label text "locked" only shows while the panel keeps this object active.
        pi.locked = Txt("locked", pit, "locked").gameObject;
        sp.packItemPrefab = pi.gameObject;

        // Unlock popup
        var upt = Popup(PopupName.PopupUnlockPackage);
        var up = ps.panelUnlockPackage = upt.gameObject.AddComponent<PanelUnlockPakage>();
        (up.textName, up.textClear, up.textUnlock) = (Txt("name", upt), Txt("clear", upt), Txt("mode", upt));
        Btn("preview", upt, up.OnPreview);
        Btn("unlock", upt, up.OnUnlockNow);
        Btn("closeunlock", upt, Hide(PopupName.PopupUnlockPackage));

        // Level list and its item prefab
        var slt = Popup(PopupName.PopupSelectLevel);
        var sl = ps.panelSelectLevel = slt.gameObject.AddComponent<PanelSelectLevel>();
        sl.name = new List<Text> { Txt("pack", slt) };
        var levelScroll = Rect("scroll", slt);
        sl.content = Rect("content", levelScroll);
        sl.anchor = Go("anchor", sl.content);
        sl.itemSprite = TypeSprites("level");
        // The locked sprite comes after the four mode sprites; its name contains "locked", which
        // is what Show's "x" flag checks.
        sl.itemSprite.Add(Spr("level locked"));
        sl.unlock = Go("unlock", slt);
        sl.bg = Go("bg", sl.unlock.transform);
        (sl.textClear, sl.textUnlock) = (Txt("clear", sl.unlock.transform), Txt("mode", sl.unlock.transform));
        Btn("unlockmode", sl.unlock.transform, sl.OnUnlockNow);
        // Switches from the level list back to the pack list without going through the main menu.
        Btn("packs", slt, () => { ui.HidePopup(PopupName.PopupSelectLevel); ui.ShowPopup(PopupName.PopupSelectPack); });
        scaler.m_Scrolls = new List<RectTransform> { packScroll, levelScroll };
        // Level items are buttons named "level"; Buttons labels them by their number text, so they
        // are clicked as "level:5".
        var li = Add<SelectLevelItem>("level", prefabs.transform);
        Wire(li.gameObject, li.OnClick);
        (li.sprite, li.textLevel, li.stars) = (Img("sprite", li.transform), Txt("number", li.transform), Stars(li.transform));
        li.hint = Txt("hint", li.transform, "hint").gameObject;
        sl.selectItemPrefab = li.gameObject;

        // In game and result
        var igt = Popup(PopupName.PopupIngame, canvasIngame);
        var ig = ps.panelIngame = igt.gameObject.AddComponent<PanelIngame>();
        (ig.textPackName, ig.textLevel, ig.textTarget, ig.textBest, ig.textMove) = (Txt("pack", igt), Txt("level", igt), Txt("target", igt), Txt("best", igt), Txt("moves", igt));
        ig.stars = Stars(igt);
        // The hint button doubles as GameManager.buttonHint; its hint count and video marker are
        // its children.
        var hint = Btn("hint", igt, gm.OnHint).transform;
        ig.textHint = Txt("hints", hint);
        ig.imageVideo = Txt("video", hint, "video").gameObject;
        gm.buttonHint = hint.gameObject;
        Btn("restart", igt, gm.OnRestart);
        Btn("back", igt, gm.OnBack);

        var rst = Popup(PopupName.PopupResult, canvasIngame);
        var rs = ps.panelResult = rst.gameObject.AddComponent<PanelResult>();
        rs.normal = Go("normal", rst);
        rs.textProgress = Txt("progress", rs.normal.transform);
        rs.challenge = Go("challenge", rst);
        rs.textChallengeMode = Txt("mode", rs.challenge.transform);
        rs.earnHint = Txt("earnhint", rs.challenge.transform, "+1 hint").gameObject;
        rs.stars = Stars(rst);
        // Each of the three result stars plays StarEarn through its StarResult.
        foreach (var s in rs.stars) s.AddComponent<StarResult>().sound = SoundName.StarEarn;
        Btn("next", rst, gm.OnNext);
        Btn("replay", rst, gm.OnReplay);
        Btn("home", rst, gm.OnHome);
        rs.buttonReward = Btn("video", rst, gm.OnRewardVideo);

        // Daily gift, how to play, daily challenge
        var dgt = Popup(PopupName.PopupDailyGift);
        var dg = ps.panelDailyGift = dgt.gameObject.AddComponent<PanelDailyGift>();
        // Seven day groups, each placed at x = 140 times its day number; Show finds the ticked day
        // by matching this x.
        dg.days = Enumerable.Range(1, 7).Select(i => { var d = Add<CanvasGroup>("day" + i, dgt); d.transform.localPosition = new Vector3(i * 140, 0, 0); return d; }).ToList();
        dg.tick = Go("tick", dgt);
        // The daily gift gets the main menu's shop button itself, not a copy of it.
        dg.buttonShop = shopButton.gameObject;
        Btn("get", dgt, dg.OnGet);
        dg.buttonX2 = Btn("x2", dgt, dg.OnGetX2);

        var hpt = Popup(PopupName.PopupHowToPlay);
        var hp = ps.panelHowToPlay = hpt.gameObject.AddComponent<PanelHowToPlay>();
        hp.sprites = TypeSprites("how to play");
        // One description per PackType in enum order (STAR, CLASSIC, MOVING, ROTATION), matching
        // the order of the sprites above.
        hp.descriptions = new List<string> {
            "Slide the tiles to join a path from the puppy's home to the goal, and lead the puppy over the stars on the way.",
            "Slide the tiles into the empty cell to join a path from home to the goal, in as few moves as you can.",
            "The puppy sets off at once: slide tiles in front of it to keep its path going until it reaches the goal.",
            "Tap a tile with arrows to turn it, and slide tiles, to join a path from home to the goal." };
        (hp.cover, hp.description) = (Img("cover", hpt), Txt("description", hpt));
        Btn("closehelp", hpt, Hide(PopupName.PopupHowToPlay));

        var dct = Popup(PopupName.PopupDailyChallenge);
        var dc = ps.panelDailyChallenge = dct.gameObject.AddComponent<PanelDailyChallenge>();
        dc.blackgroundSprites = Sprites("challenge done", "challenge open", "challenge locked");
        dc.playSprites = Sprites("play", "play locked");
        (dc.textDay, dc.textDesc) = (Txt("day", dct), Txt("description", dct));
        dc.items = new List<DailyChallengeItem>();
        // The tuple is deconstructed into new variables on each pass, so play1, play2 and play3
        // call OnPlayChallenge with 1, 2 and 3.
        foreach (var (mode, id) in new[] { ("easy", 1), ("normal", 2), ("hard", 3) })
        {
            var it = Add<DailyChallengeItem>(mode, dct);
            it.background = Img("background", it.transform);
            it.imagePlay = Img("icon", Btn("play" + id, it.transform, () => dc.OnPlayChallenge(id)).transform);
            it.lockedImage = Txt("locked", it.transform, mode + " locked").gameObject;
            it.star = Go("stars", it.transform);
            it.stars = Stars(it.star.transform);
            dc.items.Add(it);
        }
        Btn("closechallenge", dct, Hide(PopupName.PopupDailyChallenge));

        // Shop, quit, settings, native ad, waiting, quest alert
        var sht = Popup(PopupName.PopupShop);
        var sh = ps.panelShop = sht.gameObject.AddComponent<PanelShop>();
        sh.textHint = Txt("hints", sht);
        sh.buttonRestore = Go("restore", sht);
        sh.nativeBannerAd = Banner(sht);
        // A for loop shares one counter across its passes, which ends at 5; copying it into n
        // makes "hints1" to "hints4" buy packs 1 to 4 instead of all calling BuyHintPack(5).
        for (int i = 1; i <= 4; i++)
        {
            int n = i;
            Btn("hints" + n, sht, () => sh.BuyHintPack(n));
        }
        Btn("removeads", sht, () => Purchaser.Instance.BuyIAP(GlobalConfig.REMOVE_ADS_BUNDLE));
        Btn("closeshop", sht, () => { sh.OnClose(); ui.HidePopup(PopupName.PopupShop); });

        var qut = Popup(PopupName.PopupQuit);
        var qu = ps.panelQuit = qut.gameObject.AddComponent<PanelQuit>();
        qu.textQuit = Txt("question", qut, "Quit the game?").gameObject;
        // Quitting ends Program's command loop through its quitting handler.
        qu.buttonQuit = Btn("quit", qut, Application.Quit).gameObject;
        (qu.buttonQuitAnchor, qu.buttonQuitAnchor2) = (Go("anchor", qut), Go("anchor2", qut));
        Btn("cancel", qut, () => { qu.OnClose(); ui.HidePopup(PopupName.PopupQuit); });
        qu.nativeAdObj = Go("nativead", qut);
        (nat.advertiserNameQuit, nat.socialContextQuit, nat.bodyQuit, nat.sponsoredQuit, nat.mediaViewQuit, nat.iconImageQuit, nat.callToActionButtonQuit, nat.adChoicesQuit) = AdViews(qu.nativeAdObj.transform);

        var stt = Popup(PopupName.PopupSetting);
        var st = ps.panelSetting = stt.gameObject.AddComponent<PanelSetting>();
        (st.buttonSoundOn, st.buttonSoundOff) = Toggle("sound", stt, st.OnSound);
        (st.buttonNotificationOn, st.buttonNotificationOff) = Toggle("notification", stt, st.OnNotification);
        (st.buttonTutorialOn, st.buttonTutorialOff) = Toggle("tutorial", stt, st.OnTutorial);
        (st.buttonHelpOn, st.buttonHelpOff) = Toggle("help", stt, st.OnHelp);
        (st.buttonSolutionOn, st.buttonSolutionOff) = Toggle("solution", stt, st.OnSolution);
        st.nativeBannerAd = Banner(stt);
        Btn("closesettings", stt, () => { st.OnClose(); ui.HidePopup(PopupName.PopupSetting); });

        var adPopup = Popup(PopupName.PopupNativeAd);
        nat.panelNativeAd = adPopup.gameObject;
        (nat.advertiserName, nat.socialContext, nat.body, nat.sponsored, nat.mediaView, nat.iconImage, nat.callToActionButton, nat.adChoices) = AdViews(adPopup);
        Btn("closead", adPopup, nat.OnClose);

        Txt("waiting", Popup(PopupName.PopupWaiting), "Please wait...");
        // The quest alert is not registered as a popup, so Show does not list it; its message
        // reaches the output only through the log line below.
        var qa = ps.panelQuestArlert = Add<PanelQuestArlert>("questalert", canvas);
        qa.m_Anim = qa.gameObject.AddComponent<Animator>();
        qa.textMessage = Txt("message", qa.transform);
        // Each trigger on the alert's animator logs "[Alert] " and the message with its tags
        // stripped.
        qa.m_Anim.TriggerSet += _ => Debug.Log("[Alert] " + Program.Plain(qa.textMessage.text));

        // Board: tiles are built under it by GameManager; the tutorial hand and the ball live there.
        var board = Go("Board", t).transform;
        gm.boardRoot = board;
        var tut = gm.tutorial = Add<Tutorial>("Tutorial", board);
        tut.m_Hand = Go("hand", tut.transform, false);
        tut.anim = tut.m_Hand.AddComponent<SkeletonAnimation>();
        tut.m_CurrentBorder = Add<SpriteRenderer>("border", tut.transform).gameObject;
        // Program.Show reads this border's active state to decide whether to print the hand's
        // move.
        tut.m_CurrentBorder.SetActive(false);
        var ball = gm.ball = Add<Ball>("Ball", board);
        // The ball, the star and the hint colliders all share a radius of 0.2.
        ball.gameObject.AddComponent<Collider2D>().radius = 0.2f;
        ball.anim = Add<SkeletonAnimation>("puppy", ball.transform);
        (gm.blockSprites, gm.blockHomeSprite, gm.blockDestinationSprite, gm.blockLockedSprite) = (Shapes("block"), Shapes("home"), Shapes("destination"), Shapes("locked"));

        // Prefabs, served by name as from a Resources folder.
        var block = Add<BlockGO>("Block", prefabs.transform);
        var bt = block.transform;
        (block.sprite, block.leg, block.concave) = (Add<SpriteRenderer>("sprite", bt), Add<SpriteRenderer>("leg", bt), Add<SpriteRenderer>("concave", bt));
        block.star = Add<Collider2D>("Star", bt).gameObject;
        block.rotate = Go("rotate", bt);
        block.hint = Add<Collider2D>("Hint", bt).gameObject;
        // The chained assignment sets the star collider and the hint collider to the same 0.2
        // radius.
        block.star.GetComponent<Collider2D>().radius = block.hint.GetComponent<Collider2D>().radius = 0.2f;
        // The hint pickup starts hidden; LoadLevel also hides it again on tiles that are reused.
        block.hint.SetActive(false);
        (block.spriteRockLeg, block.spriteMetalLeg, block.spriteRockConcave, block.spriteMetalConcave) = (Spr("rock leg"), Spr("metal leg"), Spr("rock concave"), Spr("metal concave"));
        // GameManager spawns these through SimplePool by these exact names: "Block", "HintCollect"
        // and "EffectCollect".
        Resources.Register("Block", block.gameObject);
        Resources.Register("StarCollect", Add<StarCollect>("StarCollect", prefabs.transform).gameObject);
        Resources.Register("HintCollect", Add<HintCollect>("HintCollect", prefabs.transform).gameObject);
        Resources.Register("EffectCollect", Add<DestroyEffect>("EffectCollect", prefabs.transform).gameObject);

        // Activating the root is the moment the scene "loads": the managers and panels wake now,
        // in the order they were added.
        Root.SetActive(true);
    }

    /// <summary>The visible buttons in hierarchy order, each named by its GameObject; buttons that share
    /// a name get ":label" (a level item's number, else their place among those of that name from 1).</summary>
    public static List<(string name, Button button)> Buttons()
    {
        // Visible leaves out inactive objects and anything under a CanvasGroup with alpha 0, so
        // hidden popups and the banners add no buttons.
        var all = Visible(Root.transform).Select(g => g.GetComponent<Button>()).Where(b => b).ToList();
        return all.Select((b, i) =>
        {
            int same = all.Count(o => o.name == b.name);
            if (same == 1) return (b.name, b);
            var item = b.GetComponent<SelectLevelItem>();
            // Two visible "sound" buttons become "sound:1" and "sound:2" by their order; level
            // items use their number text instead, such as "level:12".
            string label = item ? item.textLevel.text : (all.Take(i).Count(o => o.name == b.name) + 1).ToString();
            return (b.name + ":" + label, b);
        }).ToList();
    }

    /// <summary>Presses on cell (x, y), moves the pointer one cell that way over a few frames (or stays), releases.</summary>
    public static void Press(int x, int y, string dir)
    {
        var gm = GameManager.Instance;
        // A bad cell is reported as an ArgumentException, which Program prints as a plain message.
        if (gm.board == null || x < 0 || y < 0 || x >= gm.board.GetLength(0) || y >= gm.board.GetLength(1))
            throw new ArgumentException("no board cell " + x + "," + y);
        // "up" is world +y, which is a smaller row number, the same sign GameManager uses when it
        // reads a drag.
        var move = dir switch
        {
            null => Vector3.zero,
            "left" => new Vector3(-1, 0, 0),
            "right" => new Vector3(1, 0, 0),
            "up" => new Vector3(0, 1, 0),
            "down" => new Vector3(0, -1, 0),
            _ => throw new ArgumentException("direction is left, right, up or down"),
        };
        var from = gm.board[x, y].pos;
        // The end point is one tile from the cell's centre, turned into screen coordinates by the
        // main camera.
        Vector3 start = Camera.main.WorldToScreenPoint(from), end = Camera.main.WorldToScreenPoint(from + move * gm.tileSize);
        // The press is held for one frame, then five frames move the pointer 20%, 40% … 100% of
        // the way, then the release gets its own frame. With no direction, start equals end, so
        // the release is in place and counts as a tap.
        Input.mousePosition = start;
        Input.mouseHeld = true;
        Engine.Step();
        for (int i = 1; i <= 5; i++)
        {
            Input.mousePosition = Vector3.Lerp(start, end, i / 5f);
            Engine.Step();
        }
        Input.mouseHeld = false;
        Engine.Step();
    }

    public static void Click(string name)
    {
        // A missing name gives the default tuple, whose button is null, and the check below
        // catches that.
        var button = Buttons().FirstOrDefault(b => b.name == name).button;
        if (!button)
            throw new ArgumentException("no visible button '" + name + "' (visible: " + string.Join(" ", Buttons().Select(b => b.name)) + ")");
        if (!button.interactable)
            throw new ArgumentException("button '" + name + "' is not interactable");
        // The listeners are invoked directly, without any pointer events, so only the interactable
        // check above guards the click.
        button.onClick.Invoke();
    }

    /// <summary>The GameObject and its descendants that are active and not under a transparent CanvasGroup.</summary>
    public static IEnumerable<GameObject> Visible(Transform t)
    {
        // Alpha 0 hides a whole subtree, which is how the banners built with alpha 0 stay out of
        // the listing.
        var cg = t.gameObject.GetComponent<CanvasGroup>();
        if (!t.gameObject.activeSelf || (cg && cg.alpha == 0))
            yield break;
        yield return t.gameObject;
        // The search goes depth first, parent before children, so results come in hierarchy order.
        for (int i = 0; i < t.childCount; i++)
            foreach (var g in Visible(t.GetChild(i)))
                yield return g;
    }

    static GameObject Go(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component => Go(name, parent).AddComponent<T>();

    static RectTransform Rect(string name, Transform parent)
    {
        var r = Go(name, parent).AddComponent<RectTransform>();
        // Every rect is given the same 1080 by 1920 size.
        r.sizeDelta = new Vector2(1080, 1920);
        return r;
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent)
    {
        var image = Add<Image>(name, parent);
        // The image starts with a sprite named after its object, such as "badge"; panels may swap
        // it later.
        image.sprite = Spr(name);
        return image;
    }

    static Button Wire(GameObject go, UnityAction action)
    {
        var b = go.AddComponent<Button>();
        // A null action is allowed, which gives a button with no listener, like the ad link.
        if (action != null) b.onClick.AddListener(action);
        return b;
    }

    static Button Btn(string name, Transform parent, UnityAction action) => Wire(Go(name, parent), action);

    /// <summary>An on and an off button of one setting, both calling the same toggle.</summary>
    static (GameObject, GameObject) Toggle(string name, Transform parent, UnityAction action)
    {
        var on = Btn(name, parent, action);
        var off = Btn(name, parent, action);
        Txt(name, on.transform, "on");
        Txt(name, off.transform, "off");
        return (on.gameObject, off.gameObject);
    }

    /// <summary>Three star objects, each showing "*" while active.</summary>
    static List<GameObject> Stars(Transform parent) =>
        Enumerable.Range(1, 3).Select(i => { var s = Txt("star" + i, parent, "*").gameObject; s.SetActive(false); return s; }).ToList();

    /// <summary>The views a native ad fills: advertiser, social context, body, sponsored, media, icon,
    /// call to action, ad choices.</summary>
    static (Text, Text, Text, Text, GameObject, GameObject, Button, AdChoices) AdViews(Transform p)
    {
        // The ad link is a button with an "action" text as its child; it is returned as the
        // call-to-action button.
        var action = Wire(Rect("adlink", p).gameObject, null);
        Txt("action", action.transform);
        return (Txt("advertiser", p), Txt("social", p), Txt("body", p), Txt("sponsored", p),
            Rect("media", p).gameObject, Rect("icon", p).gameObject, action, Add<AdChoices>("adchoices", p));
    }

    static NativeBannerAdShop Banner(Transform parent)
    {
        var b = Add<NativeBannerAdShop>("nativebanner", parent);
        // The banner's alpha 0 keeps it and its ad views out of Visible until the alpha is raised.
        b.canvasGroup = b.gameObject.AddComponent<CanvasGroup>();
        b.canvasGroup.alpha = 0;
        (b.advertiserName, b.socialContext, _, b.sponsored, _, b.iconImage, b.callToActionButton, b.adChoices) = AdViews(b.transform);
        return b;
    }

    static Sprite Spr(string name) => new Sprite { name = name };

    static List<Sprite> Sprites(params string[] names) => names.Select(Spr).ToList();

    /// <summary>
    /// One sprite per PackType, named with the prefix and the lower-case mode, such as "pack star"
    /// or "pack classic".
    /// </summary>
    static List<Sprite> TypeSprites(string prefix) => Enum.GetNames<PackType>().Select(n => Spr(prefix + " " + n.ToLower())).ToList();

    static Sprite[] Shapes(string prefix) => Enum.GetNames<OrientationType>().Select(n => Spr(prefix + " " + n)).ToArray();
}
