/*
 * Drives the play scenes through the game's own public methods and checks what a player would see.
 * Every run begins at Home through Play, which saves the control choice to PlayerPrefs and then
 * calls one of the three GameManager loaders. Reload restarts a run through MainUtility.Retry.
 * Between calls the tests advance frames so that coroutines and per-frame updates can act before
 * the asserts read scene objects, PlayerPrefs and the captured console output. Positions and
 * vectors are compared through ToString, so only the printed digits have to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class GamePlayTests : GameTest
{
    /// <summary>From Home, as a player starts a run: 0 track, 1 circle, 2 eight.</summary>
    static GameObject Play(int mode, int control = 0, int side = 0)
    {
        StartGame();
        PlayerPrefs.SetInt("ControlSelection", control);
        PlayerPrefs.SetInt("ControlSelectionLeftRight", side);
        var game = Get<GameManager>();
        // The delegates are indexed by mode, so a mode outside 0 to 2 throws instead of loading a
        // scene.
        new Action[] { game.SwitchScene, game.loadCircleScene, game.loadEightScene }[mode]();
        // The frames let the new scene load and its scripts start before the car is looked up by
        // its tag.
        Frames(2);
        return GameObject.FindGameObjectWithTag("PlayerCar");
    }

    static void Reload()
    {
        Get<MainUtility>().Retry();
        Frames(2);
    }

    /// <summary>
    /// Unity reports Euler angles from 0 to 360, so a slight clockwise turn reads close to 360, as
    /// in 360 - 0.45 * 45 = 339.75 further down.
    /// </summary>
    static float Angle(GameObject gameObject) => gameObject.transform.rotation.eulerAngles.z;

    [Fact]
    public void TrackModeAlternatesSpawnSidesOverAllTracksWithTheSavedCarFollowed()
    {
        StartGame();
        // Saves a value for car 2 and selects car 2, so each spawned clone must be PlayerCar2.
        PlayerPrefs.SetInt("CarID2", 8);
        Get<GameManager>().SetCar(2);
        Play(0);
        var tracks = new HashSet<int>();
        // Fifteen runs are checked. The saved spawn index picks the track as spawn / 2 and the
        // side as spawn % 2, and the side alternates: the first run uses an odd side. For example,
        // spawn 5 is track 2, turned 180 degrees.
        for (int run = 0; run < 15; run++)
        {
            var loader = Get<TrackLoader>();
            int spawn = PlayerPrefs.GetInt("LastSpwanPoint");
            Assert.Equal(run % 2 == 0 ? 1 : 0, spawn % 2);
            var track = loader.trackList[spawn / 2];
            Assert.True(track.activeSelf);
            Assert.Equal(spawn % 2 == 1 ? 180f : 0f, Angle(track), 3);
            tracks.Add(spawn / 2);
            Assert.Equal("PlayerCar2(Clone)", loader.playerCar.name);
            Assert.Equal(loader.spawnPointList[spawn].transform.position.ToString(), loader.playerCar.transform.position.ToString());
            // The camera colour's index must pick the wall colour, so camColors and pathColors are
            // expected to line up entry for entry.
            int colour = Array.IndexOf(loader.camColors, Camera.main.backgroundColor);
            Assert.Equal(loader.pathColors[colour], Find("WallLeft").GetComponent<SpriteRenderer>().color);
            Assert.Equal(0.8f, Find("Top").GetComponent<SpriteRenderer>().color.a);
            Frames(10);
            // After ten frames the camera sits at the car's position plus (0, 7, -37).
            Assert.Equal((loader.playerCar.transform.position + new Vector3(0, 7, -37)).ToString(), Camera.main.transform.position.ToString());
            Reload();
        }
        // Fifteen runs must between them visit all three tracks.
        Assert.Equal(3, tracks.Count);
    }

    [Fact]
    public void ArenaTracksAlternateFromTrackOneWithTheCarFacingRightAndDriving()
    {
        var car = Play(1);
        var loader = Get<Arena_TrackLoader>();
        // The first arena run uses trackList[1] with the car at scale 0.8. After a retry it
        // switches to trackList[0] at scale 1.
        Assert.True(loader.trackList[1].activeSelf);
        Assert.Equal(270f, Angle(car), 3);
        Assert.Equal(0.8f, car.transform.localScale.x);
        Assert.NotEqual(Color.white, Find("WallLeft").GetComponent<SpriteRenderer>().color);
        Assert.True(Car.Instance.flag);
        Get<InputSystem>().Retry();
        Frames(2);
        Assert.True(Get<Arena_TrackLoader>().trackList[0].activeSelf);
        Assert.Equal(1f, Car.Instance.transform.localScale.x);
    }

    [Fact]
    public void BothLoadersAddUpTheDistanceDriven()
    {
        Play(0);
        Frames(50);
        // With no input for 50 frames, the track loader reports 6 / 1.8 ≈ 3.33 metres, checked to
        // one decimal.
        Assert.Equal(6f / 1.8f, Get<TrackLoader>().GetDistanceInMetres(), 1);
        var car = Play(2);
        var start = car.transform.position;
        Get<InputSystem>().accelerateDown();
        Frames(50);
        Assert.InRange(Get<Arena_TrackLoader>().cumulatedDistance, 1f, 100f);
        // The summed distance equals the straight-line distance to three decimals, which holds
        // only while the eight car drives straight.
        Assert.Equal(Vector3.Distance(start, car.transform.position), Get<Arena_TrackLoader>().cumulatedDistance, 3);
    }

    [Fact]
    public void EachSavedControlPairShowsItsControls()
    {
        var layouts = new Dictionary<(int, int), int[]>
        {
            // Keys are (ControlSelection, ControlSelectionLeftRight). Values are the indices,
            // among the first six controls, that must be active. Choice 3 shows none of them.
            [(0, 0)] = new[] { 2, 3 }, [(0, 1)] = new[] { 0, 2 }, [(1, 0)] = new[] { 1, 3 }, [(1, 1)] = new[] { 0, 4 }, [(3, 0)] = new int[0],
        };
        Play(1);
        foreach (var layout in layouts)
        {
            PlayerPrefs.SetInt("ControlSelection", layout.Key.Item1);
            PlayerPrefs.SetInt("ControlSelectionLeftRight", layout.Key.Item2);
            Reload();
            var controls = Get<InputSystem>().Controls;
            Assert.Equal(layout.Value, Enumerable.Range(0, 6).Where(i => controls[i].activeSelf));
            Assert.False(Find("TrackMode").activeSelf);
            // For choice 0 on the right side, control 2 is anchored to the bottom-right corner at
            // (-173, 174).
            if (layout.Key == (0, 1))
            {
                Assert.Equal(new Vector2(1, 0), controls[2].GetComponent<RectTransform>().anchorMin);
                Assert.Equal(new Vector2(-173, 174), controls[2].GetComponent<RectTransform>().anchoredPosition);
            }
        }
    }

    [Fact]
    public void TheWheelAndTheTapButtonsSteerTheCar()
    {
        var car = Play(0);
        var wheel = SteeringWheel.Instance;
        // Dragging from (273, 174) to (173, 74) and holding for 100 frames sets the wheel to 0.45.
        // The car takes this as -0.45 steering and turns to about 340 degrees.
        wheel.OnPointerDown(new PointerEventData { position = new Vector2(273, 174) });
        wheel.OnDrag(new PointerEventData { position = new Vector2(173, 74) });
        Frames(100);
        Assert.Equal(0.45f, wheel.GetClampedValue(), 3);
        Assert.Equal(-0.45f, Car.Instance.steerInput1, 3);
        Assert.Equal(360f - 0.45f * 45, Angle(car), 0);
        wheel.OnPointerUp(new PointerEventData { position = new Vector2(173, 74) });
        Frames(20);
        Assert.Equal(0f, wheel.GetClampedValue());

        car = Play(0, control: 1);
        Assert.True(Find("TapSteering").activeSelf);
        // Tap steering is held for 25 frames and then released. The steering stays at -0.52 for
        // the next 100 frames, and the car turns 0.52 * 45 = 23.4 degrees.
        Get<MainUtility>().steer(0);
        Frames(25);
        Get<MainUtility>().steerRelease();
        Frames(100);
        Assert.Equal(-0.52f, MainUtility.Instance.getSteering(), 2);
        Assert.Equal(0.52f * 45, Angle(car), 0);
    }

    [Fact]
    public void PedalsDriveBrakeAndTurnTheArenaCar()
    {
        var car = Play(1, control: 1);
        var input = Get<InputSystem>();
        input.accelerateDown();
        Frames(50);
        var moved = car.transform.position;
        // Fifty frames of throttle must carry the car 1 to 3 units past x = 10.
        Assert.InRange(moved.x - 10, 1f, 3f);
        // Reverse brings the car to a halt: it gains 0.1 to 2 units and then stays exactly still
        // for ten frames.
        input.reverse();
        Frames(50);
        var stopped = car.transform.position;
        Frames(10);
        Assert.InRange(stopped.x - moved.x, 0.1f, 2f);
        Assert.Equal(stopped, car.transform.position);
        input.LeftDown();
        Frames(25);
        input.LeftUp();
        Assert.Equal(330f, Angle(car), 1);
        // Releasing the accelerator must zero both throttle and e-brake.
        input.accelerateUp();
        Assert.Equal(0f, Car.Instance.Throttle + Car.Instance.EBrake);
    }

    [Fact]
    public void HittingAnObstacleEndsTheRunWithTheCrashSound()
    {
        StartGame();
        // Turning the sound on in Home first, because it starts off, makes the crash sound print
        // to the captured output.
        Get<CanvasManager>().Sound();
        var car = Play(0);
        // Touching Top does not end the run; only a wall does, and that also freezes time.
        car.SendMessage("OnCollisionEnter2D", new Collision2D(Find("Top")));
        Assert.False(Find("GameOver").activeSelf);
        car.SendMessage("OnCollisionEnter2D", new Collision2D(Find("WallLeft")));
        Assert.True(Find("GameOver").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("AudioSource.Play: CarCrash", output.ToString());

        car = Play(1);
        // Output is cleared so the asserts see only the arena crash's sounds. Its clock tick is
        // stopped by itself within 260 frames.
        output.GetStringBuilder().Clear();
        car.SendMessage("OnCollisionEnter2D", new Collision2D(Find("WallRight")));
        Assert.True(Find("GameOver").activeSelf);
        Assert.Contains("AudioSource.Play: CarCrash", output.ToString());
        Assert.Contains("AudioSource.Play: ClockTick", output.ToString());
        Frames(260);
        Assert.Contains("AudioSource.Stop: ClockTick", output.ToString());

        Get<InputSystem>().Retry();
        Frames(2);
        car = GameObject.FindGameObjectWithTag("PlayerCar");
        car.SendMessage("OnCollisionEnter2D", new Collision2D(Find("WallRight")));
        // After StopCoroutinetimer, the clock tick must not be heard again. Output is cleared
        // afterwards, so any earlier start message is not counted.
        Get<InputSystem>().StopCoroutinetimer();
        output.GetStringBuilder().Clear();
        Frames(260);
        Assert.DoesNotContain("ClockTick", output.ToString());
    }

    [Fact]
    public void BridgePartsPutTheBridgeOverOrUnderTheCar()
    {
        var car = Play(0);
        // BridgeDown raises the bridge's sorting order to 2 and hides the up shadow; BridgeUp puts
        // the order back to 0.
        car.SendMessage("OnTriggerEnter2D", Find("BridgeDown").GetComponent<Collider2D>());
        Assert.Equal(2, Find("Bridge").GetComponent<SpriteRenderer>().sortingOrder);
        Assert.False(Find("BridgeShadowUp").activeSelf);
        car.SendMessage("OnTriggerEnter2D", Find("BridgeUp").GetComponent<Collider2D>());
        Assert.Equal(0, Find("Bridge").GetComponent<SpriteRenderer>().sortingOrder);
        Assert.False(Find("BridgeShadowDown").activeSelf);
    }

    [Fact]
    public void RetryReloadsAndShowsAnInterstitialUnlessAdsWereRemoved()
    {
        var car = Play(0);
        car.SendMessage("OnCollisionEnter2D", new Collision2D(Find("WallLeft")));
        Get<InputSystem>().Retry();
        // Retry shows the loading screen and restores the time scale at once. The game-over panel
        // is gone one frame later, and the interstitial only comes later, within the next 50
        // frames.
        Assert.True(Find("LoadingScreen").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Frames(1);
        Assert.False(Find("GameOver").activeSelf);
        Assert.DoesNotContain("Interstitial ad shown", output.ToString());
        Frames(50);
        Assert.Contains("Interstitial ad shown", output.ToString());

        // Setting ads to 1, which a completed remove-ads purchase also does, must stop
        // interstitials even on the way back to Home.
        PlayerPrefs.SetInt("ads", 1);
        output.GetStringBuilder().Clear();
        Get<InputSystem>().backtoHomeScene();
        Frames(55);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.DoesNotContain("Interstitial ad shown", output.ToString());
    }

    [Fact]
    public void ContinueWatchesTheVideoOrOpensTheNoConnectionDialog()
    {
        // With the ad server reachable, Continue closes the game-over panel and resumes time. With
        // the server closed, the video button opens the no-connection dialog.
        AdServer(up: true);
        var car = Play(1);
        car.SendMessage("OnCollisionEnter2D", new Collision2D(Find("WallLeft")));
        Get<InputSystem>().showVideoAddClickonContinue();
        Frames(1);
        Assert.False(Find("GameOver").activeSelf);
        Assert.Equal(1f, Time.timeScale);

        AdServer(up: false);
        Get<InputSystem>().showVideoAdd();
        Frames(1);
        Assert.True(Find("NoConnectionDialog").activeSelf);
    }

    [Fact]
    public void CameraFollowsRotatorTurnsAndTheHintExpires()
    {
        var car = Play(1);
        Get<InputSystem>().accelerateDown();
        Frames(30);
        // The arena camera follows the car with offset (0, 0, -37), with no height offset as on
        // the track.
        Assert.Equal((car.transform.position + new Vector3(0, 0, -37)).ToString(), Find("FollowCamera").transform.position.ToString());
        Find("LoadingScreen").SetActive(true);
        Frames(3);
        // Three frames turn the loading icon to 354 degrees, a clockwise turn.
        Assert.Equal(354f, Angle(Find("LoadingIcon")), 2);
        Frames(150);
        // The start hint is gone within about 180 frames; Find gives null once it is destroyed.
        Assert.Null(Find("StartHint"));
    }
}
