/*
 * Drives the Play scene with the same command strings and checks checkpoint and timer text, the
 * bus Rigidbody, gate and passenger animators, PassengerMoveAndSit progress, Time.timeScale and
 * audio. StartLevel gets past the splash, picks a level and waits out the loading. Held and Free
 * read the bus body, and the assertions rely on chained waits timed to the passengers' walking and
 * the delays, so changing a speed or a delay moves these thresholds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Play scene, from the host's commands: a pickup, a school, a drop-off and a
/// return level, then failing, crashing, steering and pausing.</summary>
public class PlayTests : Fresh
{
    /// <summary>
    /// wait 3 gets past the splash, and wait 4 covers the three-second loading with some margin.
    /// </summary>
    static void StartLevel(int level) => Start("wait 3", "tap setlevel " + level, "tap PlayGame", "wait 4");
    static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static Rigidbody Body => GameObject.Find("Bus").GetComponent<Rigidbody>();
    /// <summary>
    /// Held needs exactly FreezeAll and Free needs no freeze bit at all, so a partly frozen body is
    /// neither.
    /// </summary>
    static bool Held => Body.isKinematic && Body.constraints == RigidbodyConstraints.FreezeAll;
    static bool Free => !Body.isKinematic && (Body.constraints & RigidbodyConstraints.FreezeAll) == 0;
    static float ArrowYaw => GameObject.Find("Arrow").transform.rotation.eulerAngles.y;

    [Fact]
    public void PickupLevelBoardsAChildAtEachCheckpointThenCompletes()
    {
        StartLevel(0);
        // While the instructions are open, timeScale is 0.00001. The end and pause panels use
        // 0.0001, and the tests tell the two states apart by these values.
        Assert.Equal(0.00001f, Time.timeScale);
        Assert.StartsWith("PickUp Childs", TextOf("InsText"));
        Type("wait 0.1");
        // The arrow's yaw is 0 before the first checkpoint and 45 after P1, compared to one
        // decimal place.
        Assert.Equal(0, ArrowYaw, 1);

        Type("tap InstExit", "wait 1");
        Assert.False(Shown("InstructionPanel"));
        Assert.Equal("0 / 3", TextOf("CheckText"));
        Assert.Equal("120", TextOf("TimerText"));

        GameObject child = GameObject.Find("Child0");
        Animator gate = GameObject.Find("BusGate").GetComponent<Animator>();
        // Reaching P1 counts the checkpoint, shows P2 and its child, and holds the bus while that
        // child boards.
        Type("drive P1", "wait 0.1");
        Assert.Equal("1 / 3", TextOf("CheckText"));
        Assert.True(Shown("P2") && Shown("Child1") && Held);
        Assert.Equal(45, ArrowYaw, 1);
        // After 2 s the bus camera is on, the gate is open and the child walks at speed 1.5.
        Type("wait 2");
        Assert.True(Shown("BusCamera") && gate.GetBool("GateOpen"));
        Assert.Equal(1.5f, child.GetComponent<PassengerMoveAndSit>().Speed);
        // By about 14 s the child reaches waypoint 2. It is hidden and its seated fake is shown,
        // then the gate closes and 3 s later the bus is free again.
        Type("wait 12");
        Assert.Equal(2, child.GetComponent<PassengerMoveAndSit>().CurWaypoint);
        Assert.True(!Shown("Child0") && Shown("PassangersFake0") && gate.GetBool("GateClose"));
        Type("wait 3");
        Assert.True(Free && !Shown("BusCamera"));

        // wait 17.1 covers the whole boarding at P2. Finishing P3 stores 2 in MissionCheck, and
        // the panel follows 0.5 s later.
        Type("drive P2", "wait 17.1", "drive P3");
        Assert.Equal("3 / 3", TextOf("CheckText"));
        Assert.Equal(2, PlayerPrefs.GetInt("MissionCheck"));
        Type("wait 0.5");
        Assert.True(Shown("LevelCompletePanel") && Shown("PassangersFake1"));
        Assert.Equal(0.0001f, Time.timeScale);
    }

    [Fact]
    public void SchoolLevelCountsPlainCheckpointsAndOnLevelCompleteBoardsEveryChild()
    {
        StartLevel(1);
        // On level 1 a checkpoint only counts: no child appears and the bus stays free.
        Type("tap InstExit", "drive P1");
        Assert.Equal("1 / 3", TextOf("CheckText"));
        Assert.True(Shown("P2") && !Shown("Child1") && Free);
        Text timer = GameObject.Find("TimerText").GetComponent<Text>();
        // OnLevelComplete starts every child under Child walking and stops the timer.
        Type("drive P2", "wait 1", "tap OnLevelComplete", "wait 3.5");
        string stopped = timer.text;
        Assert.True(Shown("BusCamera") && !Shown("LevelCompletePanel"));
        PassengerMoveAndSit[] children = GameObject.Find("Child").GetComponent<Transform>().GetComponentsInChildren<PassengerMoveAndSit>();
        Assert.All(children, walk => Assert.Equal(1.5f, walk.Speed));
        Type("wait 18");
        Assert.True(Shown("LevelCompletePanel"));
        Assert.Equal(2, children[0].CurWaypoint);
        Assert.Equal(stopped, timer.text);
    }

    [Fact]
    public void DropOffLevelSeatsFakesAndLetsPassengersOut()
    {
        // Level 4 puts the bus at x 400 with only Level4 active. Fakes up to PassangersFake9 are
        // seated from the start.
        StartLevel(4);
        Assert.Equal(400, GameObject.Find("Bus").transform.position.x);
        Assert.True(Shown("Level4") && !Shown("Level0") && !Shown("Level5"));
        Assert.Contains("ZOO", TextOf("InsText"));
        Type("tap InstExit");
        Assert.True(Shown("PassangersFake9") && !Shown("PassangersFake10"));

        // At P1, FinalPassanger2 is placed on FinalPos and walks out. It reaches waypoint 2 by 14
        // s and, about a second later, is hidden and the bus is freed.
        Type("drive P1");
        GameObject walker = GameObject.Find("FinalPassanger2");
        Assert.Equal(GameObject.Find("FinalPos").transform.position, walker.transform.position);
        Type("wait 14");
        Assert.Equal(2, walker.GetComponent<PassengerMoveAndSit>().CurWaypoint);
        Type("wait 1.1");
        Assert.True(!Shown("FinalPassanger2") && Free);

        // The end point is met with about 10 s left, less than the closing scene takes.
        Type("drive P2", "wait 135", "drive P3", "wait 4");
        Assert.True(Shown("PassangersFake13"));
        // The names here carry the index in brackets, and each animator gets BusPark set.
        Assert.All(Enumerable.Range(0, 3), n => Assert.True(GameObject.Find($"FinalPassanger[{n}]").GetComponent<Animator>().GetBool("BusPark")));
        // wait 11 takes the timer past zero, yet the level still completes without a game over.
        Type("wait 11");
        Assert.True(Shown("LevelCompletePanel") && !Shown("GameOverPanel"));
    }

    [Fact]
    public void PickupCheckpointWithNoChildLeftStillFreesTheBus()
    {
        StartLevel(0);
        // Detaching the second child from Child leaves P2 with no one to board. The bus is still
        // freed, and no fake is shown.
        GameObject.Find("Child").transform.GetChild(1).SetParent(null);
        Type("tap InstExit", "drive P1", "wait 17.1", "drive P2", "wait 17.1");
        Assert.True(Free && !Shown("PassangersFake1"));
    }

    [Fact]
    public void ReturnLevelBoardsTheChildrenBeforeTheTimerStarts()
    {
        StartLevel(5);
        GameObject child = GameObject.Find("Child0");
        Type("tap InstExit", "wait 1");
        // The timer text stays empty, with the bus held, until the child is seated. After that the
        // countdown starts from 170.
        Assert.Equal("", TextOf("TimerText"));
        Assert.True(Held && Shown("BusCamera"));
        Type("wait 13");
        Assert.Equal(2, child.GetComponent<PassengerMoveAndSit>().CurWaypoint);
        Type("wait 3.1");
        Assert.True(!Shown("Child0") && Shown("PassangersFake13") && Free);
        Type("wait 1");
        Assert.Equal("170", TextOf("TimerText"));
    }

    [Fact]
    public void TimerCountsDownAndOpensGameOverAtZero()
    {
        StartLevel(0);
        Type("tap InstExit", "wait 2");
        Assert.Equal("119", TextOf("TimerText"));
        // The panel opens between 119.9 and 120.1 s after InstExit and hides PlayPanel.
        Type("wait 117.9");
        Assert.Equal("2", TextOf("TimerText"));
        Assert.False(Shown("GameOverPanel"));
        Type("wait 0.2");
        Assert.True(Shown("GameOverPanel") && !Shown("PlayPanel"));
        Assert.Equal(0.0001f, Time.timeScale);
    }

    [Fact]
    public void WaterHoldsTheBusSilencesAndFailsAfterThreeSeconds()
    {
        StartLevel(0);
        // Water hides PlayPanel and mutes at once. The bus is held within 0.2 s, and game over
        // comes about 3 s later.
        Type("tap InstExit", "drive Water");
        Assert.False(Shown("PlayPanel"));
        Assert.Equal(0, AudioListener.volume);
        Type("wait 0.2");
        Assert.True(Held && !Shown("GameOverPanel"));
        Type("wait 3");
        Assert.True(Shown("GameOverPanel"));
        Assert.Equal(0.0001f, Time.timeScale);
    }

    [Fact]
    public void TrafficCarFlashesAndVibratesOncePerTwoSeconds()
    {
        StartLevel(0);
        // A second hit 1 s after the first adds nothing. Col hides by 2.1 s, the hit at 2.1 s
        // counts again, and so exactly two Handheld.Vibrate lines are logged.
        Type("tap InstExit", "drive TrafficCar", "wait 1", "drive TrafficCar");
        Assert.True(Shown("Col"));
        Type("wait 1.1");
        Assert.False(Shown("Col"));
        Type("drive TrafficCar");
        Assert.True(Shown("Col"));
        Assert.Equal(2, Log.Split('\n').Count(line => line.Trim() == "Handheld.Vibrate"));
    }

    [Fact]
    public void SteerAndTiltSwitchTheSteeringModeAndSwapButtons()
    {
        StartLevel(0);
        // Steer and Tilt each turn one RCC_Settings flag on and the other off, and show the button
        // for the other mode.
        Type("tap Steer");
        Assert.True(RCC_Settings.Instance.useSteeringWheelForSteering && !RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.True(!Shown("ster") && Shown("tillt"));
        Type("tap Tilt");
        Assert.True(!RCC_Settings.Instance.useSteeringWheelForSteering && RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.True(Shown("ster") && !Shown("tillt"));
    }

    [Fact]
    public void PauseMenuPausesResumesReloadsAndGoesHome()
    {
        StartLevel(2);
        // Pausing sets timeScale to 0.0001 and the volume to 0, and resuming sets timeScale back
        // to 1.
        Type("tap InstExit", "drive P1", "tap PGame");
        Assert.True(Shown("Paused"));
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Type("tap RGame");
        Assert.False(Shown("Paused"));
        Assert.Equal(1, Time.timeScale);

        // Reload restarts level 2 at P1 with the instructions open. Home passes through loading to
        // the main screen.
        Type("tap Reload", "wait 0.1");
        Assert.True(Shown("Level2") && Shown("P1") && Shown("InstructionPanel"));
        Type("tap Home");
        Assert.Equal("loading", EngineLoop.scene);
        Type("wait 2.1");
        Assert.True(Shown("main"));
    }
}
