/*
 * Builds each scene's objects in code and registers the builders with the engine host by scene
 * name. Build clears the shared roots list, runs one scene method that creates objects through
 * Make, and then activates every root, so components start up only after all their fields are
 * wired. Splash holds the persistent managers, the object pool and the loading screen; MainMenu
 * the menu panel and buttons; Level1 the player, camera, HUD, walls and a patrolling guard;
 * TestEffects a bare player. SetField and Blank fill in private fields and named blank sprites as
 * the scene data would.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Curve;
using HighlightingSystem;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code as the scene files would hold them: each object is made inactive, its
/// fields are set as the inspector would, then the scene's roots are activated. Art is blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Register gives layers 8 and 9 their names; Level1 puts the player on layer 8, and the
    /// guard's light cone checks both.
    /// </summary>
    public const int PlayerLayer = 8;
    public const int PlayerSoundLayer = 9;
    /// <summary>The walls' layer, Default.</summary>
    public const int WallMask = 1 << 0;

    /// <summary>
    /// Shared by Make and Build: it holds the root objects of the scene being built and is cleared
    /// at the start of each Build.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>Names the user layers and registers Splash, MainMenu, Level1 and TestEffects.</summary>
    public static void Register()
    {
        EngineHost.NameLayer(PlayerLayer, "Player");
        EngineHost.NameLayer(PlayerSoundLayer, "PlayerSound");
        // Each builder runs when the scene of that name loads. The game scenes use the GameLevels
        // names, which is what LevelLoader passes to SceneManager.LoadScene.
        EngineHost.RegisterScene("Splash", () => Build(Splash));
        EngineHost.RegisterScene(GameLevels.MainMenu.ToString(), () => Build(MainMenu));
        EngineHost.RegisterScene(GameLevels.Level1.ToString(), () => Build(Level1));
        EngineHost.RegisterScene(GameLevels.TestEffects.ToString(), () => Build(TestEffects));
    }

    static void Build(Action scene)
    {
        // Clearing first keeps roots from an earlier scene from being activated again.
        roots.Clear();
        scene();
        foreach (GameObject root in roots)
            root.SetActive(true);
    }

    /// <summary>A new object under parent (a root when null), inactive until its scene is activated.</summary>
    public static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        // A RectTransform has to be passed to the constructor so the object is created with it in
        // place of a plain Transform. Every other type is added only after the object is switched
        // off or parented under an inactive root, so their Awake waits for Build.
        GameObject go = new GameObject(name, Array.FindAll(components, t => t == typeof(RectTransform)));
        if (parent == null)
        {
            // Deactivating before the components are added keeps their Awake and OnEnable from
            // running until Build turns the root on.
            go.SetActive(false);
            roots.Add(go);
        }
        else
            go.transform.SetParent(parent.transform, false);
        foreach (Type type in components)
            if (type != typeof(RectTransform))
                go.AddComponent(type);
        return go;
    }

    /// <summary>Sets a serialized private field, as the inspector does.</summary>
    public static void SetField(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Makes a 1×1 sprite with its pivot at the centre; the name is what
    /// SpritesManager.GetUIIconFor matches against.
    /// </summary>
    static Sprite Blank(string name)
    {
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    public static void Splash()
    {
        // The Singletons root carries PersistentObject and its tag and parents every manager. Its
        // children are made in the order LevelLoader, SpritesManager, ObjectPool, LoadingScreen,
        // which is their hierarchy order, and the root is handed to UISplashScreen as
        // SingletonsParent below.
        GameObject singletons = Make("Singletons", null, typeof(PersistentObject));
        singletons.tag = Tags.GetTagFor(Tags.GameTags.PersistentObject);
        LevelLoader loader = Make("LevelLoader", singletons, typeof(LevelLoader)).GetComponent<LevelLoader>();
        // The icons are named LightIcon and SoundIcon so lookups by name find them.
        Make("SpritesManager", singletons, typeof(SpritesManager)).GetComponent<SpritesManager>().uiIcons = new[] { Blank("LightIcon"), Blank("SoundIcon") };
        GameObject pool = Make("ObjectPool", singletons, typeof(ObjectPool));
        GameObject sphere = Make("EmpBlastSphere", pool, typeof(SphereCollider), typeof(Rigidbody), typeof(PoolItem), typeof(EmpBlastSphere));
        // The prefab is switched off on its own, so it stays inactive when the roots are
        // activated. ObjectPool copies it with Instantiate.
        sphere.SetActive(false);
        sphere.tag = "EMP";
        // Ignore Raycast keeps the trigger sphere out of default raycasts while it still overlaps
        // colliders.
        sphere.layer = LayerMask.NameToLayer("Ignore Raycast");
        sphere.GetComponent<SphereCollider>().isTrigger = true;
        // GetItemFromPool finds the pool by "EMP" and the prefab by its object name, so callers
        // ask for ("EMP", "EmpBlastSphere"). ObjectPool.Init reads each prefab's
        // PoolItem.minCount, which requires a PoolItem on the sphere.
        pool.GetComponent<ObjectPool>().pools = new[] { new ObjectPool.Pool { name = "EMP", prefabs = new[] { sphere } } };
        GameObject loading = Make("LoadingScreen", singletons, typeof(RectTransform), typeof(CanvasGroup), typeof(UILevelLoading));
        // The loading screen starts inactive and fully transparent; LevelLoader reaches it through
        // levelLoading, and Status prints its CanvasGroup alpha.
        loading.SetActive(false);
        loading.GetComponent<CanvasGroup>().alpha = 0;
        loading.GetComponent<UILevelLoading>().cg = loading.GetComponent<CanvasGroup>();
        loader.levelLoading = loading.GetComponent<UILevelLoading>();

        GameObject canvas = Make("SplashCanvas", null, typeof(RectTransform), typeof(Canvas), typeof(UISplashScreen));
        UISplashScreen splash = canvas.GetComponent<UISplashScreen>();
        // Status reports this slider's value and maximum as the splash bar.
        splash.LoadingBarSlider = Make("LoadingBar", canvas, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        splash.SingletonsParent = singletons;
    }

    public static void MainMenu()
    {
        GameObject canvas = Make("MenuCanvas", null, typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler));
        GameObject panel = Make("Panel", canvas, typeof(RectTransform), typeof(CanvasGroup), typeof(UIAnimator));
        UIAnimator panelAnimator = panel.GetComponent<UIAnimator>();
        panelAnimator.smoothingCurveType = LeanTweenType.easeOutQuad;
        Image focusBG = Make("FocusBG", panel, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        // Black at 60% opacity.
        focusBG.color = new Color(0, 0, 0, 0.6f);
        // focusBG and MainUIContainer are private serialized fields, so they are set by
        // reflection. A misspelt name makes GetField return null, and SetField then throws.
        SetField(panelAnimator, "focusBG", focusBG);
        GameObject container = Make("MainUIContainer", panel, typeof(RectTransform));
        SetField(panelAnimator, "MainUIContainer", container.transform);

        UIComponentAnimator title = Make("Title", container, typeof(RectTransform), typeof(UIComponentAnimator)).GetComponent<UIComponentAnimator>();
        // The title's default position is 300 units above its container's origin.
        title.defaultPos = new Vector3(0, 300, 0);
        UIComponentEnterAnimator logo = Make("Logo", container, typeof(RectTransform), typeof(CanvasGroup), typeof(UIComponentEnterAnimator)).GetComponent<UIComponentEnterAnimator>();
        logo.animSpeed = UIComponentEnterAnimator.AnimSpeed.Normal;
        // HelperMethods on Buttons is what Program's click command looks up; no other scene builds
        // one.
        Make("Buttons", container, typeof(RectTransform), typeof(HelperMethods));
    }

    public static void Level1()
    {
        GameObject player = Make("Player", null, typeof(Rigidbody), typeof(SphereCollider), typeof(LightMovement), typeof(SoundMovement),
            typeof(PlayerRotator), typeof(PlayerAbilityListener), typeof(PlayerVFX));
        // Layer 8, named Player in Register, is one of the layers the guard's light-cone mask
        // includes.
        player.layer = PlayerLayer;
        player.tag = Tags.GetTagFor(Tags.GameTags.Player);
        Rigidbody body = player.GetComponent<Rigidbody>();
        // Mass 100 with drag 2 and angular drag 5; Status reads the resulting velocity as the
        // player's speed.
        body.mass = 100;
        body.drag = 2;
        body.angularDrag = 5;
        LightMovement lightMovement = player.GetComponent<LightMovement>();
        // LightMovement tests against WallMask, layer 0, which is the layer the walls made by Wall
        // keep.
        lightMovement.layerMask = WallMask;
        lightMovement.turnTimeThreshold = 0.5f;
        lightMovement.turnTimeSpeed = 5;
        player.GetComponent<PlayerRotator>().rotationSensitivity = 1000;
        PlayerAbilityListener abilities = player.GetComponent<PlayerAbilityListener>();
        abilities.rb = body;
        abilities.playerLight = Make("PlayerLight", player, typeof(Light)).GetComponent<Light>();
        // Sphere and SoundWave are empty children; only the objects themselves are referenced.
        abilities.SphereObj = Make("Sphere", player);
        abilities.SoundWaveObj = Make("SoundWave", player);
        PlayerVFX vfx = player.GetComponent<PlayerVFX>();
        vfx.lightPS = Make("LightPS", player, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        vfx.soundPS = Make("SoundPS", player, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        vfx.empPS = Make("EmpPS", player, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        vfx.xrayPS = Make("XrayPS", player, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

        GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(CharacterFollower), typeof(RotationRestricter));
        camera.tag = "MainCamera";
        // The camera starts at the same (0, 3, -6) offset CharacterFollower is given from the
        // player, who starts at the origin.
        camera.transform.localPosition = new Vector3(0, 3, -6);
        CharacterFollower follower = camera.GetComponent<CharacterFollower>();
        follower.playerTransform = player.transform;
        follower.characterOffset = new Vector3(0, 3, -6);
        RotationRestricter restricter = camera.GetComponent<RotationRestricter>();
        restricter.playerTransform = player.transform;
        restricter.lowerRotationLimit = -30;
        restricter.upperRotationLimit = 30;

        GameObject hud = Make("HUD", null, typeof(RectTransform), typeof(Canvas));
        GameObject button = Make("SwitchButton", hud, typeof(RectTransform), typeof(Image), typeof(ModeSwitch));
        button.GetComponent<ModeSwitch>().SwitchButtonImg = button.GetComponent<Image>();
        // The meter is tied to the EMP ability. Status prints its fill amount, or "hidden" while
        // FillImg is disabled.
        GameObject meter = Make("EmpMeter", hud, typeof(RectTransform), typeof(UICoolDownMeter));
        UICoolDownMeter coolDown = meter.GetComponent<UICoolDownMeter>();
        coolDown.abilityCooldown = WavyAbilityType.EMP;
        coolDown.BGImg = Make("BG", meter, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        coolDown.FillImg = Make("Fill", meter, typeof(RectTransform), typeof(Image)).GetComponent<Image>();

        // A solid wall 8 units along +z and a passable glass wall 8 units along -x, both on layer
        // 0.
        Wall("Wall", new Vector3(0, 0, 8), new Vector3(10, 3, 1), typeof(UnPassableWall));
        Wall("GlassWall", new Vector3(-8, 0, 0), new Vector3(1, 3, 10), typeof(PassableWall));
        Guard(new Vector3(6, 0, 4));
        Make("Pickup", null, typeof(Hover)).transform.localPosition = new Vector3(-4, 1, 4);
    }

    static void Wall(string name, Vector3 position, Vector3 size, Type kind)
    {
        // A BoxCollider's default size is one unit, so the scale alone sets the wall's dimensions.
        // A new object's layer is 0, which puts it inside WallMask.
        GameObject wall = Make(name, null, typeof(BoxCollider), kind);
        wall.transform.localPosition = position;
        wall.transform.localScale = size;
    }

    /// <summary>A robot guard patrolling a closed square of side 8 from start, with its light cone.</summary>
    public static GameObject Guard(Vector3 start)
    {
        GameObject path = Make("PatrolPath", null, typeof(BGCurve));
        BGCurve curve = path.GetComponent<BGCurve>();
        // These are the four corners of a square of side 8. With Closed the last point joins back
        // to the first, giving four sections and a length of 32. For example, start (6, 0, 4)
        // gives corners (6, 0, 4), (14, 0, 4), (14, 0, 12) and (6, 0, 12).
        curve.Points = new[] { start, start + new Vector3(8, 0, 0), start + new Vector3(8, 0, 8), start + new Vector3(0, 0, 8) };
        curve.Closed = true;

        GameObject guard = Make("Guard", null, typeof(RobotEnemy), typeof(Patrol), typeof(LookAround), typeof(SphereCollider), typeof(EnemySoundDetector),
            typeof(Highlighter), typeof(Animator), typeof(EnemyAbilitiesListener), typeof(Enemy));
        guard.transform.localPosition = start;
        // Facing +x points the guard along the first section, towards the second corner.
        guard.transform.localRotation = Quaternion.LookRotation(Vector3.right);
        guard.GetComponent<SphereCollider>().isTrigger = true;
        // A trigger sphere of radius 6 around the guard, used for overlap events, not collisions.
        guard.GetComponent<SphereCollider>().radius = 6;
        GameObject cone = Make("LightCone", guard, typeof(Light), typeof(BoxCollider), typeof(LightConeDetector));
        Light spot = cone.GetComponent<Light>();
        spot.intensity = 2;
        BoxCollider coneBox = cone.GetComponent<BoxCollider>();
        coneBox.isTrigger = true;
        // The box is 0.01 on each side and centred 0.005 forward, so it spans from the cone's
        // origin to 0.01 ahead of it.
        coneBox.size = new Vector3(0.01f, 0.01f, 0.01f);
        coneBox.center = new Vector3(0, 0, 0.005f);
        LightConeDetector detector = cone.GetComponent<LightConeDetector>();
        detector.coneLight = spot;
        // 1 | 256 | 512 = 769: the walls plus both player layers.
        detector.layerMask = WallMask | 1 << PlayerLayer | 1 << PlayerSoundLayer;

        RobotEnemy robot = guard.GetComponent<RobotEnemy>();
        robot.curve = curve;
        robot.patrolSpeed = 5;
        robot.patrolRotateSpeed = 5;
        robot.patrolLookAroundSpeed = 20;
        robot.spotLight = spot;
        robot.eyeRenderer = Make("Eye", guard, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
        // Green while enabled, red while disabled.
        robot.enabledColor = new Color(0, 1, 0);
        robot.disabledColor = new Color(1, 0, 0);
        detector.parentEnemy = robot;
        LookAround lookAround = guard.GetComponent<LookAround>();
        lookAround.robotEnemy = robot;
        lookAround.enabled = false;

        Animator animator = guard.GetComponent<Animator>();
        // Patrol is added first, so it is the entry state taken on the animator's first
        // evaluation; it has no behaviours.
        animator.AddState("Patrol");
        animator.AddState("LookAround", new PatrolLookAround());
        animator.AddState("Disabled", new Disabled());
        // Transitions are tried in the order added, and the first that fits is taken. The
        // any-state move to Disabled comes first, so the Disabled bool wins over the others. While
        // the bool stays set, this transition also matches from Disabled itself, re-entering it
        // each frame and restarting its clock.
        animator.AddTransition(null, "Disabled", "Disabled");
        animator.AddTransition("Patrol", "LookAround", "ReachedCurveVertex");
        // LookAround returns to Patrol after 2 seconds in the state, with no condition.
        animator.AddTransition("LookAround", "Patrol", null, 2);
        // Disabled returns to Patrol once the Disabled bool is clear and 5 seconds have passed
        // since the state was last entered.
        animator.AddTransition("Disabled", "Patrol", null, 5);
        return guard;
    }

    public static void TestEffects()
    {
        // A smaller setup for effects: PlayerControl in place of the Level1 movement components,
        // and no camera, HUD, walls or guard. The player keeps layer 0 and has no tag set.
        GameObject player = Make("Player", null, typeof(Rigidbody), typeof(SphereCollider), typeof(PlayerControl), typeof(PlayerVFX));
        player.GetComponent<Rigidbody>().mass = 100;
        player.GetComponent<Rigidbody>().drag = 2;
        PlayerVFX vfx = player.GetComponent<PlayerVFX>();
        vfx.lightPS = Make("LightPS", player, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        vfx.soundPS = Make("SoundPS", player, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        vfx.empPS = Make("EmpPS", player, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        vfx.xrayPS = Make("XrayPS", player, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        Make("Pickup", null, typeof(Hover)).transform.localPosition = new Vector3(2, 1, 2);
    }
}
