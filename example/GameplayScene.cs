// The scenes as their scene files would hold them, made in code (scene files are not written):
// what the menu scene leaves alive, and the gameplay scene (build index 2) with its 10 levels.
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// Build fills one Gameplay_Script_Handler with every prefab, UI element and level root that the
/// game later reads from it. Level, Target, Guns, Round and Bar build their pieces through Make,
/// and Asset makes named assets.
/// </summary>
public static class GameplayScene
{
    // Flags: C camera mode (the selected plane flies), T tutorial, A anti-aircraft (else PlaneThree
    // when not C), M missile button, P map, E enemy health bar, B player is the main target, O no ocean.
    // Contents: a airbase, s two battleships, m main ship, t countdown, c checkpoint arrows,
    // e enemy planes and their enabler.
    static readonly string[,] Levels =
    {
        { "CTP", "100", "ac", "Fly through the checkpoints and bomb the airbase" },
        { "CPM", "100", "a", "Destroy the enemy airbase" },
        { "CEM", "2", "s", "Sink both battleships" },
        { "CB", "2", "mste", "Guard the carrier and sink the battleships" },
        { "A", "2", "se", "Sink the battleships from the coast" },
        { "", "100", "a", "Bomb the airbase" },
        { "CMP", "2", "st", "Sink the battleships before time runs out" },
        { "CMP", "100", "a", "Destroy the airbase: rockets hit twice as hard, flak is limited" },
        { "CE", "2", "se", "Sink the fleet" },
        { "CMPO", "100", "act", "Fly through the checkpoints and destroy the last airbase" },
    };

    /// <summary>
    /// The Music child is made first and is the only child, so it is child 0, whose AudioSource
    /// SoundManager_Script plays music on. Clicks and level-end sounds use the object's own
    /// AudioSource.
    /// </summary>
    public static void BuildMenuSurvivors()
    {
        GameObject sound = Make("SoundManager");
        // The only AudioListener is on this object, which SoundManager_Script keeps across loads;
        // the gameplay scene adds none of its own.
        sound.AddComponent<AudioListener>();
        sound.AddComponent<AudioSource>();
        Make("Music", sound.transform).AddComponent<AudioSource>();
        SoundManager_Script manager = sound.AddComponent<SoundManager_Script>();
        // Asset gives a new clip that carries only this name.
        manager.gpSound = Asset<AudioClip>("GameplayMusic");
        manager.levelFail = Asset<AudioClip>("LevelFailSound");
        manager.levelComplete = Asset<AudioClip>("LevelCompleteSound");
        manager.buttonClick = Asset<AudioClip>("ClickSound");
        // QualityManagement's Awake stores this component as the static instance and keeps its
        // object across loads. The flag is set to true here.
        Make("QualityManagement").AddComponent<QualityManagement>().isHighEndDevice = true;
    }

