/*
 * Runs one level of the flight game: Awake reads the chosen level and plane from PlayerPrefs,
 * spawns the player at the first child of the level's root object, applies that level's Level
 * settings and, outside tutorials, plays the loading and objective sequence. LateUpdate polls
 * target progress and player health each frame, refreshes counters and bars, and starts at most
 * one slow-motion end sequence, guarded by should. The fail and complete managers are guarded
 * again by level_complete_or_fail_event, so only the first to arrive ends the level, pays coins or
 * unlocks. Fuel, boost, missile cooldown, pause and ad timing run as coroutines, most on
 * WaitForSecondsRealtime so they keep running while timeScale is near zero. Other scripts reach
 * this object through the static gsh, and currentTarget is only reset here, never raised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.PostProcessing;
using System;
using UnityEngine.EventSystems;

public class Gameplay_Script_Handler : MonoBehaviour
{
    #region Initialize
    /// <summary>
    /// Overwritten in Awake from the "Selected_level" pref (default 1) and used directly as an
    /// index into levels, so levels needs an entry at every index that pref can hold.
    /// </summary>
    [SerializeField, Separator("Editor Support")]
    public int selectedLevel_Prefs = 0;
    /// <summary>
    /// Overwritten in spawnPlane from "Selected_plane" (default 0) and used as an index into
    /// PlayerPrefabs.
    /// </summary>
    public int selectedPlane_Prefs = 0;

    [Separator("All Planes")]
    public GameObject[] PlayerPrefabs;
    public GameObject EnemyPrefabs;
    /// <summary>
    /// Spawned in levels with CameraMode off and isAntiAirCraft on; PlaneThree is spawned when both
    /// are off.
    /// </summary>
    public GameObject AntiAircraft;
    public GameObject PlaneThree;

    [SerializeField, Separator("Level Configurations")]
    public Level[] levels;

    [Serializable]
    public class Level
    {
        [Separator("Level Checks")]
        public bool CameraMode;
        public bool isOceanRequired = true;
        public bool isAntiAirCraft;
        public bool isMissile;
        /// <summary>
        /// Tutorial levels skip the loading screen and the health and target setup in
        /// LevelSettings; with CameraMode on, the plane is spawned only after the objective OK
        /// press.
        /// </summary>
        public bool isTutorial;
        public bool isMap;
        public bool isEnemyHealth;
        /// <summary>
        /// When set, a BattleCenter component is added to the spawned player in LevelSettings.
        /// </summary>
        public bool isPlayerMainTarget;

        [Separator("Health Management")]
        public int playerHealth = 100;
        /// <summary>
        /// LateUpdate completes the level once currentTarget reaches this count.
        /// </summary>
        public int targetCounts;

        [Separator("Strings")]
        public string objectiveText;

        [Separator("Others")]
        public Material skybox;
        public GameObject Controls;
        /// <summary>
        /// Its first child supplies the spawn position and rotation; the object is switched on in
        /// LevelSettings and off when the level fails or completes.
        /// </summary>
        public GameObject LevelGameobject;
    }



    [SerializeField, Separator("UI Configurations")]
    public GameUI gameUI;

    [Serializable]
    public class GameUI
    {
        [Serializable]
        public class Screens
        {
            public GameObject levelComplete;
            public GameObject levelFail;
            public GameObject pauseDialog;
            public GameObject loadingScreen;
            public GameObject objectiveScreen;
        }

        [SerializeField]
        public Screens screens;

        public GameObject PauseButton;
        public GameObject GameplayButtons;
        public GameObject EnemyHealthBar;
        /// <summary>
        /// Its first child Image is the flak cooldown meter that DisableMissile refills.
        /// </summary>
        public GameObject MissileButton;
        /// <summary>
        /// Its first child Image is the boost meter, drained by SpeedBoosterCo and refilled by
        /// IncreaseBooster.
        /// </summary>
        public GameObject SpeedBoosterButton;
        public Image SpeedBoostEffect;

        /// <summary>
        /// Each entry needs a Text in its children, which LateUpdate fills with progress such as
        /// "2/5".
        /// </summary>
        public GameObject[] targetCounters;
        /// <summary>
        /// Each entry's first child must carry an Image whose fill shows currentHealth /
        /// totalHealth.
        /// </summary>
        public GameObject[] healthBars;

        public Image fuelBar;
        public GameObject timebarFighter;

        public Text coinText;
    }

    [Separator("Others")]
    public GameObject Map;
    public GameObject Ocean;
    public GameObject fighterCamera;
    public PostProcessingBehaviour boostEffect;
    public AudioClip dingEffect;

    #endregion

    [HideInInspector]
    public bool level_complete_or_fail_event = false, displayAdsOnce = false, should = false;
    [HideInInspector]
    public GameObject player;
    [HideInInspector]
    public int unlockedLevel_Prefs, coinsEarned = 0;

    /// <summary>
    /// Kept as floats so currentHealth / totalHealth and currentTarget / totalTargets give
    /// fractional fills rather than integer division.
    /// </summary>
    [HideInInspector]
    public float currentTarget = 0, totalHealth = 100, currentHealth = 100;
    /// <summary>
    /// counter tracks recent flak shots on level index 7 only; totalTargets is assigned only for
    /// non-tutorial levels.
    /// </summary>
    private int counter, totalTargets, fighterTimeLeft = 80;

    [HideInInspector]
    private WeaponController weaponController;
    /// <summary>
    /// Plane speed captured right after spawning; boosting sets speed to three times this value and
    /// releasing restores it.
    /// </summary>
    private float startingSpeed;
    private bool boosterPressed = false;
    /// <summary>
    /// Holds the latest pause coroutine so resume_game_play can stop it before it slows time and
    /// requests an ad.
    /// </summary>
    private Coroutine pauseRoutine;

    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened handler.
    /// </summary>
    public static Gameplay_Script_Handler gsh;
    private void Awake()
    {
        gsh = this;
        currentTarget = 0;
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.gpSound);
            SoundManager_Script._instance.gameObject.GetComponent<AudioListener>().enabled = false;
            SoundManager_Script._instance.transform.GetChild(0).GetComponent<AudioSource>().volume = 0.5f;
        }

        selectedLevel_Prefs = PlayerPrefs.GetInt("Selected_level", 1);
        unlockedLevel_Prefs = PlayerPrefs.GetInt("unlockLevel", 1);
        // showAds sets this same flag to 1, and next_button_pressed sets it to 0 when leaving
        // after the last level.
        PlayerPrefs.SetInt("ChartBoastPart", 1);
        Debug.Log("Hide Banner and Log Screen Event Call Sent");
        ConsoliGSSUtills.logScreen("User started playing : " + selectedLevel_Prefs);
        ConsoliGSSUtills.hideBanner();
        // spawnPlane must run before LevelSettings, which writes DamageManager.HP, adds
        // BattleCenter and points the fighter camera at the player.
        spawnPlane();
        LevelSettings();
        hide_all_game_play_buttons();
        // Runs for the whole scene, refilling the boost meter whenever it has been emptied.
        StartCoroutine(IncreaseBooster());

        if (!levels[selectedLevel_Prefs].isTutorial)
        {
            // StartCoroutine runs loadScreenDisplay up to its first yield at once, and that first
            // step sets timeScale to 1, so this near-zero value is replaced before the next frame.
            Time.timeScale = 0.00001f;
            StartCoroutine(loadScreenDisplay());
        }
        // On level index 7, counter drops by one every 3 real seconds while it is positive.
        if (selectedLevel_Prefs == 7)
        {
            StartCoroutine(LimitMissile());
        }
    }
    private void SetCamera()
    {
        // Only flyable levels use the fighter camera, and it follows whatever player holds at call
        // time; the tutorial path calls this again after its delayed spawn.
        if (levels[selectedLevel_Prefs].CameraMode)
        {
            fighterCamera.SetActive(true);
            fighterCamera.GetComponent<FlightView>().Target = player;
        }
    }
    private void LevelSettings()
    {
        if (!levels[selectedLevel_Prefs].isTutorial)
        {
            SetCamera();
            totalHealth = levels[selectedLevel_Prefs].playerHealth;
            player.GetComponent<DamageManager>().HP = totalHealth;
            currentHealth = totalHealth;

            totalTargets = levels[selectedLevel_Prefs].targetCounts;
            levels[selectedLevel_Prefs].Controls.SetActive(true);
            if (levels[selectedLevel_Prefs].isMap)
            {
                Map.SetActive(true);
            }
        }
        else
        {
            levels[selectedLevel_Prefs].Controls.SetActive(false);
        }
        // Reaching this point means the index was already valid; loadNextLevel only switches on
        // this level's root object.
        if (selectedLevel_Prefs < levels.Length)
        {
            loadNextLevel(selectedLevel_Prefs);
        }
        // Enemy-health levels show one shrinking bar instead of the numeric counters.
        if (levels[selectedLevel_Prefs].isEnemyHealth)
        {
            for (int i = 0; i < gameUI.targetCounters.Length; i++)
            {
                gameUI.targetCounters[i].SetActive(false);
            }
            gameUI.EnemyHealthBar.SetActive(true);
        }
        else
        {
            for (int i = 0; i < gameUI.targetCounters.Length; i++)
            {
                gameUI.targetCounters[i].SetActive(true);
            }
            gameUI.EnemyHealthBar.SetActive(false);
        }
        // RenderSettings is scene-wide, so the level's skybox replaces any skybox already set for
        // the scene.
        RenderSettings.skybox = levels[selectedLevel_Prefs].skybox;
        Ocean.SetActive(levels[selectedLevel_Prefs].isOceanRequired);
        gameUI.MissileButton.SetActive(levels[selectedLevel_Prefs].isMissile);
        if (levels[selectedLevel_Prefs].isPlayerMainTarget)
        {
            player.AddComponent<BattleCenter>();
        }
    }
    private void LateUpdate()
    {
        // Counter text is rebuilt every frame from currentTarget; a float of 2 prints as "2",
        // giving text such as "2/5".
        if (!levels[selectedLevel_Prefs].isEnemyHealth)
        {
            for (int i = 0; i < gameUI.targetCounters.Length; i++)
            {
                gameUI.targetCounters[i].GetComponentInChildren<Text>().text = currentTarget + "/" + levels[selectedLevel_Prefs].targetCounts;
            }
        }
        else
        {
            // Remaining enemy health as a fraction: with 3 of 4 targets met the fill is 1 - 3/4 =
            // 0.25.
            gameUI.EnemyHealthBar.transform.GetChild(0).GetComponent<Image>().fillAmount = 1 - currentTarget / totalTargets;
        }

        // Health is read from the player's DamageManager each frame rather than pushed to this
        // class.
        if (gameUI.healthBars.Length > 0 && player != null)
        {
            currentHealth = player.GetComponent<DamageManager>().HP;
            for (int i = 0; i < gameUI.healthBars.Length; i++)
            {
                gameUI.healthBars[i].transform.GetChild(0).GetComponent<Image>().fillAmount = currentHealth / totalHealth;
            }
        }
        // Once the player object is destroyed after taking some damage, health is forced to 0 so
        // the fail check below fires; if it is destroyed at full health this branch does not run.
        if (player == null && (currentHealth < totalHealth))
        {
            currentHealth = 0;
            for (int i = 0; i < gameUI.healthBars.Length; i++)
            {
                gameUI.healthBars[i].transform.GetChild(0).GetComponent<Image>().fillAmount = currentHealth / totalHealth;
            }
        }

        // Fail is checked before complete, so if both hold in the same frame the level fails;
        // should then blocks both checks for the rest of the level.
        if ((currentHealth <= 0) && (!should))
        {
            StartCoroutine(DelayedLevelFail());
            for (int i = 0; i < gameUI.healthBars.Length; i++)
            {
                gameUI.healthBars[i].transform.GetChild(0).GetComponent<Image>().fillAmount = 0 / totalHealth;
            }
            should = true;
        }
        if ((currentTarget >= levels[selectedLevel_Prefs].targetCounts) && (!should))
        {
            StartCoroutine(DelayedLevelComplete());
            should = true;
        }
    }
    private void spawnPlane()
    {
        selectedPlane_Prefs = PlayerPrefs.GetInt("Selected_plane", 0);
        // Every spawn takes its pose from the first child of the level's root object.
        if (!levels[selectedLevel_Prefs].CameraMode)
        {
            if (levels[selectedLevel_Prefs].isAntiAirCraft)
            {
                player = Instantiate(AntiAircraft, levels[selectedLevel_Prefs].LevelGameobject.transform.GetChild(0).position, levels[selectedLevel_Prefs].LevelGameobject.transform.GetChild(0).rotation);
            }
            else
            {
                player = Instantiate(PlaneThree, levels[selectedLevel_Prefs].LevelGameobject.transform.GetChild(0).position, levels[selectedLevel_Prefs].LevelGameobject.transform.GetChild(0).rotation);
            }
            weaponController = player.GetComponentInChildren<WeaponController>();
        }
        else
        {
            // A flyable tutorial plane is not created here; ObjectiveDialogManager spawns it after
            // the objective is confirmed.
            if (!levels[selectedLevel_Prefs].isTutorial)
            {
                player = Instantiate(PlayerPrefabs[selectedPlane_Prefs], levels[selectedLevel_Prefs].LevelGameobject.transform.GetChild(0).position, levels[selectedLevel_Prefs].LevelGameobject.transform.GetChild(0).rotation);
                StartCoroutine(FuelManager());
                weaponController = player.GetComponentInChildren<WeaponController>();
                startingSpeed = player.GetComponent<FlightSystem>().Speed;
            }
        }
    }

    /// <summary>
    /// Drains one fuel unit per real second, so it keeps ticking whatever timeScale is, and calls
    /// level_fail_dailoug directly when fuel runs out, without the slow-motion DelayedLevelFail
    /// step.
    /// </summary>
    private IEnumerator FuelManager()
    {
        FlightSystem fs = player.GetComponent<FlightSystem>();
        while (fs.Fuel > 0)
        {
            yield return new WaitForSecondsRealtime(1);
            fs.Fuel--;
            gameUI.fuelBar.fillAmount = fs.Fuel / fs.MaxFuel;
        }
        level_fail_dailoug();
    }
    /// <summary>
    /// After 3 real seconds of loading screen the objective is shown, and 1.15 real seconds later
    /// time is nearly frozen until Ok_dailoug_pressed restores it.
    /// </summary>
    private IEnumerator loadScreenDisplay()
    {
        Time.timeScale = 1;
        gameUI.screens.loadingScreen.SetActive(true);
        yield return new WaitForSecondsRealtime(3);
        gameUI.screens.loadingScreen.SetActive(false);
        if (!levels[selectedLevel_Prefs].isTutorial)
        {
            initializeObjective_Text();
            yield return new WaitForSecondsRealtime(1.15f);
            Time.timeScale = 0.0001f;
        }
    }
    /// <summary>
    /// Expects true on press and false on release; each call starts a new SpeedBoosterCo, and on
    /// release the still-running one also sees boosterPressed go false, leaves its loop and
    /// restores the normal speed.
    /// </summary>
    public void SpeedBooster(bool isPressed)
    {
        if (QualityManagement.instance.isHighEndDevice)
        {
            boostEffect.enabled = isPressed;
        }
        boosterPressed = isPressed;
        StartCoroutine(SpeedBoosterCo());
        player.GetComponent<PlayerController>().boostEffect.SetActive(isPressed);
        if (isPressed)
        {
            StartCoroutine(SpeedBoostEffectManager());
        }
    }
    /// <summary>
    /// Fades the overlay in by 0.1 alpha per frame, reaching full opacity after about ten frames,
    /// and hides it once boosterPressed goes false.
    /// </summary>
    private IEnumerator SpeedBoostEffectManager()
    {
        Color _color = gameUI.SpeedBoostEffect.color;
        _color.a = 0;
        gameUI.SpeedBoostEffect.color = _color;
        gameUI.SpeedBoostEffect.gameObject.SetActive(true);
        while (boosterPressed)
        {
            if (gameUI.SpeedBoostEffect.color.a < 1)
            {
                _color.a += 0.1f;
                gameUI.SpeedBoostEffect.color = _color;
            }
            yield return null;
        }
        gameUI.SpeedBoostEffect.gameObject.SetActive(false);
    }
    /// <summary>
    /// Refilling starts only when the meter is empty and not held, so a meter released part-way
    /// stays at that level until it is fully used.
    /// </summary>
    private IEnumerator IncreaseBooster()
    {
        Image _SpeedBoostBar = gameUI.SpeedBoosterButton.transform.GetChild(0).gameObject.GetComponent<Image>();
        while (true)
        {
            if ((_SpeedBoostBar.fillAmount <= 0) && (!boosterPressed))
            {
                while ((_SpeedBoostBar.fillAmount < 1) && (!boosterPressed))
                {
                    // 0.001 per frame takes 1000 frames from empty to full, about 16.7 seconds at
                    // 60 fps; the button becomes usable again only when the meter is full.
                    _SpeedBoostBar.fillAmount += 0.001f;
                    yield return null;
                }
                if (_SpeedBoostBar.fillAmount >= 1)
                {
                    gameUI.SpeedBoosterButton.GetComponent<Button>().interactable = true;
                }
            }
            yield return null;
        }
    }
    /// <summary>
    /// Sets speed to three times startingSpeed while held, drains the meter, and restores the
    /// normal speed on release or when the meter runs dry.
    /// </summary>
    private IEnumerator SpeedBoosterCo()
    {
        Image _SpeedBoostBar = gameUI.SpeedBoosterButton.transform.GetChild(0).gameObject.GetComponent<Image>();
        if (boosterPressed)
        {
            player.GetComponent<FlightSystem>().Speed = startingSpeed * 3;
        }
        else
        {
            player.GetComponent<FlightSystem>().Speed = startingSpeed;
        }
        // 0.003 per frame empties a full meter in about 334 frames, roughly 5.6 seconds at 60 fps.
        while ((boosterPressed) && (_SpeedBoostBar.fillAmount > 0))
        {
            _SpeedBoostBar.fillAmount -= 0.003f;
            yield return null;
        }
        // An empty meter ends the boost even while still held, disabling the button until
        // IncreaseBooster refills it.
        if (_SpeedBoostBar.fillAmount <= 0)
        {
            gameUI.SpeedBoosterButton.GetComponent<Button>().interactable = false;
            boosterPressed = false;
        }
        if (boosterPressed)
        {
            player.GetComponent<FlightSystem>().Speed = startingSpeed * 3;
        }
        else
        {
            player.GetComponent<FlightSystem>().Speed = startingSpeed;
        }
    }


    /// <summary>
    /// Swaps the first two children of GameplayButtons, hiding child 0 and showing child 1, then
    /// enables gravity and starts the speed ramp.
    /// </summary>
    public void startEngine()
    {
        gameUI.GameplayButtons.transform.GetChild(1).gameObject.SetActive(true);
        gameUI.GameplayButtons.transform.GetChild(0).gameObject.SetActive(false);
        StartCoroutine(DelayedSpeed());
        levels[selectedLevel_Prefs].Controls.SetActive(true);
        if (levels[selectedLevel_Prefs].isMap)
        {
            Map.SetActive(true);
        }
    }
    /// <summary>
    /// Speed rises by 0.5 per frame after a one-second real-time wait, so from 0 it reaches 50 in
    /// 100 frames.
    /// </summary>
    private IEnumerator DelayedSpeed()
    {
        player.GetComponent<Rigidbody>().useGravity = true;
        yield return new WaitForSecondsRealtime(1);
        FlightSystem fs = player.GetComponent<FlightSystem>();
        while (fs.Speed < 50)
        {
            fs.Speed += 0.5f;
            yield return null;
        }
    }

    private IEnumerator delayedControlsState()
    {
        yield return new WaitForSecondsRealtime(4);
        show_all_game_play_buttons();
    }

    public void initializeObjective_Text()
    {
        objective_text(levels[selectedLevel_Prefs].objectiveText);
        gameUI.screens.objectiveScreen.SetActive(true);
    }

    private IEnumerator TimeFighterVariable()
    {
        while (fighterTimeLeft > 0)
        {
            yield return new WaitForSecondsRealtime(1);
            fighterTimeLeft--;
            gameUI.timebarFighter.GetComponentInChildren<Text>().text = fighterTimeLeft.ToString();
        }
        level_fail_dailoug();
    }

    /// <summary>
    /// Selects weapon 0 and keeps shootAA set for as long as the button is held.
    /// </summary>
    public void fireMinigun(bool isPressed)
    {
        weaponController.CurrentWeapon = 0;
        weaponController.shootAA = isPressed;
    }
    /// <summary>
    /// Blocks the flak button while its meter refills by 0.00125 per frame, 800 frames or about 13
    /// seconds at 60 fps, then frees one shot by lowering counter.
    /// </summary>
    private IEnumerator DisableMissile()
    {
        gameUI.MissileButton.GetComponent<Button>().interactable = false;
        var _missileBar = gameUI.MissileButton.transform.GetChild(0).gameObject.GetComponent<Image>();
        _missileBar.fillAmount = 0;
        while (_missileBar.fillAmount < 1)
        {
            _missileBar.fillAmount += 0.00125f;
            yield return null;
        }
        gameUI.MissileButton.GetComponent<Button>().interactable = true;
        counter--;
    }

    /// <summary>
    /// The trailing yield keeps this endless loop from blocking the frame while counter is zero.
    /// </summary>
    private IEnumerator LimitMissile()
    {
        while (true)
        {
            if (counter > 0)
            {
                yield return new WaitForSecondsRealtime(3);
                counter--;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Only level index 7 limits shots. Presses fire and raise counter while it is under 4, and
    /// later presses start the cooldown instead of firing. Every other level fires weapon 1 on each
    /// press.
    /// </summary>
    public void fireFlakGun()
    {
        if (selectedLevel_Prefs != 7)
        {
            weaponController.LaunchWeapon(1);
            return;
        }
        if (counter < 4)
        {
            counter++;
            weaponController.LaunchWeapon(1);
        }
        else
        {
            StartCoroutine(DisableMissile());
        }
    }

    /// <summary>
    /// Opens the rate-us URL supplied by the ads singleton.
    /// </summary>
    public void rateUSButton()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
    }

    public void hide_all_game_play_buttons()
    {
        gameUI.GameplayButtons.SetActive(false);
        gameUI.PauseButton.SetActive(false);
    }

    public void show_all_game_play_buttons()
    {
        gameUI.GameplayButtons.SetActive(true);
        gameUI.PauseButton.SetActive(true);
    }

    /// <summary>
    /// Writes into the first Text found under the objective screen.
    /// </summary>
    private void objective_text(string objective)
    {
        gameUI.screens.objectiveScreen.GetComponentInChildren<Text>().text = objective;
    }
    /// <summary>
    /// Started by the objective OK button: it hides the objective, shows the gameplay buttons,
    /// spawns the tutorial plane where needed, and restores normal time 0.5 real seconds later.
    /// </summary>
    private IEnumerator ObjectiveDialogManager()
    {
        gameUI.screens.objectiveScreen.SetActive(false);

        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        StartCoroutine(disable_game_play_buttons_on_start(0f));

        if (levels[selectedLevel_Prefs].isTutorial)
        {
            // The tutorial plane starts 60 units above and 280 units along world Z from the spawn
            // point; startEngine must run before startingSpeed is read, but the ramp in
            // DelayedSpeed waits one second, so the captured value is still the prefab's own
            // speed.
            player = Instantiate(PlayerPrefabs[selectedPlane_Prefs], levels[selectedLevel_Prefs].LevelGameobject.transform.GetChild(0).position + new Vector3(0, 60, 280), levels[selectedLevel_Prefs].LevelGameobject.transform.GetChild(0).rotation);
            SetCamera();
            startEngine();
            StartCoroutine(FuelManager());
            startingSpeed = player.GetComponent<FlightSystem>().Speed;
            weaponController = player.GetComponentInChildren<WeaponController>();
            if (levels[selectedLevel_Prefs].isMap)
            {
                Map.SetActive(true);
            }
            // Assumes the minimap component sits on the first child of Map's grandparent.
            Map.transform.parent.parent.GetChild(0).gameObject.GetComponent<bl_MiniMap>().m_Target = player;
        }
        yield return new WaitForSecondsRealtime(0.5f);
        // fixedDeltaTime is a global setting, so it is reset here to 0.02 after
        // DelayedLevelComplete or DelayedLevelFail scaled it down.
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f;
    }
    public void Ok_dailoug_pressed()
    {
        StartCoroutine(ObjectiveDialogManager());
    }

    private IEnumerator disable_game_play_buttons_on_start(float disable_time)
    {
        yield return new WaitForSecondsRealtime(disable_time);
        show_all_game_play_buttons();
    }

    /// <summary>
    /// Uses real time so the delay still completes while timeScale is near zero.
    /// </summary>
    private IEnumerator SetTimeScale(float scale)
    {
        yield return new WaitForSecondsRealtime(.5f);
        Time.timeScale = scale;
    }

    /// <summary>
    /// Freezes the player's rigidbody and sound at once, but slows time and requests the pause
    /// interstitial only after 1.25 real seconds.
    /// </summary>
    private IEnumerator PauseGameplayAfterDelay()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Stop(false);
        }

        if (levels[selectedLevel_Prefs].isMap)
        {
            Map.SetActive(false);
        }

        if (player)
        {
            if (player.GetComponent<AudioSource>())
            {
                player.GetComponent<AudioSource>().enabled = false;
            }
            if (player.GetComponent<Rigidbody>())
            {
                player.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        hide_all_game_play_buttons();
        gameUI.screens.pauseDialog.SetActive(true);
        yield return new WaitForSecondsRealtime(1.25f);
        Time.timeScale = 0.0001f;
        Debug.Log("Interstitial Call Sent Now Show Ad = Pause Interstitial");
        ConsoliGSSUtills.showAd(3);
    }

    /// <summary>
    /// Each call replaces pauseRoutine, so resume stops only the most recent pause coroutine.
    /// </summary>
    public void pause_game_play()
    {
        pauseRoutine = StartCoroutine(PauseGameplayAfterDelay());
    }

    /// <summary>
    /// Undoes pause and cancels the pause still waiting to slow time, but time scale returns to 1
    /// only 0.5 real seconds later, through SetTimeScale.
    /// </summary>
    public void resume_game_play()
    {
        StopCoroutine(pauseRoutine);
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Resume();
        }

        if (levels[selectedLevel_Prefs].isMap)
        {
            Map.SetActive(true);
        }

        if (player)
        {
            if (player.GetComponent<AudioSource>())
            {
                player.GetComponent<AudioSource>().enabled = true;
            }

            if (player.GetComponent<Rigidbody>())
            {
                player.GetComponent<Rigidbody>().isKinematic = false;
            }
        }

        show_all_game_play_buttons();
        StartCoroutine(SetTimeScale(1));
        gameUI.screens.pauseDialog.SetActive(false);
    }

    public void restart_game_play()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        // timeScale persists across scene loads, so it is restored before reloading.
        Time.timeScale = 1;
        // LoadScene completes only after this frame, so the video-ad call below still runs.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        // Asks the Android activity's static m_instance to show a video ad via JNI.
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayerActivity");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("m_instance");
        currentActivity.Call("showVideoAd");
    }

    public void home()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        Time.timeScale = 1;
        // Build index 1 is the scene loaded when leaving gameplay.
        SceneManager.LoadScene(1);
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayerActivity");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("m_instance");
        currentActivity.Call("showVideoAd");
    }
    /// <summary>
    /// Shows the fail screen, hides the level and freezes the player, then nearly stops time after
    /// 1.25 real seconds and requests the end-of-level ad.
    /// </summary>
    private IEnumerator LevelFailManager()
    {
        if (levels[selectedLevel_Prefs].isMap)
        {
            Map.SetActive(false);
        }
        // Undoes any slow motion from DelayedLevelFail so the fail sequence runs at normal speed
        // until the final freeze.
        Time.timeScale = 1;
        ConsoliGSSUtills.logScreen("User Failed LevelNo : " + selectedLevel_Prefs);
        level_complete_or_fail_event = true;

        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.gp_Sound_Stop(true);
            SoundManager_Script._instance.gameObject.GetComponent<AudioListener>().enabled = true;
            SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelFail);
        }

        hide_all_game_play_buttons();
        Handheld.Vibrate();

        gameUI.screens.levelFail.SetActive(true);

        levels[selectedLevel_Prefs].LevelGameobject.SetActive(false);

        if (player != null)
        {
            if (player.GetComponent<Rigidbody>())
            {
                player.GetComponent<Rigidbody>().isKinematic = true;
            }
        }
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.gameObject.GetComponent<AudioListener>().enabled = false;
        }

        yield return new WaitForSecondsRealtime(1.25f);
        Time.timeScale = 0.0001f;
        Time.fixedDeltaTime = 0.02f;
        showAds();
    }
    /// <summary>
    /// Both fuel exhaustion and LateUpdate route through here, so a level that has already ended
    /// cannot start a second fail or complete sequence.
    /// </summary>
    public void level_fail_dailoug()
    {
        if (!level_complete_or_fail_event)
        {
            StartCoroutine(LevelFailManager());
        }
    }

    /// <summary>
    /// Plays 2 real seconds of slow motion before the complete dialog.
    /// </summary>
    private IEnumerator DelayedLevelComplete()
    {
        hide_all_game_play_buttons();
        Time.timeScale = 0.45f;
        // Scaling the physics step with timeScale keeps motion smooth in slow motion: 0.02 becomes
        // 0.009.
        Time.fixedDeltaTime *= Time.timeScale;
        yield return new WaitForSecondsRealtime(2);
        level_complete_dailoug();
    }

    private IEnumerator DelayedLevelFail()
    {
        hide_all_game_play_buttons();
        Time.timeScale = 0.45f;
        Time.fixedDeltaTime *= Time.timeScale;
        yield return new WaitForSecondsRealtime(2);
        level_fail_dailoug();
    }

    /// <summary>
    /// Unlocks the next level, pays coins, shows the complete screen and counts the coin text up
    /// before requesting the ad.
    /// </summary>
    private IEnumerator LevelCompleteManager()
    {
        if (levels[selectedLevel_Prefs].isMap)
        {
            Map.SetActive(false);
        }
        level_complete_or_fail_event = true;
        Time.timeScale = 1;
        ConsoliGSSUtills.logScreen("User Completed LevelNo : " + selectedLevel_Prefs);
        // Only finishing the highest unlocked level unlocks more: with unlockLevel 3, finishing
        // index 2 raises it to 4, while replaying index 0 leaves it unchanged.
        if ((selectedLevel_Prefs + 1) == PlayerPrefs.GetInt("unlockLevel", 1))
        {
            PlayerPrefs.SetInt("unlockLevel", PlayerPrefs.GetInt("unlockLevel", 1) + 1);
        }

        unlockedLevel_Prefs = PlayerPrefs.GetInt("unlockLevel", 1);
        Handheld.Vibrate();

        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.gameObject.GetComponent<AudioListener>().enabled = true;
            SoundManager_Script._instance.gp_Sound_Stop(true);
            SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelComplete);
        }

        hide_all_game_play_buttons();
        // Reward grows with the level: index 2 pays (2 + 1) * 50 = 150 coins.
        coinsEarned = ((selectedLevel_Prefs + 1) * 50);
        setTotalCoins(getTotalCoins() + coinsEarned);

        gameUI.screens.levelComplete.SetActive(true);

        StartCoroutine(delayedCoinTextShower());

        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.gameObject.GetComponent<AudioListener>().enabled = false;
        }

        levels[selectedLevel_Prefs].LevelGameobject.SetActive(false);
        
        yield return null;
    }
    public void level_complete_dailoug()
    {
        if (!level_complete_or_fail_event)
        {
            StartCoroutine(LevelCompleteManager());
        }
    }
    /// <summary>
    /// The pref is read with no default, so it gives 0 before any coins have been saved.
    /// </summary>
    public int getTotalCoins()
    {
        return PlayerPrefs.GetInt("totalCoins_Earned");
    }

    public void setTotalCoins(int coins)
    {
        PlayerPrefs.SetInt("totalCoins_Earned", coins);
    }

    /// <summary>
    /// Uses scaled WaitForSeconds, which works here because LevelCompleteManager has already set
    /// timeScale to 1.
    /// </summary>
    private IEnumerator delayedCoinTextShower()
    {
        yield return new WaitForSeconds(1.15f);
        // One step per frame, so 150 coins take 151 frames to count before the ad request.
        for (int i = 0; i <= coinsEarned; i++)
        {
            gameUI.coinText.text = i.ToString();
            yield return null;
        }
        showAds();
    }
    /// <summary>
    /// Moves to the next level by reloading this scene, or returns to build index 1 after the last
    /// level.
    /// </summary>
    public void next_button_pressed()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.Stop_levelFail_Or_CompleteSound();
        }
        if ((selectedLevel_Prefs + 1) < levels.Length)
        {
            // Increments the stored pref rather than selectedLevel_Prefs; with 10 levels,
            // finishing index 9 takes the else branch because 10 is not less than 10.
            PlayerPrefs.SetInt("Selected_level", PlayerPrefs.GetInt("Selected_level", 1) + 1);
            selectedLevel_Prefs = PlayerPrefs.GetInt("Selected_level", 1);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        else
        {
            PlayerPrefs.SetString("Coming_From_GP", "Yes");
            PlayerPrefs.SetInt("ChartBoastPart", 0);
            SceneManager.LoadScene(1);
        }
    }

    private void loadNextLevel(int levelNumber)
    {
        levels[levelNumber].LevelGameobject.SetActive(true);
    }

    /// <summary>
    /// Both the fail and complete paths reach this, but displayAdsOnce lets only the first request
    /// an interstitial in each scene load.
    /// </summary>
    private void showAds()
    {
        if (!displayAdsOnce)
        {
            displayAdsOnce = true;
            PlayerPrefs.SetInt("ChartBoastPart", 1);
            Debug.Log("Interstitial Call Sent Now Show Ad = Gameplay(Fail/Complete) Interstitial");
            ConsoliGSSUtills.showAd(2);
        }
    }
}
