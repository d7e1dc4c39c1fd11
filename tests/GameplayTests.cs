using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One test for each thing the game does.
public class GameplayTests : GameTest
{
    [Fact]
    public void StartingALevelSpawnsThePlaneThenShowsLoadingAndObjective()
    {
        // Right after the level command the plane is already spawned at height 100, and the
        // loading screen covers it while time still runs at full speed.
        Run("level 1 1");
        Assert.Equal("Jet1(Clone)", Game.player.name);
        Assert.Equal(100, Game.player.transform.position.y);
        Assert.True(Shown("Level1") && Shown("FighterCamera") && Shown("Map") && Find("MissileButton").activeSelf);
        Assert.False(Shown("Level2"));
        Assert.True(Shown("LoadingScreen"));
        Assert.Equal(1, Time.timeScale);

        // After 3.1 s the loading screen has given way to the objective, and only about a second
        // later does time drop to the near-zero scale of 0.0001.
        Run("wait 3.1");
        Assert.False(Shown("LoadingScreen"));
        Assert.True(Shown("ObjectiveScreen"));
        Assert.Equal("Destroy the enemy airbase", Find("ObjectiveText").GetComponent<Text>().text);
        Run("wait 1.1");
        Assert.Equal(0.0001f, Time.timeScale);
    }