    /// <summary>
    /// Prefabs are made before the aircraft because the jets, the anti-aircraft gun and PlaneThree
    /// take the shared bullet, rocket, explosion and wreck made before them.
    /// </summary>
    public static void Build()
    {
        Gameplay_Script_Handler handler = Make("GameplayHandler").AddComponent<Gameplay_Script_Handler>();
        // Tagged Environment with a collider; its transform is also the point that the wreck
        // prefab's DamagedPlaneLookAt turns toward.
        GameObject ocean = Make("Ocean", null, true, "Environment");
        ocean.AddComponent<Collider>();

        // Prefabs sit under an inactive root: their own scripts never run, their instances do.
        Transform prefabs = Make("Prefabs", null, false).transform;
        // Round lets these hurt only Enemy-tagged objects. Against a DamageManager at its default
        // 100 HP, two rockets (50 each) or twenty bullets (5 each) bring HP to 0.
        GameObject bullet = Round("bulletRound", prefabs, 5), rocket = Round("rocketRound", prefabs, 50);
        GameObject explosion = Make("Explosion", prefabs);
        explosion.AddComponent<AutoDisabler>();
        // The wreck and the explosion are handed to every jet's crash detector below; the wreck's
        // Fire child carries DisableMe.
        GameObject wreck = Make("DamagedPlane", prefabs);
        wreck.AddComponent<DamagedPlaneLookAt>().lookAtDestination = ocean.transform;
        Make("Fire", wreck.transform).AddComponent<DisableMe>();
        // Makes one player jet prefab, tagged Player. Gravity is off so that the forward velocity
        // FlightSystem sets each fixed step is its only motion; otherwise Rigidbody.Step would add
        // a fall to that velocity before moving.
        GameObject Plane(string name, float speed)
        {
            GameObject jet = Make(name, prefabs, true, "Player");
            jet.AddComponent<Rigidbody>().useGravity = false;
            jet.AddComponent<FlightSystem>().Speed = speed;
            jet.AddComponent<Collider>();
            jet.AddComponent<AudioSource>();
            jet.AddComponent<DamageManager>();
            GameObject body = Make("Body", jet.transform);
            body.AddComponent<MeshRenderer>();
            jet.AddComponent<PlayerController>().boostEffect = Make("Afterburner", jet.transform, false);
            AirplaneCollisionForce_Detector crash = jet.AddComponent<AirplaneCollisionForce_Detector>();
            // Squared speed: a crash above 40 m/s.
            crash.collisionForceLimit = 1600;
            crash.explosionParticles = explosion;
            crash.damagedPlane = wreck;
            crash.toDisable_PlaneStuff = new[] { body };
            // The guns sit on a child 5 units along the jet's local z.
            Guns(jet, bullet, rocket);
            return jet;
        }
        // The player prefabs in this order: Jet0 at speed 30, Jet1 at 40.
        handler.PlayerPrefabs = new[] { Plane("Jet0", 30), Plane("Jet1", 40) };

        GameObject antiAircraft = Target("AntiAircraftGun", prefabs, "Player");
        GameObject turret = Make("Turret", antiAircraft.transform);
        // The turret carries the guns and is the gun's OriginTransform, not the root that takes
        // the hits.
        AntiAircraft gun = antiAircraft.AddComponent<AntiAircraft>();
        gun.OriginTransform = turret.transform;
        gun.isHorizontal = true;
        gun.isZAxis = false;
        Guns(turret, bullet, rocket);
        handler.AntiAircraft = antiAircraft;

        // PlaneThree flies at 40 and has guns, like the jets, but has no PlayerController, crash
        // detector or AudioSource.
        GameObject planeThree = Target("PlaneThree", prefabs, "Player");
        planeThree.AddComponent<Rigidbody>().useGravity = false;
        planeThree.AddComponent<FlightSystem>().Speed = 40;
        Guns(planeThree, bullet, rocket);
        handler.PlaneThree = planeThree;
        // Tagged Enemy, so rounds made by Round can hurt it through its DamageManager.
        handler.EnemyPrefabs = Target("EnemyJet", prefabs, "Enemy");

        // Every screen starts inactive, so the coin text under levelComplete and the objective
        // text stay hidden until their screen is turned on.
        Gameplay_Script_Handler.GameUI ui = handler.gameUI = new Gameplay_Script_Handler.GameUI();
        Transform canvas = Make("Canvas").transform;
        ui.screens = new Gameplay_Script_Handler.GameUI.Screens
        {
            levelComplete = Make("LevelComplete", canvas, false),
            levelFail = Make("LevelFail", canvas, false),
            pauseDialog = Make("PauseDialog", canvas, false),
            loadingScreen = Make("LoadingScreen", canvas, false),
            objectiveScreen = Make("ObjectiveScreen", canvas, false)
        };
        ui.coinText = Make("CoinText", ui.screens.levelComplete.transform).AddComponent<Text>();
        Make("ObjectiveText", ui.screens.objectiveScreen.transform).AddComponent<Text>();
        ui.PauseButton = Make("PauseButton", canvas);
        ui.GameplayButtons = Make("GameplayButtons", canvas);
        Make("StartEngineButton", ui.GameplayButtons.transform).AddComponent<Button>();
        // FlightButtons starts off and holds the speed booster. The start-engine and minigun
        // buttons next to it are active from the start.
        GameObject flightButtons = Make("FlightButtons", ui.GameplayButtons.transform, false);
        ui.SpeedBoosterButton = Bar("SpeedBoosterButton", flightButtons.transform);
        ui.SpeedBoosterButton.AddComponent<Button>();
        Make("MinigunButton", ui.GameplayButtons.transform).AddComponent<Button>();
        // Bar makes the fill image child 0, then the Button goes on the bar itself.
        ui.MissileButton = Bar("MissileButton", ui.GameplayButtons.transform);
        ui.MissileButton.AddComponent<Button>();
        ui.EnemyHealthBar = Bar("EnemyHealthBar", canvas);
        // Single-element arrays: one target counter with a Text child, and one health bar.
        ui.targetCounters = new[] { Make("TargetCounter", canvas) };
        Make("TargetCounterText", ui.targetCounters[0].transform).AddComponent<Text>();
        ui.healthBars = new[] { Bar("HealthBar", canvas) };
        ui.fuelBar = Make("FuelBar", canvas).AddComponent<Image>();
        ui.timebarFighter = Make("TimebarFighter", canvas, false);
        Make("TimebarText", ui.timebarFighter.transform).AddComponent<Text>();
        ui.SpeedBoostEffect = Make("SpeedBoostEffect", canvas, false).AddComponent<Image>();
        // Inactive, and shared by every level as its Controls.
        GameObject joystick = Make("Joystick", canvas, false);

        GameObject miniMap = Make("MiniMap");
        Make("MiniMapCore", miniMap.transform).AddComponent<bl_MiniMap>();
        // Map sits two levels below MiniMap and starts off; bl_MiniMap is on the sibling
        // MiniMapCore.
        handler.Map = Make("Map", Make("MiniMapFrame", miniMap.transform).transform, false);
        handler.Ocean = ocean;
        // The fighter camera starts inactive, and its post-processing component, kept as the
        // handler's boostEffect, starts disabled too. Host.Boot puts
        // PostProcessingBehaviour.UberShader in Shader.available before this scene is built.
        handler.fighterCamera = Make("FighterCamera", null, false);
        handler.fighterCamera.AddComponent<FlightView>();
        handler.boostEffect = handler.fighterCamera.AddComponent<PostProcessingBehaviour>();
        handler.boostEffect.enabled = false;
        handler.dingEffect = Asset<AudioClip>("DingSound");

        // One sky material is shared by all levels.
        Material sky = new Material(null) { name = "Sky" };
        // One Level per row of Levels, so ten here.
        handler.levels = new Gameplay_Script_Handler.Level[Levels.GetLength(0)];
        for (int i = 0; i < handler.levels.Length; i++)
        {
            // The row's columns are flags, target count, contents and objective. For example,
            // "CMPO" sets CameraMode, isMissile and isMap and clears isOceanRequired. The sixth
            // row's empty flags leave every bool false except isOceanRequired, which is true
            // unless O appears.
            string flags = Levels[i, 0];
            handler.levels[i] = new Gameplay_Script_Handler.Level
            {
                CameraMode = flags.Contains('C'),
                isTutorial = flags.Contains('T'),
                isAntiAirCraft = flags.Contains('A'),
                isMissile = flags.Contains('M'),
                isMap = flags.Contains('P'),
                isEnemyHealth = flags.Contains('E'),
                isPlayerMainTarget = flags.Contains('B'),
                isOceanRequired = !flags.Contains('O'),
                targetCounts = int.Parse(Levels[i, 1]),
                objectiveText = Levels[i, 3],
                skybox = sky,
                Controls = joystick,
                LevelGameobject = Level(i, Levels[i, 2])
            };
        }

        // A gravity-free wheel at z -400 with its own material on the Hubcap renderer.
        GameObject wheel = Make("Wheel");
        wheel.transform.localPosition = new Vector3(0, 1, -400);
        wheel.AddComponent<Rigidbody>().useGravity = false;
        ExampleWheelController controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 20;
        controller.motionVectorRenderer = Make("Hubcap", wheel.transform).AddComponent<MeshRenderer>();
        controller.motionVectorRenderer.material = new Material(null) { name = "HubcapMaterial" };
    }

