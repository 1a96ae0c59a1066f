/*
 * Drives the menu scene with text commands, then checks scene names, which objects Shown reports,
 * PlayerPrefs keys and the Log. Each test begins with Start and carries on with Type in the same
 * session, so every assertion depends on the state left by the commands before it. Commands take
 * the forms wait with seconds, tap with a control name and an optional argument, and drive with an
 * object name. Most tests open with wait 3 so the two-second splash is over before anything is
 * tapped.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The splash and the menu, from the host's commands.</summary>
public class MenuTests : Fresh
{
    [Fact]
    public void SplashOpensTheMenuOnItsMainScreenAfterTwoSeconds()
    {
        // Waits of 1.9 and then 0.2 seconds bracket the splash: at 1.9 s the scene is still
        // loading, and at 2.1 s it is the menu.
        Start("wait 1.9");
        Assert.Equal("loading", EngineLoop.scene);
        Type("wait 0.2");
        Assert.Equal("menu", EngineLoop.scene);
        Assert.True(Shown("main"));
        Assert.False(Shown("levelsel"));
    }

    [Fact]
    public void MenuScreensSwitchAndNextOpensTheLevelScreenOnce()
    {
        // Each tap swaps one screen for another, so every check asserts that the new screen is
        // shown and the old one hidden.
        Start("wait 3", "tap ActiveMissionFromMain");
        Assert.True(Shown("mission") && !Shown("main"));
        Type("tap BackMainFromMission", "tap ActiveLevelFromMain");
        Assert.True(Shown("levelsel") && !Shown("main") && !Shown("mission"));
        Type("tap BackToMissionFromLevel");
        Assert.True(Shown("mission") && !Shown("levelsel"));
        Type("tap MissionLevel 1");
        Assert.True(Shown("level1") && !Shown("level0"));
        // Back_Button and Next_Button page between level0 and level1. On the first page only
        // Next_B shows, and on the second only Back_B shows.
        Type("tap Back_Button");
        Assert.True(Shown("level0") && !Shown("level1") && Shown("Next_B") && !Shown("Back_B"));
        Type("tap Next_Button");
        Assert.True(Shown("level1") && !Shown("level0") && Shown("Back_B") && !Shown("Next_B"));
        Type("tap BackMainFromLevel");
        Assert.True(Shown("main") && !Shown("levelsel"));

        // Tapping Next in Play returns to the menu scene opened straight on the level screen.
        Type("tap ActiveLevelFromMain", "tap setlevel 0", "tap PlayGame", "wait 4", "tap Next");
        Assert.Equal("menu", EngineLoop.scene);
        Assert.True(Shown("levelsel") && !Shown("main"));
        // Home instead returns to the main screen after a loading wait.
        Type("tap setlevel 0", "tap PlayGame", "wait 4", "tap Home", "wait 3");
        Assert.True(Shown("main") && !Shown("levelsel"));
    }

    [Fact]
    public void LevelButtonsBelowMissionCheckUnlockAndTheLatestLevelRaisesIt()
    {
        Start("wait 3", "tap setlevel 0", "tap PlayGame", "wait 4");
        Assert.Equal(1, PlayerPrefs.GetInt("MissionCheck"));

        // MissionCheck is set by hand to 3, and the checks show that button b2 unlocks while b3
        // stays locked.
        PlayerPrefs.SetInt("MissionCheck", 3);
        Type("tap Next", "wait 0.1");
        Assert.True(GameObject.Find("b2").GetComponent<Button>().interactable);
        Assert.False(GameObject.Find("b3").GetComponent<Button>().interactable);

        // Finishing level 1 leaves MissionCheck at 3. Finishing level 2 raises it to 4, which then
        // unlocks b3.
        Type("tap setlevel 1", "tap PlayGame", "wait 4", "tap InstExit", "drive P1", "drive P2", "drive P3");
        Assert.Equal(3, PlayerPrefs.GetInt("MissionCheck"));
        Type("tap Next", "tap setlevel 2", "tap PlayGame", "wait 4", "tap InstExit", "drive P1", "drive P2", "drive P3", "wait 1", "tap Next", "wait 0.1");
        Assert.Equal(4, PlayerPrefs.GetInt("MissionCheck"));
        Assert.True(GameObject.Find("b3").GetComponent<Button>().interactable);
    }

    [Fact]
    public void SoundSwitchIsStoredShownAndKeptThroughPlay()
    {
        // SoundOf stores 2 in SoundCheck and sets the listener volume to 0 at once.
        Start("wait 3", "tap SoundOf");
        Assert.Equal(2, PlayerPrefs.GetInt("SoundCheck"));
        Assert.Equal(0, AudioListener.volume);
        Type("tap setlevel 0", "tap PlayGame", "wait 4");
        Assert.True(AudioListener.pause);
        Assert.False(GameObject.Find("Bus").GetComponent<AudioListener>().enabled);
        // Pausing, resuming and reloading leave the volume at 0 while sound is off.
        Type("tap PGame", "tap RGame", "tap Reload", "wait 0.1");
        Assert.Equal(0, AudioListener.volume);
        Type("tap Home", "wait 3");
        Assert.True(Shown("SoundOff") && !Shown("SoundOn"));

        // SoundOnn stores 1. Play then starts with the listener unpaused and the bus listener
        // enabled.
        Type("tap SoundOnn");
        Assert.Equal(1, PlayerPrefs.GetInt("SoundCheck"));
        Type("tap setlevel 0", "tap PlayGame", "wait 4", "tap InstExit");
        Assert.False(AudioListener.pause);
        Assert.True(GameObject.Find("Bus").GetComponent<AudioListener>().enabled);
        Type("tap PGame");
        Assert.Equal(0, AudioListener.volume);
        Type("tap RGame");
        Assert.Equal(1, AudioListener.volume);
        // After water silences the bus, a reload brings the volume back to 1 because sound is on.
        Type("drive Water", "wait 4", "tap Reload", "wait 0.1");
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void ChosenLevelAndPaintReachTheBus()
    {
        // setlevel writes the chosen index to the Level key and opens the paint panel with the bus
        // in place of the level screen.
        Start("wait 3", "tap ActiveLevelFromMain", "tap setlevel 3");
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        Assert.True(Shown("PaintPanel") && Shown("Bus") && !Shown("levelsel"));
        Material bus = GameObject.Find("Bus").GetComponent<Renderer>().sharedMaterial;
        Type("tap Paint green");
        Assert.Equal("green", bus.GetTexture("_MainTex").name);
        // A second paint choice after the first leaves the texture green.
        Type("tap Paint purple");
        Assert.Equal("green", bus.GetTexture("_MainTex").name);
        Type("tap BackToLevel4mPaint");
        Assert.True(Shown("levelsel") && !Shown("PaintPanel") && !Shown("Bus"));
    }

    [Fact]
    public void PlayGameShowsLoadingThenOpensThePlaySceneOnTheChosenLevel()
    {
        Start("wait 3", "tap setlevel 4", "tap PlayGame");
        Assert.True(Shown("loding"));
        // Waits of 2.9 and 0.2 seconds bracket the three-second loading before Play opens on
        // Level4.
        Type("wait 2.9");
        Assert.Equal("menu", EngineLoop.scene);
        Type("wait 0.2");
        Assert.Equal("Play", EngineLoop.scene);
        Assert.True(Shown("Level4"));
    }

    [Fact]
    public void RateUsAndMoreDevOpenTheStore()
    {
        // Only the beginnings of the two Application.OpenURL lines in the Log are checked.
        Start("wait 3", "tap RateUs", "tap MoreDev");
        Assert.Contains("Application.OpenURL market://details?id=", Log);
        Assert.Contains("Application.OpenURL https://play.google.com/store/apps/developer?id=", Log);
    }
}