    [Fact]
    public void ObjectiveOkHidesItShowsTheButtonsAndRestoresTime()
    {
        // Pressing OK hides the dialog at once, but time stays at 0.0001 for at least 0.1 s and is
        // back to 1 by 0.6 s, so the restore is delayed.
        Run("level 1", "wait 4.2", "press Ok_dailoug_pressed", "wait 0.1");
        Assert.False(Shown("ObjectiveScreen"));
        Assert.True(Shown("GameplayButtons") && Shown("PauseButton"));
        Assert.Equal(0.0001f, Time.timeScale);
        Run("wait 0.5");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void StartEngineSwapsTheButtonsTurnsGravityOnAndClimbsTo50()
    {
        Play(1);
        Run("press startEngine");
        Assert.False(Shown("StartEngineButton"));
        Assert.True(Shown("FlightButtons"));
        Assert.True(Game.player.GetComponent<Rigidbody>().useGravity);
        // The speed builds up over time: 30 at 0.9 s and the full 50 by 2 s after the engine
        // starts.
        Run("wait 0.9");
        Assert.Equal(30, Game.player.GetComponent<FlightSystem>().Speed);
        Run("wait 1.1");
        Assert.Equal(50, Game.player.GetComponent<FlightSystem>().Speed);
    }

    [Fact]
    public void SpeedBoosterTriplesSpeedDrainsTheBarAndRefillsOnceEmpty()
    {
        Play(1);
        FlightSystem flight = Game.player.GetComponent<FlightSystem>();
        Image bar = Find("SpeedBoosterButtonFill").GetComponent<Image>();
        // The booster is pressed 2 s after engine start, when the speed has reached 50. One second
        // of boost expects a speed of 90 and the bar at 0.817, so about 0.183 of it is used.
        Run("press startEngine", "wait 2", "press SpeedBooster true", "wait 1");
        Assert.Equal(90, flight.Speed);
        Assert.Equal(0.817f, bar.fillAmount, 3);
        Assert.True(Shown("SpeedBoostEffect") && Shown("Afterburner"));
        Assert.Equal(1, Find("SpeedBoostEffect").GetComponent<Image>().color.a, 3);
        // The effect's material comes from MaterialFactory, which names it "PostFX - " plus the
        // last part of the shader path.
        Assert.Equal("PostFX - Uber Shader", Game.boostEffect.uberMaterial.name);

        // Five more seconds empty the bar: the button locks and the speed falls back to 30.
        Run("wait 5");
        Assert.False(Find("SpeedBoosterButton").GetComponent<Button>().interactable);
        Assert.Equal(30, flight.Speed);
        // Releasing the booster hides both visuals and disables the post effect. Disabling
        // disposes the factory, so its material compares equal to null once it has been destroyed.
        Run("press SpeedBooster false", "wait 0.1");
        Assert.False(Shown("SpeedBoostEffect") || Shown("Afterburner") || Game.boostEffect.enabled);
        Assert.True(Game.boostEffect.uberMaterial == null);
        // The refill runs only once the bar is empty, and it makes the button usable again within
        // 17 s.
        Run("wait 17");
        Assert.True(Find("SpeedBoosterButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void MinigunFiresEveryFrameWhileHeld()
    {
        Play(1);
        // Holding the trigger for 0.5 s expects 30 rounds, one per simulated frame. The second
        // count shows that releasing it stops the firing.
        Run("press fireMinigun true", "wait 0.5", "press fireMinigun false");
        Assert.Equal(30, Count("bulletRound(Clone)"));
        Run("wait 0.5");
        Assert.Equal(30, Count("bulletRound(Clone)"));
    }

    [Fact]
    public void FlakLaunchesWeaponOneForward()
    {
        Play(1);
        Run("press fireFlakGun", "wait 0.1");
        GameObject rocket = Find("rocketRound(Clone)");
        // Rockets leave along +z at 200 and spawn ahead of the plane.
        Assert.Equal(200, rocket.GetComponent<Rigidbody>().velocity.z);
        Assert.True(rocket.transform.position.z > Game.player.transform.position.z);
    }

    [Fact]
    public void HudFollowsTargetsAndHealthAndZeroHealthFails()
    {
        Play(2);
        Assert.True(Shown("EnemyHealthBar"));
        Assert.False(Shown("TargetCounter"));
        // Level 2 has two ships. Sinking one of them with two rockets halves the enemy bar to 0.5.
        FireRockets(2, "Hull2a");
        Run("wait 0.1");
        Assert.Equal(0.5f, Find("EnemyHealthBarFill").GetComponent<Image>().fillAmount);

        // Player health is on a 100 scale: 40 damage leaves 0.6 of the bar. The next 60 reach
        // zero, which destroys the player, slows time to 0.45 and brings up the fail screen within
        // 2 s.
        Game.player.GetComponent<DamageManager>().ApplyDamage(40, null);
        Run("wait 0.1");
        Assert.Equal(0.6f, Find("HealthBarFill").GetComponent<Image>().fillAmount);
        Game.player.GetComponent<DamageManager>().ApplyDamage(60, null);
        Run("wait 0.1");
        Assert.True(Game.player == null);
        Assert.Equal(0.45f, Time.timeScale);
        Run("wait 2");
        Assert.True(Shown("LevelFail"));
    }

    [Fact]
    public void LevelCompleteUnlocksPaysCoinsCountsThemUpAndShowsOneAd()
    {
        // A stored unlockLevel of 3 is what a win on level 2 raises to 4. RuleTests shows that a
        // higher value is left alone.
        PlayerPrefs.SetInt("unlockLevel", 3);
        WinLevelTwo();
        Assert.True(Shown("LevelComplete"));
        Assert.False(Shown("Level2"));
        Assert.Equal(4, PlayerPrefs.GetInt("unlockLevel"));
        Assert.Equal(150, PlayerPrefs.GetInt("totalCoins_Earned"));
        // The coin text counts up toward the 150 earned: it is partway after 2 s and complete
        // after 7 s.
        Run("wait 2");
        Assert.InRange(int.Parse(Find("CoinText").GetComponent<Text>().text), 1, 149);
        Run("wait 5");
        Assert.Equal("150", Find("CoinText").GetComponent<Text>().text);
        // Only one interstitial line is printed for the win, however long the screen stays up.
        Assert.Equal(1, Printed("Ads: showAd 2"));
    }

    [Fact]
    public void FuelOutFailsTheLevelWithOneAd()
    {
        Play(1);
        // With 2 fuel units burning at one a second, the tank empties within the 2.1 s wait. The
        // level then fails, hiding the level and its buttons.
        Game.player.GetComponent<FlightSystem>().Fuel = 2;
        Run("wait 2.1");
        Assert.True(Shown("LevelFail"));
        Assert.False(Shown("Level1") || Shown("GameplayButtons"));
        // Time is brought near zero only 1.3 s after the fail, and the ad line is still printed
        // just once after 5 more seconds.
        Run("wait 1.3");
        Assert.Equal(0.0001f, Time.timeScale);
        Run("wait 5");
        Assert.Equal(1, Printed("Ads: showAd 2"));
    }

    [Fact]
    public void FuelDrainsOneUnitASecondAndTheBarFollows()
    {
        Play(1);
        float fuel = Game.player.GetComponent<FlightSystem>().Fuel;
        Run("wait 5");
        // Fuel falls one unit a second, and the bar shows fuel over a 100-unit scale; for example,
        // 80 fuel after the wait reads 0.8.
        Assert.Equal(fuel - 5, Game.player.GetComponent<FlightSystem>().Fuel);
        Assert.Equal((fuel - 5) / 100, Find("FuelBar").GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void PauseAndResume()
    {
        Play(1);
        // Pausing freezes the plane at once by making its body kinematic. The drop of time to
        // 0.0001 and the showAd 3 line come only after a delay.
        Run("press pause_game_play");
        Assert.True(Shown("PauseDialog"));
        Assert.False(Shown("GameplayButtons") || Shown("Map"));
        Assert.True(Game.player.GetComponent<Rigidbody>().isKinematic);
        Run("wait 1.3");
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.Equal(1, Printed("Ads: showAd 3"));

        // Resume undoes each pause change, and time is back to 1 within 0.6 s.
        Run("press resume_game_play");
        Assert.False(Shown("PauseDialog"));
        Assert.True(Shown("GameplayButtons") && Shown("Map"));
        Assert.False(Game.player.GetComponent<Rigidbody>().isKinematic);
        Run("wait 0.6");
        Assert.Equal(1, Time.timeScale);

        // A second pause, resumed after 0.5 s, leaves time at 1 and prints no second ad line.
        Run("press pause_game_play", "wait 0.5", "press resume_game_play", "wait 2");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, Printed("Ads: showAd 3"));
    }

    [Fact]
    public void RestartReloadsTheLevelAndHomeGoesToTheMenuEachWithTheVideoAd()
    {
        Play(1);
        Gameplay_Script_Handler before = Game;
        // Restart destroys the current handler, so the old reference compares equal to null, and
        // reloads the same level behind a new loading screen.
        Run("press restart_game_play", "wait 0.1");
        Assert.True(before == null);
        Assert.Equal(1, Game.selectedLevel_Prefs);
        Assert.True(Shown("LoadingScreen"));

        // Home loads build index 1 and removes the gameplay handler and canvas, while the sound
        // manager survives the scene change. The video-ad call is printed once for the restart and
        // once for home, 2 in all.
        Run("press home", "wait 0.1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Game == null && Find("Canvas") == null);
        Assert.True(SoundManager_Script._instance);
        Assert.Equal(2, Printed("Android com.unity3d.player.UnityPlayerActivity.m_instance.showVideoAd()"));
    }

    [Fact]
    public void NextLevelLoadsTheFollowingOneAndTheLastGoesHome()
    {
        Play(1);
        Run("press next_button_pressed", "wait 0.1");
        Assert.Equal(2, Game.selectedLevel_Prefs);
        Assert.True(Shown("Level2"));

        // Level 9 counts as the last: pressing next from it returns to the menu scene and sets
        // Coming_From_GP to "Yes".
        Play(9);
        Run("press next_button_pressed", "wait 0.1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("Yes", PlayerPrefs.GetString("Coming_From_GP"));
    }

    [Fact]
    public void RateUsOpensTheStorePage()
    {
        // The store page address is built from Application.identifier and opened through the
        // printed Application.OpenURL line, with no level loaded.
        Run("press rateUSButton");
        Assert.Equal(1, Printed("Application.OpenURL https://play.google.com/store/apps/details?id=" + Application.identifier));
    }

    [Fact]
    public void AirbaseSmokesAfterTheThirdSixthAndEighthRocketAndFallsAtTheTenth()
    {
        Play(1);
        string[] parts = { "Smoke1a", "Smoke1b", "Smoke1c", "Ruins1" };
        int[] shownFrom = { 3, 6, 8, 10 };
        // Each rocket adds 10 to the counter, and after every shot each stage is checked against
        // its threshold. Smoke appears from the 3rd, 6th and 8th rocket and ruins at the 10th,
        // when the counter reads 100/100 and the base's mesh is hidden.
        for (int rocket = 1; rocket <= 10; rocket++)
        {
            FireRockets(1, "Airbase1");
            for (int i = 0; i < parts.Length; i++)
            {
                Assert.Equal(rocket >= shownFrom[i], Shown(parts[i]));
            }
        }
        Assert.Equal("100/100", Find("TargetCounterText").GetComponent<Text>().text);
        Assert.False(Find("Airbase1").GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void PlaneCrashesOnTheEnvironmentAboveTheSpeedLimit()
    {
        // At 50 m/s the ocean hit deactivates the plane, hides the buttons and spawns one
        // explosion and one wreck.
        CrashAtFifty();
        Assert.False(Game.player.activeSelf);
        Assert.False(Shown("GameplayButtons"));
        Assert.Equal(1, Count("Explosion(Clone)"));
        Assert.Equal(1, Count("DamagedPlane(Clone)"));
    }

    [Fact]
    public void AntiAircraftTurretTurnsWithTheJoystick()
    {
        Play(4);
        // Full right input for one second expects about 15 degrees of yaw on the turret.
        Run("axis Horizontal 1", "wait 1");
        Assert.Equal(15, Find("Turret").transform.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void EffectsSwitchThemselvesOffAfterTwoRealSeconds()
    {
        CrashAtFifty();
        // The pause brings time near zero after 1.3 s, yet the explosion and fire still switch off
        // between 1.9 s and 2.1 s, so their timer runs on unscaled time.
        Run("press pause_game_play", "wait 1.9");
        Assert.True(Shown("Explosion(Clone)") && Shown("Fire"));
        Run("wait 0.2");
        Assert.False(Find("Explosion(Clone)").activeSelf || Find("Fire").activeSelf);
    }

    [Fact]
    public void BattleshipsMoveShowHealthSinkAndCount()
    {
        Play(2);
        Transform ship = Find("Ship2a").transform;
        float x = ship.position.x;
        // The ship moves 3 units a second along x.
        Run("wait 1");
        Assert.Equal(x + 3, ship.position.x, 2);
        FireRockets(1, "Hull2a");
        // One rocket shrinks the ship's bar to a z scale of 0.575. The second sinks the ship below
        // y -4 within a second and raises the target count to 1.
        Assert.Equal(0.575f, Find("ShipBar2a").transform.localScale.z, 3);
        FireRockets(1, "Hull2a");
        Run("wait 1");
        Assert.True(ship.GetComponent<BattleShip>().isDestroyed);
        Assert.True(ship.position.y < -4);
        Assert.Equal(1, Game.currentTarget);
    }

    [Fact]
    public void CheckpointArrowsCycleTheirTextures()
    {
        Play(0);
        Material arrows = Find("Arrow0a").GetComponent<MeshRenderer>().material;
        string first = arrows.mainTexture.name;
        // The texture changes by 0.25 s and is back to the first one by 0.75 s, so the textures
        // cycle.
        Run("wait 0.25");
        Assert.NotEqual(first, arrows.mainTexture.name);
        Run("wait 0.5");
        Assert.Equal(first, arrows.mainTexture.name);
    }

    [Fact]
    public void DamagedPlaneFacesItsDestination()
    {
        CrashAtFifty();
        Run("wait 0.1");
        Transform wreck = Find("DamagedPlane(Clone)").transform;
        Vector3 toOcean = Find("Ocean").transform.position - wreck.position;
        Vector3 forward = wreck.forward;
        // The forward vector has unit length, so dividing the dot product by the distance gives
        // the cosine of the angle between them; 1 means the wreck points straight at the ocean.
        Assert.Equal(1, (forward.x * toOcean.x + forward.y * toOcean.y + forward.z * toOcean.z) / toOcean.magnitude, 3);
    }

    [Fact]
    public void EnablerSwitchesEnemyPlanesOn()
    {
        Play(4);
        Assert.False(Shown("EnemyPlane4a"));
        // Enemy planes stay hidden until the enabler's InstantiateNewPlanes is called with the
        // plane's name.
        Run("call EnemyEnabler4 InstantiateNewPlanes EnemyPlane4a");
        Assert.True(Shown("EnemyPlane4a"));
    }

    [Fact]
    public void ArrowKeysSpinTheWheelAndSetItsClampedMotionBlur()
    {
        // Two seconds of up arrow expect an angular velocity of -48 around x and a hubcap motion
        // amount capped at 0.25. One second of down arrow then lowers it only to 0.24.
        Run("key UpArrow down", "wait 2");
        Assert.Equal(-48, Find("Wheel").GetComponent<Rigidbody>().angularVelocity.x, 1);
        Assert.Equal(0.25f, Find("Hubcap").GetComponent<MeshRenderer>().material.GetFloat(Shader.PropertyToID("_MotionAmount")));
        Run("key UpArrow up", "key DownArrow down", "wait 1");
        Assert.Equal(0.24f, Find("Hubcap").GetComponent<MeshRenderer>().material.GetFloat(Shader.PropertyToID("_MotionAmount")), 3);
    }

    [Fact]
    public void CountdownTurnsRedUnderThirtyAndFailsAtZero()
    {
        Play(3);
        TimeScript countdown = Find("Countdown3").GetComponent<TimeScript>();
        Text text = Find("TimerText3").GetComponent<Text>();
        // Setting TimerVal to 31 and switching the component off and on makes it count from 31, so
        // 1 s later the text shows 00:30.
        countdown.TimerVal = 31;
        countdown.enabled = false;
        countdown.enabled = true;
        Run("wait 1");
        Assert.Equal("00:30", text.text);
        Assert.False(text.GetComponent<Animator>().enabled);
        // At 00:29, below thirty, the text turns red and its animator starts; at 00:30 the
        // animator was still off.
        Run("wait 1");
        Assert.Equal("00:29", text.text);
        Assert.Equal(Color.red, text.color);
        Assert.True(text.GetComponent<Animator>().enabled);
        // The remaining 29 s run out and the level fails.
        Run("wait 29.1");
        Assert.True(Shown("LevelFail"));
    }

    [Fact]
    public void MaterialFactoryMakesOneNamedMaterialPerShaderAndDisposesThem()
    {
        // Get can find a shader only once it is in Shader.available; an unknown path throws
        // ArgumentException.
        Shader.available.Add("Hidden/Post FX/Bloom");
        MaterialFactory factory = new MaterialFactory();
        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        // Get caches one material per shader path, names it "PostFX - " plus the path's last
        // segment, and marks it DontSave.
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Equal(HideFlags.DontSave, bloom.hideFlags);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));

        // Dispose destroys the cached materials, which compare equal to null only after the next
        // frame. It also empties the cache, so the next Get builds a new material.
        factory.Dispose();
        EngineLoop.Frame();
        Assert.True(bloom == null);
        Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));
    }

    [Fact]
    public void SoundPlaysMusicClicksPausesResumesAndEndsTheLevel()
    {
        AudioSource music = Find("Music").GetComponent<AudioSource>();
        AudioSource effects = Find("SoundManager").GetComponent<AudioSource>();
        Play(1);
        // The gameplay music plays at half volume, and loading the level plays the click sound
        // once.
        Assert.Equal("GameplayMusic", music.clip.name);
        Assert.Equal(0.5f, music.volume);
        Assert.True(music.isPlaying);
        Assert.Equal(1, Printed("SoundManager plays ClickSound once"));
        // Pause and resume stop and restart the music.
        Run("press pause_game_play");
        Assert.False(music.isPlaying);
        Run("press resume_game_play");
        Assert.True(music.isPlaying);

        // Running out of fuel stops the music and plays the fail sound on the sound manager's
        // source, which the next button then stops.
        Game.player.GetComponent<FlightSystem>().Fuel = 1;
        Run("wait 1.1");
        Assert.False(music.isPlaying);
        Assert.Equal("LevelFailSound", effects.clip.name);
        Assert.True(effects.isPlaying);
        Run("press next_button_pressed");
        Assert.False(effects.isPlaying);
    }
}