    // Child 0 is the spawn point; object names end with the level's index.
    static GameObject Level(int i, string contents)
    {
        // The root starts inactive. The index suffix keeps names distinct between levels, which
        // Host.Find relies on: "Ship3a" names one object, while a bare "Ship" matches any ship by
        // prefix.
        Transform level = Make("Level" + i, null, false).transform;
        // The spawn point is 100 up and 300 back along z from the level origin.
        Make("Spawn" + i, level).transform.localPosition = new Vector3(0, 100, -300);
        if (contents.Contains('a'))
        {
            // An Enemy-tagged trigger 200 ahead along z, carrying AirbaseHealth and no
            // DamageManager.
            GameObject airbase = Make("Airbase" + i, level, true, "Enemy");
            airbase.transform.localPosition = new Vector3(0, 0, 200);
            airbase.AddComponent<Collider>().isTrigger = true;
            airbase.AddComponent<MeshRenderer>();
            AirbaseHealth health = airbase.AddComponent<AirbaseHealth>();
            health.name = "Round";
            // Three smokes, suffixed a, b and c, and the ruins start inactive under the airbase.
            health.smokes = "abc".Select(s => Make("Smoke" + i + s, airbase.transform, false)).ToArray();
            health.DestroyedPrefab = Make("Ruins" + i, airbase.transform, false);
        }
        if (contents.Contains('m'))
        {
            // The main ship stays at the level origin.
            Make("MainShip" + i, level).AddComponent<BattleShip>().isMainShip = true;
        }
        // With 's', ship a goes to x -50 and ship b to x 50, both 150 ahead; without it the loop
        // runs over an empty string and makes none. The ship's DamageManager is on its Hull child,
        // so at 0 HP ApplyDamage finds this BattleShip through GetComponentInParent and marks it
        // destroyed rather than destroying the hull.
        foreach (char s in contents.Contains('s') ? "ab" : "")
        {
            GameObject ship = Make("Ship" + i + s, level);
            ship.transform.localPosition = new Vector3(s == 'a' ? -50 : 50, 0, 150);
            ship.AddComponent<BattleShip>().healthBar = Make("ShipBar" + i + s, ship.transform).transform;
            Target("Hull" + i + s, ship.transform, "Enemy");
        }
        if (contents.Contains('t'))
        {
            TimeScript countdown = Make("Countdown" + i, level).AddComponent<TimeScript>();
            GameObject text = Make("TimerText" + i, countdown.transform);
            countdown.TimerText = text.AddComponent<Text>();
            // The Animator on the timer text is added disabled.
            text.AddComponent<Animator>().enabled = false;
            countdown.TimerVal = 90;
            countdown.mm_ss = true;
            countdown.initalized = true;
        }
        if (contents.Contains('c'))
        {
            // Each level gets its own textures and material. The three arrows share that one
            // material, so any change to ArrowsMaterial shows on every arrow of the level.
            CheckpointAnimator arrows = Make("Checkpoints" + i, level).AddComponent<CheckpointAnimator>();
            arrows.allTextures = "abc".Select(s => Asset<Texture>("ArrowTexture" + s)).ToArray();
            arrows.ArrowsMaterial = new Material(null) { name = "ArrowsMaterial" + i };
            foreach (char s in "abc")
            {
                Make("Arrow" + i + s, arrows.transform).AddComponent<MeshRenderer>().material = arrows.ArrowsMaterial;
            }
        }
        if (contents.Contains('e'))
        {
            // The enabler comes with two enemy planes that start inactive; Host.Find searches
            // active objects before these.
            Make("EnemyEnabler" + i, level).AddComponent<EnemyAirplaneEnabler>();
            foreach (char s in "ab")
            {
                Target("EnemyPlane" + i + s, level, "Enemy").SetActive(false);
            }
        }
        // Returns the root, still inactive.
        return level.gameObject;
    }

