// The scenes, built in code as Unity scene and prefab files would hold them: the smallest set of objects and
// field values that the scripts look up, registered in build order, and the prefab for Resources.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds every scene from code: Register maps each scene name to a builder and registers the
/// WorldText prefab, and each builder creates GameObjects with the small helpers below and fills
/// the fields that the game scripts read. Level, Sandbox and Killer all start from Common, which
/// makes the camera, ground, launcher, GameManager, stickman, world canvas and HUD, and then add
/// their own objects. The stickman is built twice from the same limb table: a static skeleton and a
/// dynamic physics model with fourteen limbs each. Private serialized fields are written by
/// reflection through Set, and prefabs are handed to Engine.Prefab as builder delegates.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These layers feed bit masks elsewhere: 1 &lt;&lt; 8 is 256 for the bots' damage mask, and 1
    /// &lt;&lt; 9 | 1 &lt;&lt; 10 is 512 + 1024 = 1536 for air time.
    /// </summary>
    public const int StickmanLayer = 8, GroundLayer = 9, GrabLayer = 10;
    /// <summary>
    /// Limbs reads this array by index from 0 to 13, so LIMBS must hold at least fourteen keys, and
    /// its key order must match the rows of LimbBoxes.
    /// </summary>
    static readonly string[] LimbNames = StickmanLimbsController.LIMBS.Keys.ToArray();
    // x, y, width, height of each limb, in LIMBS order, from the feet.
    static readonly float[,] LimbBoxes = {
        { 0f, 1.0f, .3f, .4f }, { 0f, 1.4f, .3f, .4f }, { 0f, 1.8f, .3f, .4f }, { 0f, 2.3f, .5f, .5f },
        { .25f, 1.8f, .15f, .4f }, { .25f, 1.4f, .15f, .4f }, { -.25f, 1.8f, .15f, .4f }, { -.25f, 1.4f, .15f, .4f },
        { .1f, .8f, .15f, .4f }, { .1f, .45f, .15f, .3f }, { .15f, .15f, .25f, .2f },
        { -.1f, .8f, .15f, .4f }, { -.1f, .45f, .15f, .3f }, { -.05f, .15f, .25f, .2f } };
    /// <summary>
    /// Keeps a second Register call from registering the scenes and the resource again.
    /// </summary>
    static bool registered;

    public static void Register()
    {
        if (registered) return;
        registered = true;
        // The WorldText prefab is a parentless UI object holding only a RectTransform and a Text.
        Engine.RegisterResource("Prefabs/WorldText", Engine.Prefab(() => UI("WorldText", null, typeof(Text))).transform);
        Engine.RegisterScene("menu", Menu);
        // Two names can share one builder: both LevelMode scenes use Level, both SandboxMode
        // scenes use Sandbox(false), and Tutorial is Sandbox(true).
        Engine.RegisterScene("Tutorial", () => Sandbox(true));
        Engine.RegisterScene("LevelMode0", Level);
        Engine.RegisterScene("LevelMode1", Level);
        Engine.RegisterScene("SandboxMode0", () => Sandbox(false));
        Engine.RegisterScene("SandboxMode1", () => Sandbox(false));
        Engine.RegisterScene("KillerMode0", Killer);
        Engine.RegisterScene("KillerMode1", Killer);
    }

    // Helpers: objects, UI elements, wiring and inspector-only (private serialized) fields.
    static GameObject Obj(string name, Transform parent, params Type[] types)
    {
        // The GameObject constructor adds each listed component type.
        var go = new GameObject(name, types);
        // Passing false to SetParent keeps the local position, rotation and scale as they are
        // instead of preserving the world pose.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Sets a local position on the z = 0 plane and returns the same object so calls can be
    /// chained.
    /// </summary>
    static GameObject At(GameObject go, float x, float y) { go.transform.localPosition = new Vector3(x, y, 0); return go; }

    static GameObject UI(string name, Transform parent, params Type[] types)
    {
        // RectTransform is put first, ahead of Image, Text or Button, so every UI element carries
        // one.
        return Obj(name, parent, new[] { typeof(RectTransform) }.Concat(types).ToArray());
    }

    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        var b = UI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        // A null action leaves the button without a listener; LevelButtons, the inventory slots
        // and the menu buttons add their own listeners afterwards.
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        var t = UI(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent, string sprite = null)
    {
        var i = UI(name, parent, typeof(Image)).GetComponent<Image>();
        if (sprite != null) i.sprite = new Sprite(sprite);
        return i;
    }

    static GameObject Group(string name, Transform parent, bool active = true)
    {
        var g = UI(name, parent);
        // Passing false builds hidden groups such as menus, confirm dialogs and end screens.
        g.SetActive(active);
        return g;
    }

    static void Set(object target, string field, object value)
    {
        // The flags find public and private instance fields. A private field declared only in a
        // base class is not found, and a misspelt name makes GetField return null, so SetValue
        // then throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static Animator Anim(GameObject go, params AnimationClip[] clips)
    {
        var a = go.AddComponent<Animator>();
        // Clips are appended in the order given.
        a.clips.AddRange(clips);
        return a;
    }

    static AnimationClip Clip(string name, float length, bool loop = false, string endEvent = null)
    {
        // The end event is timed at the clip's length, so it fires when the clip finishes: a 0.5
        // second LevelMenuClose fires SetActiveFalse at 0.5.
        return endEvent == null ? new AnimationClip(name, length, loop) : new AnimationClip(name, length, loop, new AnimationEvent(endEvent, length));
    }

    static T Solid<T>(string name, float x, float y, int layer, Transform parent = null) where T : Collider2D
    {
        var go = At(Obj(name, parent, typeof(SpriteRenderer)), x, y);
        // The layer is set before the collider is added, so the collider is created on that layer.
        go.layer = layer;
        return go.AddComponent<T>();
    }

    static Rigidbody2D Body(Component c, RigidbodyType2D type, float gravityScale = 1f)
    {
        // gravityScale defaults to 1, so callers pass 0 where a kinematic body should carry none.
        var rb = c.gameObject.AddComponent<Rigidbody2D>();
        rb.bodyType = type;
        rb.gravityScale = gravityScale;
        return rb;
    }

    // Menu (build index 0)
    static void Menu()
    {
        Obj("EventSystem", null, typeof(EventSystem));
        // The canvas's fields are filled straight after each child is made; the buttons call the
        // canvas's own methods.
        var canvas = UI("Canvas", null).AddComponent<MainMenuCanvas>();
        var main = Group("MainMenu", canvas.transform);
        canvas.mainMenuGroup = main;
        canvas.levelmodeButton = Btn("LevelMode", main.transform, canvas.ShowLevelModeMenu);
        canvas.sandboxModeButton = Btn("SandboxMode", main.transform, canvas.ShowSandboxMode);
        canvas.killerModeButton = Btn("KillerMode", main.transform, canvas.ShowKillerMode);
        var tutorial = Btn("Tutorial", main.transform, canvas.RunTutorial);
        // The Tutorial button gets two looping clips, tutorialIdle and tutorialButton.
        canvas.tutorialButtonAnim = Anim(tutorial.gameObject, Clip("tutorialIdle", 1f, true), Clip("tutorialButton", 1f, true));
        var mute = Btn("Mute", main.transform, canvas.MuteMusic);
        // The Mute button's own Image is the one the canvas swaps between the music-on and
        // music-off sprites.
        canvas.muteMusicButton = mute.GetComponent<Image>();
        canvas.enabledMusicIcon = new Sprite("music-on");
        canvas.mutedMusicIcon = new Sprite("music-off");
        Btn("Rate", main.transform, () => canvas.OpenURL(""));

        // ModeMenu returns the hidden group and writes that group's open and close animator into
        // the canvas field through the out parameter.
        canvas.levelModeGroup = ModeMenu("LevelModeMenu", canvas, LevelType.standart, out canvas.levelModeMenuAnim);
        var levels = canvas.levelModeGroup.AddComponent<LevelModeManager>();
        levels.levelButtons = LevelButtons(canvas.levelModeGroup.transform, LevelType.standart, null);

        canvas.sandboxModeGroup = ModeMenu("SandboxModeMenu", canvas, LevelType.sandbox, out canvas.sandboxModeMenuAnim);
        var sandbox = canvas.sandboxModeGroup.AddComponent<SandboxModeManager>();
        // levelsPrice must be set before LevelButtons runs for this shop, because that call reads
        // shop.levelsPrice[i] for each price label: level 0 costs 0 and level 1 costs 100.
        sandbox.levelsPrice = new[] { 0, 100 };
        sandbox.coinText = Txt("Coins", canvas.sandboxModeGroup.transform);
        sandbox.levelButtons = LevelButtons(canvas.sandboxModeGroup.transform, LevelType.sandbox, sandbox);
        // The confirm dialog starts hidden; "No" hides it again, and "Yes" gets no listener here.
        sandbox.buyConfirm = Group("Confirm", canvas.sandboxModeGroup.transform, false);
        Txt("Question", sandbox.buyConfirm.transform, "Buy this level?");
        sandbox.confirmBuyButton = Btn("Yes", sandbox.buyConfirm.transform, null);
        Btn("No", sandbox.buyConfirm.transform, () => sandbox.buyConfirm.SetActive(false));

        canvas.killerModeGroup = ModeMenu("KillerModeMenu", canvas, LevelType.killer, out canvas.killerModeMenuAnim);
        var killer = canvas.killerModeGroup.AddComponent<KillerModeManager>();
        // One reward per killer level: 50 for level 0 and 100 for level 1.
        killer.levelRewards = new[] { 50, 100 };
        killer.levelButtons = LevelButtons(canvas.killerModeGroup.transform, LevelType.killer, null);
    }

    static GameObject ModeMenu(string name, MainMenuCanvas canvas, LevelType type, out Animator anim)
    {
        var group = Group(name, canvas.transform, false);
        // Both clips last 0.5 seconds, and only the close clip fires SetActiveFalse, at its end.
        anim = Anim(group, Clip("LevelMenuOpen", .5f), Clip("LevelMenuClose", .5f, false, "SetActiveFalse"));
        Btn("Back", group.transform, canvas.ShowMainMenu);
        return group;
    }

    static LevelButton[] LevelButtons(Transform parent, LevelType type, SandboxModeManager shop)
    {
        // Each mode gets two buttons, with ids 0 and 1 and the labels "Level 1" and "Level 2".
        var buttons = new LevelButton[2];
        for (int i = 0; i < 2; i++)
        {
            var b = Btn("Level" + i, parent, null);
            var lb = buttons[i] = b.gameObject.AddComponent<LevelButton>();
            lb.levelID = i;
            lb.levelName = "Level " + (i + 1);
            Txt("Name", b.transform, lb.levelName);
            var lockImage = Img("Lock", b.transform, "lock");
            // lockImage, winImage, button and levelType are private fields, so they go through
            // Set.
            Set(lb, "lockImage", lockImage);
            Set(lb, "winImage", Img("Win", b.transform, "star"));
            Set(lb, "button", b);
            Set(lb, "levelType", type);
            // id is copied on each pass because the C# for variable is one variable shared by
            // every iteration; a lambda capturing i would read 2 after the loop, so both Buy
            // buttons would call BuyLevel(2).
            int id = i;
            if (shop != null)
            {
                // Buy and Price sit under the Lock image, so they share its place on the button.
                Btn("Buy", lockImage.transform, () => shop.BuyLevel(id));
                Txt("Price", lockImage.transform, shop.levelsPrice[i] + " coins");
            }
        }
        return buttons;
    }

    // What every game scene holds.
    class Game
    {
        /// <summary>
        /// The mode builders keep this manager; Level and Sandbox themselves use only hud and
        /// controls.
        /// </summary>
        public GameManager manager;
        public CanvasManager hud;
        /// <summary>
        /// controls is the HUD's Controls group, which Tutorial searches for buttons by relative
        /// path.
        /// </summary>
        public Transform controls;
    }

    static Game Common(GameManager.GameType type, Trick[] tricks, OutfitKit[] outfits, int[] outfitPrices)
    {
        var g = new Game();
        Obj("EventSystem", null, typeof(EventSystem));
        // At places the camera at z 0, and the next lines tag it and move it back to z = -10.
        var cam = At(Obj("Main Camera", null, typeof(Camera)), 0, 1.4f);
        // The MainCamera tag is what Camera.main looks for, and Commands relies on that for tap
        // and show.
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0, 1.4f, -10);
        var follow = cam.AddComponent<CameraFollow>();
        follow.smoothCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        // The private m_currentSize starts at 8, the same as the effect's backCamSize.
        Set(follow, "m_currentSize", 8f);
        // The start effect aims for a size of 12 and then returns to 8, with 1 second in, a 2
        // second delay and 1 second out.
        follow.startCameraEffect = new CameraFollow.CameraEffect { targetCamSize = 12f, inSmoothTime = 1f, targetTimeDelay = 2f, outSmoothTime = 1f, backCamSize = 8f };

        // Centred at x 100 and 300 wide, the ground spans x from -50 to 250; with centre -0.5 and
        // height 1, its top is at y = 0.
        Solid<BoxCollider2D>("Ground", 100, -.5f, GroundLayer).size = new Vector2(300, 1);

        var launcher = At(Obj("Launcher", null), 10, 1.5f);
        // The trigger is 2 by 3 around (10, 1.5), so it covers x 9 to 11 and y 0 to 3.
        var trigger = launcher.AddComponent<BoxCollider2D>();
        trigger.isTrigger = true;
        trigger.size = new Vector2(2, 3);
        var arrow = Obj("Arrow", launcher.transform, typeof(SpriteRenderer));
        var arrowHead = Obj("ArrowHead", launcher.transform, typeof(SpriteRenderer));
        var sl = launcher.AddComponent<StickmanLauncher>();
        sl.arrow = arrow.transform;
        sl.arrowHead = arrowHead.transform;

        g.manager = Obj("GameManager", null).AddComponent<GameManager>();
        g.manager.gameType = type;
        g.manager.stickmanStart = At(Obj("StickmanStart", null), 0, 0).transform;
        // Engine.Prefab receives a delegate that builds the stickman; the delegate keeps this
        // scene's tricks and outfits.
        g.manager.stickmanPrefab = Engine.Prefab(() => Stickman(tricks, outfits)).transform;
        // One stickman is also placed at the origin, which is where StickmanStart sits.
        UnityEngine.Object.Instantiate(g.manager.stickmanPrefab, Vector3.zero, Quaternion.identity);

        Obj("WorldCanvas", null).AddComponent<WorldCanvas>();
        Hud(g, tricks, outfits, outfitPrices);
        return g;
    }

    static GameObject Stickman(Trick[] tricks, OutfitKit[] outfits)
    {
        var root = Obj("Stickman", null);
        root.tag = "Player";
        root.layer = StickmanLayer;
        var ssm = root.AddComponent<StickmanStateMachine>();
        // The run loop lasts 0.5 seconds, fires PlayFootstepSound halfway at 0.25 and carries a
        // root motion of 4 along x.
        var run = new AnimationClip("run", .5f, true, new AnimationEvent("PlayFootstepSound", .25f)) { rootMotion = new Vector2(4, 0) };
        // The run animator is added but left disabled.
        Anim(root, run).enabled = false;
        ssm.IKRoot = Obj("IKRoot", root.transform).transform;
        ssm.skeletRoot = Obj("Skeleton", root.transform).transform;
        var outfit = root.AddComponent<Outfit>();
        outfit.outfits = outfits.ToList();
        outfit.target = root.AddComponent<OutfitTarget>();
        // Limbs fills overlays with one "Outfit" child per limb, and that array becomes the outfit
        // target's limb list.
        var overlays = new Transform[14];
        // The skeleton's limbs are Static bodies, and PhysicsModel builds the same fourteen limbs
        // as Dynamic ones.
        ssm.limbs = Limbs(ssm.skeletRoot, RigidbodyType2D.Static, overlays);
        outfit.target.limbs = overlays;
        ssm.physicsModel = PhysicsModel(tricks).transform;
        ssm.jumpForce = 15f;
        return root;
    }

    static Rigidbody2D[] Limbs(Transform parent, RigidbodyType2D type, Transform[] overlays)
    {
        // The fixed count of 14 must match the rows of LimbBoxes and the length of the overlays
        // array that callers pass in.
        var limbs = new Rigidbody2D[14];
        for (int i = 0; i < 14; i++)
        {
            // Columns 0 and 1 give the local position and columns 2 and 3 the box size: row 3 sits
            // at (0, 2.3) and is 0.5 by 0.5.
            var box = Solid<BoxCollider2D>(LimbNames[i], LimbBoxes[i, 0], LimbBoxes[i, 1], StickmanLayer, parent);
            box.size = new Vector2(LimbBoxes[i, 2], LimbBoxes[i, 3]);
            box.GetComponent<SpriteRenderer>().sprite = new Sprite("limb");
            limbs[i] = Body(box, type);
            // The outfit overlay is a child of each limb box, so it moves with that limb.
            overlays[i] = Obj("Outfit", box.transform, typeof(SpriteRenderer)).transform;
        }
        return limbs;
    }

    static GameObject PhysicsModel(Trick[] tricks)
    {
        var root = Obj("PhysicsModel", null);
        root.layer = StickmanLayer;
        var slc = root.AddComponent<StickmanLimbsController>();
        var overlays = new Transform[14];
        slc.limbs = Limbs(root.transform, RigidbodyType2D.Dynamic, overlays);
        root.AddComponent<OutfitTarget>().limbs = overlays;
        // All fourteen limbs share one blood prefab.
        var blood = Engine.Prefab(() => Obj("Blood", null, typeof(SpriteRenderer)));
        slc.limbsScripts = slc.limbs.Select(l =>
        {
            var limb = l.gameObject.AddComponent<StickmanLimb>();
            // The damage thresholds rise in order: 30, then 120, then 150 for a fracture.
            limb.damageRedThreshold = 30f;
            limb.maxDamageRedThreshold = 120f;
            limb.fractureThreshold = 150f;
            limb.normalColor = Color.white;
            limb.hitColor = Color.red;
            limb.bloodPrefab = blood.transform;
            return limb;
        }).ToArray();
        // airTimeMask covers the ground and grab layers (1536), and grabMask covers the grab layer
        // alone (1024).
        slc.airTimeMask = (1 << GroundLayer) | (1 << GrabLayer);
        slc.grabMask = 1 << GrabLayer;
        slc.grabForce = 5f;
        slc.grabBreakForce = 1000f;
        slc.rotateSpeed = 300f;
        // A spring state per trick, and "Stretch", the pose of every jump.
        slc.springStates = new[] { "Stretch" }.Concat(tricks.Select(t => t.trickName)).Select((name, n) => new SpringState
        {
            name = name,
            springs = new[] { new SpringPose { LIMB = 4, spring = new SpringInfo(new SpringJoint2D { connectedBody = slc.limbs[n % 3], distance = .5f + .1f * n, frequency = 5f, dampingRatio = .5f, breakForce = 1000f }, slc) } }
        }).ToList();
        // Index 0 is Stretch and index n is trick n - 1. Each state's spring joins LIMB 4 to
        // limbs[n % 3] at a distance of 0.5 + 0.1n: with three tricks, Stretch uses limb 0 at 0.5,
        // Superman limb 1 at 0.6, Ball limb 2 at 0.7 and Star limb 0 at 0.8. The machine starts in
        // Stretch.
        slc.currentSpringState = slc.springStates[0];
        // Limbs 5 and 7 are the lower box of each arm, at x 0.25 and -0.25 with y 1.4; their place
        // in this array becomes grabLimbID 0 or 1.
        var hands = new[] { 5, 7 };
        slc.grabLimbs = hands.Select((h, n) =>
        {
            var grab = slc.limbs[h].gameObject.AddComponent<StickmanGrabLimb>();
            grab.slc = slc;
            grab.grabLimbID = n;
            // Each grab anchor sits 0.2 below the centre of its hand.
            return new GrabLimb { limb = slc.limbs[h], anchorOffset = new Vector2(0, -.2f) };
        }).ToArray();
        return root;
    }

    static void Hud(Game g, Trick[] tricks, OutfitKit[] outfits, int[] outfitPrices)
    {
        var hud = g.hud = UI("HUD", null).AddComponent<CanvasManager>();
        var controls = g.controls = Group("Controls", hud.transform).transform;
        // controllsRoot and controls are the same group, so every HUD button and menu below lives
        // under it.
        hud.controllsRoot = controls.gameObject;
        hud.gameEndScreen = Group("GameEnd", hud.transform, false);
        hud.startButton = Btn("Start", controls, hud.StartLevel);
        // The Ungrab button starts hidden.
        hud.grabButton = Btn("Ungrab", controls, hud.UnGrab);
        hud.grabButton.gameObject.SetActive(false);
        Btn("Pause", controls, hud.Pause);
        Btn("Unpause", controls, hud.Unpause);
        Btn("Restart", controls, hud.RestartLevel);
        Btn("Menu", controls, hud.GotoMenu);
        // The direction is -1 for the left roll and +1 for the right, passed to every roll
        // handler.
        hud.rotateLeftButton = Roll("RollLeft", controls, hud, -1);
        hud.rotateRightButton = Roll("RollRight", controls, hud, 1);
        hud.levelPassAdButton = Btn("LevelPassVideo", controls, null);
        hud.levelPassAdAnim = Anim(hud.levelPassAdButton.gameObject, Clip("passLevelVideoAd", 1f, true));
        // The level pass button gets a looping clip and then starts hidden.
        hud.levelPassAdButton.gameObject.SetActive(false);

        hud.tricksMenuOpenButton = Btn("Tricks", controls, hud.OpenTricksMenu);
        hud.tricksShopNotificationRoot = Group("Notification", hud.tricksMenuOpenButton.transform);
        hud.tricksShopNotification = Txt("Count", hud.tricksShopNotificationRoot.transform);
        hud.outfitOpenButton = Btn("Outfit", controls, hud.OpenOutfitMenu);
        hud.outfitShopNotififcationRoot = Group("Notification", hud.outfitOpenButton.transform);
        hud.outfitShopNotification = Txt("Count", hud.outfitShopNotififcationRoot.transform);

        // hud.tricks must be set before the slots and TricksMenu, which reads hud.tricks for its
        // buttons.
        hud.tricks = tricks;
        // The slot count comes from CanvasManager's maxInventoryTricks value; Tutorial later reads
        // inventoryButtons[0], so at least one slot is needed there.
        for (int i = 0; i < hud.maxInventoryTricks; i++)
        {
            var slot = Btn("Slot" + i, controls, null).gameObject.AddComponent<TrickInventoryButton>();
            // Btn was given no action because the slot component did not exist yet, so the
            // listener is added here.
            slot.GetComponent<Button>().onClick.AddListener(slot.HandleClick);
            slot.slotID = i;
            slot.iconImage = Img("Icon", slot.transform);
            slot.selectImage = slot.GetComponent<Image>();
            slot.trickNameText = Txt("Name", slot.transform);
            slot.defaultSprite = new Sprite("empty-slot");
            slot.clearSlotImage = Btn("Clear", slot.transform, slot.Clear).GetComponent<Image>();
            // Each slot's Clear button starts hidden.
            slot.clearSlotImage.gameObject.SetActive(false);
            hud.inventoryButtons.Add(slot);
        }
        TricksMenu(hud, controls);
        OutfitMenu(hud, controls, outfits, outfitPrices);
    }

    static GameObject Roll(string name, Transform parent, CanvasManager hud, int direction)
    {
        var go = UI(name, parent, typeof(Image), typeof(EventTrigger));
        var triggers = go.GetComponent<EventTrigger>().triggers;
        var types = new[] { EventTriggerType.PointerEnter, EventTriggerType.PointerUp, EventTriggerType.PointerExit };
        // Each index pairs an event type with a handler: PointerEnter with MouseEnterRoll,
        // PointerUp with ReleaseRoll and PointerExit with MouseExitRoll. Commands' hold fires the
        // first, and its release fires the other two.
        var handlers = new UnityAction<BaseEventData>[] { e => hud.MouseEnterRoll(direction), e => hud.ReleaseRoll(direction), e => hud.MouseExitRoll(direction) };
        for (int i = 0; i < 3; i++)
        {
            var entry = new EventTrigger.Entry { eventID = types[i] };
            entry.callback.AddListener(handlers[i]);
            triggers.Add(entry);
        }
        // Both roll controls start hidden.
        go.SetActive(false);
        return go;
    }

    static void TricksMenu(CanvasManager hud, Transform controls)
    {
        var menu = Group("TricksMenu", controls, false);
        var tm = hud.tricksMenu = menu.AddComponent<TricksMenu>();
        tm.trickIconImage = Img("TrickIcon", menu.transform);
        tm.trickNameText = Txt("TrickName", menu.transform);
        tm.trickDescriptionText = Txt("TrickDescription", menu.transform);
        var buy = Btn("Buy", menu.transform, tm.TryUnlockTrick);
        tm.trickUnlockImage = buy.GetComponent<Image>();
        tm.trickCostText = Txt("Cost", buy.transform);
        tm.coinsText = Txt("Coins", menu.transform);
        tm.transperentSprite = new Sprite("transparent");
        // Trick buttons are laid out at 100 by 100 with an offset of 10 in each direction.
        tm.offsetXY = new Vector2(10, 10);
        tm.buttonSizeXY = new Vector2(100, 100);
        // Gold marks a trick that can be bought, and green one already unlocked.
        tm.unlockButtonColor = new Color(1, .8f, 0);
        tm.unlockedButtonColor = new Color(0, .8f, 0);
        Btn("Close", menu.transform, tm.CloseMenu);
        tm.messagePrefab = Engine.Prefab(() =>
        {
            var message = UI("Message", null, typeof(Image));
            // The message prefab plays a 1 second "message" clip, which has no end event.
            Anim(message, Clip("message", 1f));
            Txt("Text", message.transform);
            return message;
        }).transform;
        for (int i = 0; i < hud.tricks.Length; i++)
        {
            var b = Btn("Trick" + i, menu.transform, null);
            var tb = b.gameObject.AddComponent<TrickMenuButton>();
            b.onClick.AddListener(tb.HandleClick);
            tb.slotID = i;
            tb.selectImage = b.GetComponent<Image>();
            Set(tb, "button", b);
            // The icon's sprite name is the lowercased trick name, so "Superman" becomes
            // "superman", the same name Tricks gives the trick's sprite.
            Set(tb, "icon", Img("Icon", b.transform, hud.tricks[i].trickName.ToLower()));
            tb.normalColor = Color.white;
            tb.lockedColor = new Color(.5f, .5f, .5f);
            tb.selectedColor = new Color(0, 1, 0);
            Txt("Name", b.transform, hud.tricks[i].trickName);
            hud.shopButtons.Add(tb);
        }
    }

    static void OutfitMenu(CanvasManager hud, Transform controls, OutfitKit[] outfits, int[] prices)
    {
        var menu = Group("OutfitMenu", controls, false);
        var om = hud.outfitMenu = menu.AddComponent<OutfitMenu>();
        om.coinsText = Txt("Coins", menu.transform);
        // The cast works because UI puts a RectTransform on every element it makes.
        om.selectFrame = (RectTransform)Img("SelectFrame", menu.transform, "frame").transform;
        Btn("Close", menu.transform, om.CloseMenu);
        om.outfitButtons = outfits.Select((kit, i) =>
        {
            var b = Btn("Outfit" + i, menu.transform, null);
            var ob = b.gameObject.AddComponent<OutfitButton>();
            // Select's index i is a new parameter on each call, so every button's listener keeps
            // its own index.
            b.onClick.AddListener(() => ob.HandleClick(i));
            // prices[i] must exist for every outfit; the callers build the outfits from the same
            // prices array, so the lengths match.
            ob.prize = prices[i];
            ob.image = Img("Icon", b.transform, kit.kitName.ToLower());
            // Labels read like "Ninja 50 $".
            ob.kitNameText = Txt("Name", b.transform, kit.kitName + " " + prices[i] + " $");
            ob.lockMask = Img("Lock", b.transform, "lock").gameObject;
            return ob;
        }).ToArray();
    }

    static Trick[] Tricks(params int[] costs)
    {
        // Only three names exist, so more than three costs throw an IndexOutOfRangeException;
        // Tricks(0) yields just Superman at cost 0.
        string[] names = { "Superman", "Ball", "Star" }, about = { "Arms forward, body straight", "Tuck into a ball", "Arms and legs spread" };
        return costs.Select((c, i) => new Trick { trickName = names[i], trickDescription = about[i], cost = c, sprite = new Sprite(names[i].ToLower()) }).ToArray();
    }

    static OutfitKit[] Outfits(params int[] costs)
    {
        string[] names = { "Classic", "Ninja", "Knight" };
        // Outfit 0 (Classic) has no items; the others get one head sprite for LIMB 3, named like
        // "ninja-head", that hides the base limb.
        return costs.Select((c, i) => new OutfitKit
        {
            kitName = names[i],
            cost = c,
            outfitItems = i == 0 ? new List<OutfitItem>() : new List<OutfitItem> {
                new OutfitItem { LIMB = 3, sprite = new Sprite(names[i].ToLower() + "-head"), hideBaseLimb = true, scale = Vector3.one, rotation = Quaternion.identity, color = Color.white } }
        }).ToArray();
    }

    // Level mode: fail and complete screens, a kill object, a bouncy platform, a grab point that sets off a
    // giant wheel, a swing, a ball and the jump's path.
    static void Level()
    {
        // The same array gives both each kit's cost and its shop button price.
        int[] prices = { 0, 50, 150 };
        var g = Common(GameManager.GameType.standart, Tricks(100, 200, 300), Outfits(prices), prices);
        var gsc = UI("GameStateCanvas", null).AddComponent<GameStateCanvas>();
        gsc.levelCompleteGroup = Group("Complete", gsc.transform, false);
        Txt("Title", gsc.levelCompleteGroup.transform, "Level complete!");
        Btn("Menu", gsc.levelCompleteGroup.transform, gsc.GotoMenu);
        Btn("Restart", gsc.levelCompleteGroup.transform, gsc.RestartLevel);
        gsc.nextLevelButton = Btn("Next", gsc.levelCompleteGroup.transform, gsc.GotoNextLevel).gameObject;
        gsc.levelFailGroup = Group("Fail", gsc.transform, false);
        Txt("Title", gsc.levelFailGroup.transform, "Level failed");
        Btn("Menu", gsc.levelFailGroup.transform, gsc.GotoMenu);
        Btn("Restart", gsc.levelFailGroup.transform, gsc.RestartLevel);

        // Spikes span x 31 to 37, and their bottom at y 0 rests on the ground's top.
        var spikes = Solid<BoxCollider2D>("Spikes", 34, .25f, GroundLayer);
        spikes.size = new Vector2(6, .5f);
        spikes.gameObject.AddComponent<KillObject>();
        // The bouncy pad spans x 20 to 24, takes two touches and turns red by its end.
        var bouncy = Solid<BoxCollider2D>("Bouncy", 22, .25f, GroundLayer);
        bouncy.size = new Vector2(4, .5f);
        var lb = bouncy.gameObject.AddComponent<LimitedBouncy>();
        lb.touchesLimit = 2;
        lb.spriteRend = bouncy.GetComponent<SpriteRenderer>();
        lb.endColor = new Color(1, 0, 0);

        var wheel = At(Obj("GiantWheel", null, typeof(SpriteRenderer)), 26, 8).AddComponent<GiantWheel>();
        // The wheel's own body is kinematic with no gravity, and the hinge on the same object
        // belongs to it.
        wheel.jointRb = Body(wheel, RigidbodyType2D.Kinematic, 0f);
        wheel.joint = wheel.gameObject.AddComponent<HingeJoint2D>();
        // The grab point is a trigger on GrabLayer, so grabMask (1 << 10) matches it; its
        // interaction chain holds the wheel.
        var grab = Solid<CircleCollider2D>("GrabPoint", 16, 5, GrabLayer);
        grab.isTrigger = true;
        Body(grab, RigidbodyType2D.Kinematic);
        grab.gameObject.AddComponent<GrabPoint>().interactionChain = new Interactable[] { wheel };

        var swing = At(Obj("Swing", null), 19, 6).AddComponent<Swing>();
        swing.waitForConnection = true;
        // Support and Head are children of the swing at (19, 6), so their local offsets put
        // Support at world (19, 7) and Head at (19, 5).
        swing.support = Body(Solid<BoxCollider2D>("Support", 0, 1, GroundLayer, swing.transform), RigidbodyType2D.Kinematic);
        swing.stick = Body(Obj("Stick", swing.transform, typeof(SpriteRenderer)).transform, RigidbodyType2D.Kinematic, 0f);
        var head = Solid<CircleCollider2D>("Head", 0, -1, GrabLayer, swing.transform);
        // The head is a trigger on GrabLayer, like the grab point.
        head.isTrigger = true;
        swing.head = Body(head, RigidbodyType2D.Kinematic, 0f);

        var ball = Solid<CircleCollider2D>("Ball", 14, 8, GroundLayer);
        Body(ball, RigidbodyType2D.Kinematic);
        var b = ball.gameObject.AddComponent<Ball>();
        // The ball is kinematic at (14, 8), with respawn on restart and a delay of 1.
        b.respawnOnRestart = true;
        b.delay = 1f;

        var path = Obj("PathDrawer", null, typeof(LineRenderer)).AddComponent<PathDrawer>();
        // The one trackable draws into the PathDrawer object's own LineRenderer.
        path.trackables = new[] { new Trackable { line = path.GetComponent<LineRenderer>() } };
    }

    // Sandbox mode (and the tutorial): the score counter, its end screen and the challenges.
    static void Sandbox(bool tutorial)
    {
        // The tutorial sells one free outfit and one free trick; the other sandbox scenes use the
        // level prices.
        int[] prices = tutorial ? new[] { 0 } : new[] { 0, 50, 150 };
        var tricks = tutorial ? Tricks(0) : Tricks(100, 200, 300);
        var g = Common(GameManager.GameType.sandbox, tricks, Outfits(prices), prices);
        var counter = Obj("Counter", null).AddComponent<StickmanSandboxCounter>();
        // Score i is 10 + 40i for front and back flips alike: Stretch gets 10, then Superman 50,
        // Ball 90 and Star 130.
        counter.tricksScores = new[] { "Stretch" }.Concat(tricks.Select(t => t.trickName))
            .Select((name, i) => new TrickScore { trickName = name, frontflipScore = 10 + 40 * i, backflipScore = 10 + 40 * i }).ToArray();
        counter._trickText = Engine.Prefab(() =>
        {
            var text = UI("TrickText", null, typeof(Text), typeof(TrickText));
            // The trick text fires Delete at the end of its 1 second clip.
            Anim(text, Clip("trickText", 1f, false, "Delete"));
            return text;
        }).transform;

        var sgc = UI("SandboxGameCanvas", null).AddComponent<SandboxGameCanvas>();
        var end = sgc.levelEndGroup = Group("End", sgc.transform, false);
        sgc.damageValueText = Txt("Damage", end.transform);
        sgc.frontflipsValueText = Txt("Frontflips", end.transform);
        sgc.backflipsValueText = Txt("Backflips", end.transform);
        sgc.aitTimeValueText = Txt("AirTime", end.transform);
        sgc.scoreValueText = Txt("Score", end.transform);
        sgc.coinsText = Txt("Coins", end.transform);
        Btn("Menu", end.transform, sgc.GotoMenu);
        Btn("Restart", end.transform, sgc.RestartLevel);
        Btn("Next", end.transform, sgc.GotoNextLevel);

        // Only one of the two is built: the tutorial has no challenges, and the sandbox levels
        // have no tutorial.
        if (tutorial) Tutorial(g);
        else Challenges();
    }

    static void Challenges()
    {
        var canvas = UI("ChallengeCanvas", null).AddComponent<ChallengeCanvas>();
        var window = canvas.challengeWindow = Group("Window", canvas.transform);
        canvas.challengeText = Txt("Task", window.transform);
        canvas.challengeReward = Txt("Reward", window.transform);
        // The switch clip runs 1.5 seconds, firing ChallengeSwitchCallback at the midpoint and
        // AddReward at the end.
        var switchClip = new AnimationClip("challengeSwitch", 1.5f, false,
            new AnimationEvent("ChallengeSwitchCallback", .75f), new AnimationEvent("AddReward", 1.5f));
        canvas.anim = Anim(window, Clip("challengeHidden", .1f), Clip("challengeDown", .5f), Clip("challengeUp", .5f), switchClip);
        var callback = window.AddComponent<ChallengeAnimationCallback>();
        callback.canvas = canvas;
        var manager = Obj("ChallengeManager", null).AddComponent<ChallengeManager>();
        manager.canvas = canvas;
        // The challenges are an air time of 1 second per round, 3 frontflips across all rounds and
        // 3000 points in one round, with rewards of 50, 100 and 200.
        manager.challenges = new List<Challenge> {
            new Challenge { text = "Fly for 1 second", type = ChallengeType.airTime, complitionType = ChallengeComplitionType.oneRound, targetValue = 1, reward = 50 },
            new Challenge { text = "Make 3 frontflips in all", type = ChallengeType.frontflip, complitionType = ChallengeComplitionType.allTime, targetValue = 3, reward = 100 },
            new Challenge { text = "Score 3000 in one round", type = ChallengeType.score, complitionType = ChallengeComplitionType.oneRound, targetValue = 3000, reward = 200 } };
    }

    static void Tutorial(Game g)
    {
        var tm = UI("Tutorial", null).AddComponent<TutorialManager>();
        // The tutorial starts in the toJump state.
        tm.tutorialState = TutorialState.toJump;
        tm.beforePlayGroup = Group("BeforePlay", tm.transform);
        Txt("Hint", tm.beforePlayGroup.transform, "Dress up in the outfit shop, buy a trick, then press Start");
        tm.onStartGroup = Group("OnStart", tm.transform);
        Txt("Hint", tm.onStartGroup.transform, "Tap to aim the jump when time slows down");
        tm.onJumpGroup = Group("OnJump", tm.transform);
        Txt("Hint", tm.onJumpGroup.transform, "Use your trick!");
        tm.tutorialEndGroup = Group("End", tm.transform);
        Txt("Hint", tm.tutorialEndGroup.transform, "Tutorial complete!");
        tm.worldJumpCursor = Obj("JumpCursor", null, typeof(SpriteRenderer));
        tm.anim = Anim(Obj("Pointer", tm.transform, typeof(Image)), Clip("idle", 1f, true), Clip("outfitMenu", 1f, true),
            Clip("tricksMenuOpen", 1f, true), Clip("tricksMenu", 1f, true), Clip("tricksUse", 1f, true));
        var hud = g.hud;
        // Paths are resolved below the Controls group, so "Restart" is the HUD's button and
        // "TricksMenu/Buy" is the Buy button inside the tricks menu; a wrong path makes Find
        // return null and GetComponent throw.
        Func<string, Button> button = path => g.controls.Find(path).GetComponent<Button>();
        tm.tricksOpenButton = hud.tricksMenuOpenButton;
        tm.restartButton = button("Restart");
        tm.menuButton = button("Menu");
        tm.outfitMenuButton = hud.outfitOpenButton;
        // Index 0 is the tutorial's one outfit and, below, its one trick button and its first
        // inventory slot, all made by Common above.
        tm.outfitBuyButton = hud.outfitMenu.outfitButtons[0].GetComponent<Button>();
        tm.tricksBuyButton = button("TricksMenu/Buy");
        tm.inventorySlotButton = hud.inventoryButtons[0].GetComponent<Button>();
        tm.startButton = hud.startButton;
        tm.tricksShopPurchaseButton = hud.shopButtons[0].GetComponent<Button>();
    }

    // Killer mode: two target bots, the weapon and the attempts.
    static void Killer()
    {
        int[] prices = { 0, 50, 150 };
        Common(GameManager.GameType.killer, Tricks(100, 200, 300), Outfits(prices), prices);
        var kgm = Obj("KillerGameManager", null).AddComponent<KillerGameManager>();
        // The player gets three attempts.
        kgm.maxAttempts = 3;
        var blood = Engine.Prefab(() => Obj("Blood", null, typeof(SpriteRenderer)));
        var blow = Engine.Prefab(() => Obj("HeadBlow", null, typeof(SpriteRenderer)));
        // The bots stand at x 18 and 29.5, named Bot0 and Bot1, and share one blood and one
        // head-blow prefab.
        kgm.targets = new[] { 18f, 29.5f }.Select((x, i) => Bot("Bot" + i, x, blood.transform, blow.transform)).ToList();

        var kgc = UI("KillerGameCanvas", null).AddComponent<KillerGameCanvas>();
        kgc.targetsInfoGroup = Group("Targets", kgc.transform);
        kgc.targetsCountText = Txt("Count", kgc.targetsInfoGroup.transform);
        kgc.attemptsInfoGroup = Group("Attempts", kgc.transform);
        kgc.attemptsCountText = Txt("Count", kgc.attemptsInfoGroup.transform);
        kgc.winGroup = Group("Win", kgc.transform, false);
        kgc.winTargetsText = Txt("Targets", kgc.winGroup.transform);
        kgc.rewardText = Txt("Reward", kgc.winGroup.transform);
        Btn("Menu", kgc.winGroup.transform, kgc.GotoMenu);
        kgc.nextLevelButton = Btn("Next", kgc.winGroup.transform, kgc.NextLevel).gameObject;
        kgc.failGroup = Group("Fail", kgc.transform, false);
        kgc.failTargetsText = Txt("Targets", kgc.failGroup.transform);
        Btn("Menu", kgc.failGroup.transform, kgc.GotoMenu);
        Btn("Restart", kgc.failGroup.transform, kgc.Restart);

        var weapons = Obj("WeaponManager", null).AddComponent<WeaponManager>();
        weapons.weaponPrefab = Engine.Prefab(() =>
        {
            // The sword is on StickmanLayer, which is the layer in the bots' damageLayerMask (1 <<
            // 8).
            var sword = Solid<BoxCollider2D>("Sword", 0, 0, StickmanLayer);
            sword.size = new Vector2(.1f, .8f);
            return sword.gameObject;
        }).transform;
    }

    static KillTarget Bot(string name, float x, Transform blood, Transform blow)
    {
        // The bot's root stands at y 0, on the ground's top.
        var root = At(Obj(name, null), x, 0);
        var target = root.AddComponent<KillTarget>();
        target.maxHealth = 150f;
        target.headBlowParticle = blow;
        target.deadHeadColor = new Color(.3f, 0, 0);
        string[] parts = { "Body", "Head", "LeftLeg", "RightLeg" };
        // With x, y, width and height per row, the body spans y 0.8 to 2.0, the head 2.05 to 2.55
        // and the legs 0 to 0.8.
        float[,] boxes = { { 0, 1.4f, .4f, 1.2f }, { 0, 2.3f, .5f, .5f }, { -.1f, .4f, .15f, .8f }, { .1f, .4f, .15f, .8f } };
        target.limbs = parts.Select((p, i) =>
        {
            // The bot parts use layer 11, a layer none of the masks here include.
            var box = Solid<BoxCollider2D>(p, boxes[i, 0], boxes[i, 1], 11, root.transform);
            box.size = new Vector2(boxes[i, 2], boxes[i, 3]);
            Body(box, RigidbodyType2D.Kinematic);
            var limb = box.gameObject.AddComponent<StickmanBotLimb>();
            limb.damageRedThreshold = 20f;
            limb.maxDamageRedThreshold = 80f;
            limb.fractureThreshold = 100f;
            limb.normalColor = Color.white;
            limb.hitColor = Color.red;
            limb.deadNormalColor = new Color(.5f, .5f, .5f);
            limb.bloodPrefab = blood;
            limb.damageLayerMask = 1 << StickmanLayer;
            limb.stickmanBot = target;
            // Only the two legs, indices 2 and 3, are bearing limbs.
            limb.isBearingLimb = i >= 2;
            return limb;
        }).ToArray();
        // limbs[1] is the head, and its SpriteRenderer is what the dead head color applies to.
        target.head = target.limbs[1].GetComponent<SpriteRenderer>();
        // The head hangs on the body through a hinge.
        target.head.gameObject.AddComponent<HingeJoint2D>().connectedBody = target.limbs[0].GetComponent<Rigidbody2D>();
        // The one pose spring joins the body to the left leg.
        var pose = target.limbs[0].gameObject.AddComponent<SpringJoint2D>();
        pose.connectedBody = target.limbs[2].GetComponent<Rigidbody2D>();
        target.poseSprings = new[] { pose };
        return target;
    }
}
