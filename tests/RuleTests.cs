/*
 * Each fact pins down one rule or branch behind the gameplay tests, from which object a level
 * spawns to how limits and conflicting outcomes resolve. All of them are driven through the same
 * GameTest commands and helpers.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules and branches that the gameplay rests on.
public class RuleTests : GameTest
{
    [Fact]
    public void LevelsWithoutCameraModeSpawnTheTurretOrPlaneThreeAndATutorialOnlyAfterOk()
    {
        // Levels 4 and 5 spawn the turret and the third plane instead of a jet.
        Run("level 4");
        Assert.Equal("AntiAircraftGun(Clone)", Game.player.name);
        Run("level 5");
        Assert.Equal("PlaneThree(Clone)", Game.player.name);

        // Level 0 skips the loading and objective screens and keeps time at 1. The player spawns
        // only on OK, at (0, 160, -20), becomes the minimap's target, and starts without a
        // start-engine button.
        Run("level 0", "wait 4.2");
        Assert.True(Game.player == null);
        Assert.False(Shown("LoadingScreen") || Shown("ObjectiveScreen"));
        Assert.Equal(1, Time.timeScale);
        Run("press Ok_dailoug_pressed");
        Assert.Equal(new Vector3(0, 160, -20), Game.player.transform.position);
        Assert.Same(Game.player, Find("MiniMapCore").GetComponent<bl_MiniMap>().m_Target);
        Assert.False(Shown("StartEngineButton"));
        Assert.True(Shown("Map"));
    }

    [Fact]
    public void RocketsCountTenOrTwentyOnLevelSevenAndOtherRoundsOne()
    {
        Play(1);
        // A single minigun round on the airbase adds 1 to the target count, while one rocket on
        // level 7 adds 20 instead of 10.
        Run("press fireMinigun true", "wait 0.02", "press fireMinigun false", "hit bullet Airbase1");
        Assert.Equal(1, Game.currentTarget);
        Play(7);
        FireRockets(1, "Airbase7");
        Assert.Equal(20, Game.currentTarget);
    }

    [Fact]
    public void PlayerTouchingTheAirbaseIsDestroyedAndTheLevelFails()
    {
        Play(1);
        Run("hit Jet0 Airbase1", "wait 0.1");
        Assert.True(Game.player == null);
        Run("wait 2");
        Assert.True(Shown("LevelFail"));
    }

    [Fact]
    public void LevelSevenFiresFourFlakShotsThenACooldownWhileTheCountDecays()
    {
        Play(7);
        Button button = Find("MissileButton").GetComponent<Button>();
        // Only four of the five presses launch a rocket, and the fourth locks the button. The
        // button frees again between 13.2 s and 13.4 s.
        Run("press fireFlakGun", "press fireFlakGun", "press fireFlakGun", "press fireFlakGun", "press fireFlakGun");
        Assert.Equal(4, Count("rocketRound(Clone)"));
        Assert.False(button.interactable);
        Run("wait 13.2");
        Assert.False(button.interactable);
        Run("wait 0.2");
        Assert.True(button.interactable);
        // The count fell by one every 3 s during the cooldown, and the cooldown took one more off.
        Run("press fireFlakGun", "press fireFlakGun");
        Assert.Equal(6, Count("rocketRound(Clone)"));
    }

    [Fact]
    public void OnlyBeatingTheHighestUnlockedLevelUnlocksTheNext()
    {
        // Here the stored value is already above what a level 2 win would raise it to, so it stays
        // at 5.
        PlayerPrefs.SetInt("unlockLevel", 5);
        WinLevelTwo();
        Assert.True(Shown("LevelComplete"));
        Assert.Equal(5, PlayerPrefs.GetInt("unlockLevel"));
    }

    [Fact]
    public void FailWinsOverCompleteOnTheSameFrame()
    {
        // The second ship sinks in the same frame as the player dies. The count reaches 2, yet the
        // fail screen is the one shown.
        Play(2);
        FireRockets(2, "Hull2a");
        Find("Hull2b").GetComponent<DamageManager>().ApplyDamage(100, null);
        Game.player.GetComponent<DamageManager>().ApplyDamage(100, null);
        Run("wait 2.1");
        Assert.Equal(2, Game.currentTarget);
        Assert.True(Shown("LevelFail"));
        Assert.False(Shown("LevelComplete"));
    }

    [Fact]
    public void BoosterRefillsOnlyOnceTheBarIsEmpty()
    {
        Play(1);
        // One second of boost followed by release leaves the bar at 0.817 five seconds later: it
        // never emptied, so no refill starts.
        Run("press startEngine", "press SpeedBooster true", "wait 1", "press SpeedBooster false", "wait 5");
        Assert.Equal(0.817f, Find("SpeedBoosterButtonFill").GetComponent<Image>().fillAmount, 3);
    }

    [Fact]
    public void PostEffectOnlyOnAHighEndDevice()
    {
        Play(1);
        // On a low-end device the post effect stays disabled while the overlay image is still
        // shown.
        QualityManagement.instance.isHighEndDevice = false;
        Run("press SpeedBooster true");
        Assert.False(Game.boostEffect.enabled);
        Assert.True(Shown("SpeedBoostEffect"));
    }

    [Fact]
    public void NoCrashAtOrBelowTheSpeedLimit()
    {
        Play(1);
        // Without the engine started the plane is not above the speed limit, so hitting the ocean
        // neither hides it nor spawns an explosion.
        Run("hit Jet0 Ocean");
        Assert.True(Game.player.activeSelf);
        Assert.Equal(0, Count("Explosion(Clone)"));
    }

    [Fact]
    public void MainShipCarriesThePlayer()
    {
        // On level 3 the player is a child of the main ship, moves 3 units a second with it, and
        // carries a BattleCenter.
        Play(3);
        Transform player = Game.player.transform;
        Assert.Same(Find("MainShip3").transform, player.parent);
        float x = player.position.x;
        Run("wait 1");
        Assert.Equal(x + 3, player.position.x, 2);
        Assert.True(Game.player.GetComponent<BattleCenter>());
    }
}