    // Something that takes hits: a collider and a DamageManager.
    static GameObject Target(string name, Transform parent, string tag)
    {
        // DamageManager keeps its defaults: 100 HP of 100.
        GameObject target = Make(name, parent, true, tag);
        target.AddComponent<Collider>();
        target.AddComponent<DamageManager>();
        return target;
    }

    static void Guns(GameObject owner, GameObject bullet, GameObject rocket)
    {
        // WeaponController fires Weapons[0], the bullet, or Weapons[1], the rocket, from this
        // child's position and rotation.
        GameObject guns = Make("Guns", owner.transform);
        guns.transform.localPosition = new Vector3(0, 0, 5);
        guns.AddComponent<WeaponController>().Weapons = new[] { bullet, rocket };
    }

    static GameObject Round(string name, Transform prefabs, float damage)
    {
        // A trigger collider with a gravity-free Rigidbody, so the round keeps the velocity that
        // LaunchWeapon gives it. Damage destroys it on entering an Enemy-tagged object and ignores
        // all other tags.
        GameObject round = Make(name, prefabs);
        round.AddComponent<Collider>().isTrigger = true;
        round.AddComponent<Rigidbody>().useGravity = false;
        Damage hit = round.AddComponent<Damage>();
        hit.TargetTag = new[] { "Enemy" };
        hit.damage = damage;
        return round;
    }

    // A UI element with its fill image as child 0.
    static GameObject Bar(string name, Transform parent)
    {
        GameObject bar = Make(name, parent);
        Make(name + "Fill", bar.transform).AddComponent<Image>();
        return bar;
    }

    static T Asset<T>(string name) where T : Object, new()
    {
        // T needs a public parameterless constructor; only the name is set.
        return new T { name = name };
    }

    static GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        // SetParent with false keeps local values, so a localPosition set afterwards is relative
        // to the parent. A null parent leaves the object at the scene root.
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }
}
