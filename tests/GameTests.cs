// One test a job, through the example's scenes as the engine loads them, then the rules they rest on.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the menu, shop and race scenes through Engine and checks them only by their outputs:
/// saved prefs, shown text, which objects are active, transforms and the loaded scene index. Each
/// test builds its own starting state with Load.
/// </summary>
public class GameTests
{
    // A fresh install with the given saved ints, time running, then the scene and its first frame.
    static void Load(int scene, params (string key, int value)[] prefs)
    {
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Time.timeScale = 1;
        Register();
        Engine.Load(scene);
        Engine.Frame();
    }

    /// <summary>
    /// Buttons are labelled from 1 but stored from index 0, so label 5 reads Level_Button[4].
    /// </summary>
    static Button LevelButton(int label) => Levels.Level_Button[label - 1].GetComponent<Button>();

    /// <summary>
    /// With next left at 0 the shop keeps the vehicle it opened on; a positive next steps forward
    /// once by that amount.
    /// </summary>
    static void OpenShop(int next = 0)
    {
        Shop.gameObject.SetActive(true);
        if (next > 0) Shop.NextPrevious(next);
    }

    /// <summary>
    /// SendMessage calls the named method on every component of the zone's object. With no collider
    /// given, the player's own collider is passed, as when the car touches the zone.
    /// </summary>
    static void Trigger(Component zone, string message, Collider other = null) =>
        zone.gameObject.SendMessage(message, other ?? Game.Player.GetComponent<Collider>());

    [Fact]
    public void MenuShowsCoinsSeedsOnceAndOpensWhereTheLevelFlagSays()
    {
        // Level 1 makes the menu open on the level list and then clears the flag to 0.
        Load(0, ("Coin", 250), ("Level", 1));
        Assert.Equal("250$", Menu.ScoreText.text);
        Assert.Equal("0,0,0,0,0,0,0", PlayerPrefs.GetString("DailyBonusClaim"));
        Assert.True(Menu.Level.activeSelf);
        Assert.False(Menu.play.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Level"));

        // Reloading the scene without Load keeps the prefs, so the claim string must survive: it
        // is seeded only when absent. Level is now 0, so play and car select show instead.
        PlayerPrefs.SetString("DailyBonusClaim", "claimed");
        Engine.Load(0);
        Assert.Equal("claimed", PlayerPrefs.GetString("DailyBonusClaim"));
        Assert.False(Menu.Level.activeSelf);
        Assert.True(Menu.play.activeSelf && Menu.Select_Car.activeSelf);
    }

    [Theory]
    [InlineData(1, 0, 1)]
    [InlineData(2, 0, 0)]
    [InlineData(1, 1, 0)]
    public void RateDialogFollowsEvenLevelsUntilRated(int lastLevel, int rated, int dialogs)
    {
        // LevelSelect 1 with Rated 0 raises one dialog; LevelSelect 2, or Rated 1, raises none.
        Load(0, ("LevelSelect", lastLevel), ("Rated", rated));
        Assert.Equal(dialogs, Menu.NativPopup.RateDialogs);
    }

    [Fact]
    public void LevelListUnlocksLevelOneAndSavedLevels()
    {
        // A level unlocks through a pref keyed by its label, here "5"; level 1 needs no key. Label
        // 2 stays locked and shows its lock image at index 1.
        Load(0, ("5", 1));
        Assert.Equal(Enumerable.Range(1, 28).Select(i => "" + i), Levels.Level_Button.Select(b => b.GetComponent<ButtonManager>().levelText.text));
        foreach (int label in new[] { 1, 5 })
        {
            Assert.True(LevelButton(label).interactable);
            Assert.False(Levels.Unlock_Image[label - 1].enabled);
        }
        Assert.False(LevelButton(2).interactable);
        Assert.True(Levels.Unlock_Image[1].enabled);
    }

    [Fact]
    public void LevelselectShowsLoadingAndLoadsTheRace()
    {
        Load(0);
        Menu.Level.SetActive(true);
        Menu.Levelselect(3);
        Assert.Equal(3, PlayerPrefs.GetInt("LevelSelect"));
        Assert.False(Menu.Level.activeSelf || Menu.Back.activeSelf || Menu.play.activeSelf);
        Assert.True(Menu.loading.activeSelf);
        // The fill is already full before any frame runs; the next frame then switches to scene 1,
        // where Level is indexed by the saved LevelSelect value itself.
        Assert.Equal(1, Menu.LoadingImage.fillAmount);
        Engine.Frame();
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Game.Level[3].activeSelf);
    }

    [Fact]
    public void QuitEndsTheRun()
    {
        Load(0);
        Menu.Quit();
        Assert.False(Engine.Running);
    }

    [Fact]
    public void BrowsingShowsPricesEndsAndTheButtonsOwnershipAllows()
    {
        // Owning vehicle 2 and starting on vehicle 1 puts the shop between two cases: the shown
        // vehicle 1 is unowned and priced, and the next one is owned.
        Load(0, ("vehicleIndex", 1), ("vehicle2", 1));
        OpenShop();
        Assert.True(Shop.vehicles[1].activeSelf && !Shop.vehicles[0].activeSelf);
        Assert.Equal("$1000", Shop.VehiclePrice.text);
        Assert.True(Previous.gameObject.activeSelf && Next.gameObject.activeSelf && Buy.gameObject.activeSelf);

        // At an owned vehicle the price reads $0 and Select replaces Buy. Next hides because this
        // is the end of the list.
        Shop.NextPrevious(1);
        Assert.Equal("$0", Shop.VehiclePrice.text);
        Assert.False(Next.gameObject.activeSelf);
        Assert.True(Select.gameObject.activeSelf && !Shop.Customize_Button.activeSelf);
        Assert.Equal(0, Shop.TouchPad[2].GetComponent<Image>().color.a);

        // Two steps back reach vehicle 0, the first one, so Previous hides and only Customize
        // remains.
        Shop.NextPrevious(-1);
        Shop.NextPrevious(-1);
        Assert.False(Previous.gameObject.activeSelf || Select.gameObject.activeSelf || Buy.gameObject.activeSelf);
        Assert.True(Shop.Customize_Button.activeSelf);
    }

    [Fact]
    public void PurchaseSpendsTheCoinsOnlyWhenThereAreEnough()
    {
        // Vehicle 1 costs 1000, so 1500 coins leave 500. The total is written to the pref and to
        // the menu text at once.
        Load(0, ("Coin", 1500));
        OpenShop(1);
        Shop.PurchaseVehicle();
        Assert.Equal(1, PlayerPrefs.GetInt("vehicle1"));
        Assert.Equal("500$", Menu.ScoreText.text);
        Assert.Equal(500, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("toastVSuccess", Shop.toastMPoint.GetChild(0).gameObject.name);
        Assert.True(Select.gameObject.activeSelf);

        // Vehicle 2 costs 3000, more than the 500 left. The fail toast is added as a second child
        // beside the first toast, and nothing is bought.
        Shop.NextPrevious(1);
        Shop.PurchaseVehicle();
        Assert.Equal("toastVFail", Shop.toastMPoint.GetChild(1).gameObject.name);
        Assert.Equal(0, PlayerPrefs.GetInt("vehicle2"));
        Assert.Equal("$3000", Shop.VehiclePrice.text);

        // Reloading shows the spent total, so the purchase persisted.
        Engine.Load(0);
        Assert.Equal("500$", Menu.ScoreText.text);
    }

    [Fact]
    public void TheChosenVehicleIsTheOneRaced()
    {
        Load(0, ("vehicle1", 1));
        OpenShop(1);
        Shop.SetVehicleIndex();
        Assert.True(Shop.Customize_Button.activeSelf);
        // Index 0 is the raced level here; what matters is that the car selected in the shop,
        // index 1, becomes Game.Player.
        Menu.Levelselect(0);
        Engine.Frame();
        Assert.Same(Game.Cars[1], Game.Player);
        Assert.True(Game.Cars[1].gameObject.activeSelf && !Game.Cars[0].gameObject.activeSelf);
    }

    [Fact]
    public void SlidersSetTheShownVehiclesSuspensionAndTheCameraOrbits()
    {
        Load(0);
        OpenShop(1);
        // Front suspension goes to the first two wheels and rear to the last two, and both values
        // are saved as floats. The shop's transform turns about the origin: x changes while its
        // distance from the origin holds to 3 decimals.
        Shop.FrontWheelSuspension.value = 0.5f;
        Shop.RearWheelSuspension.value = 0.2f;
        var before = Shop.transform.position;
        Engine.Frame();
        Assert.Equal(new[] { 0.5f, 0.5f, 0.2f, 0.2f }, Shop.vehicles[1].GetComponent<EVP.VehicleController>().wheels.Select(w => w.wheelCollider.suspensionDistance));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("FrontWheelSuspension"));
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("RearWheelSuspension"));
        Assert.NotEqual(before.x, Shop.transform.position.x);
        Assert.Equal(before.magnitude, Shop.transform.position.magnitude, 3);
    }

    [Theory]
    [InlineData(24, true)]
    [InlineData(25, false)]
    public void RaceStartsTheChosenLevelAndCarUnderItsSky(int level, bool night)
    {
        // Level 24 is raced at night and 25 by day. The night variant shows the plain instead of
        // the terrain and swaps the skybox. Either way the car is placed at that level's spawn
        // point and becomes the camera's target.
        Load(1, ("LevelSelect", level), ("vehicleIndex", 2));
        Assert.True(Game.Level[level].activeSelf && !Game.Level[0].activeSelf);
        Assert.True(Game.Cars[2].gameObject.activeSelf);
        Assert.Equal(Game.playerpos[level].transform.position, Game.Cars[2].position);
        Assert.Equal(Game.playerpos[level].transform.rotation, Game.Cars[2].rotation);
        Assert.Same(Game.Cars[2], Game.Maincamera.GetComponent<EVP.VehicleCameraController>().target);
        Assert.Equal(night, Game.plain.activeSelf);
        Assert.Equal(!night, Game.Terrain.activeSelf);
        Assert.Same(night ? Game.NightSkybox : Game.DaySkyBox, RenderSettings.skybox);
    }

    [Fact]
    public void TimerCountsDownFromFiveMinutesToGameOverOnce()
    {
        Load(1);
        Assert.Equal("05:00", Game.timer.TimerText.text);
        Engine.Frames(50);
        Assert.Equal("04:58", Game.timer.TimerText.text);
        // 7509 frames carry the countdown to zero. Hiding the game-over menu and running another
        // frame checks that it is not raised a second time and that the timer stays at 0.
        Engine.Frames(7459);
        Assert.Equal("00:00", Game.timer.TimerText.text);
        Assert.True(Game.GameOverMenu.activeSelf);
        Assert.False(Game.Ui.activeSelf);
        Game.GameOverMenu.SetActive(false);
        Engine.Frame();
        Assert.Equal(0, Game.timer.roundedTimer);
        Assert.False(Game.GameOverMenu.activeSelf);
    }

    [Fact]
    public void FinishLineCompletesTheLevelForThePlayerOnly()
    {
        Load(1, ("LevelSelect", 9), ("Coin", 100));
        // A collider that is not the player's is ignored even after 50 frames.
        Trigger(Finish[9], "OnTriggerEnter", new GameObject("rock").AddComponent<Collider>());
        Engine.Frames(50);
        Assert.False(Game.CompeleteLevelMenu.activeSelf);

        Trigger(Finish[9], "OnTriggerEnter");
        Assert.True(Game.CompeleteLevelMenu.activeSelf && !Game.Ui.activeSelf);
        // Finishing saves key "11" as 1, the kind of label-keyed unlock flag the level list reads.
        Assert.Equal(1, PlayerPrefs.GetInt("11"));
        var scores = new System.Collections.Generic.List<string> { Game.ScoreText.text };
        // Run records each distinct score text, so the list shows the count-up steps, not one
        // entry per frame.
        void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame();
                if (scores.Last() != Game.ScoreText.text) scores.Add(Game.ScoreText.text);
            }
        }
        Run(34);
        Assert.False(Game.Effect.activeSelf);
        Run(200);
        // The score climbs 0, 100, … 1000 in steps of 100. The level 9 reward of 1000 plus the
        // seeded 100 gives 1100 coins.
        Assert.Equal(Enumerable.Range(0, 11).Select(i => "" + 100 * i), scores);
        Assert.Equal(1100, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("00:00", Game.TimeText.text);
        Assert.True(Game.Effect.activeSelf && Game.Firework_Sound.isPlaying);
        Assert.Equal(0.5f, Game.BG_Sound.volume);
        Assert.Equal(RigidbodyConstraints.FreezeAll, Game.Player.GetComponent<Rigidbody>().constraints);
        Assert.False(Game.timer.enabled);
    }

    [Theory]
    [InlineData(10, 1500)]
    [InlineData(19, 1500)]
    [InlineData(20, 2000)]
    public void RewardBandsMeetAtTheirEdges(int level, int reward)
    {
        // No coins are seeded, so the saved total equals the reward: levels 10 and 19 both pay
        // 1500, and 20 pays 2000.
        Load(1, ("LevelSelect", level));
        Trigger(Finish[level], "OnTriggerEnter");
        Engine.Frames(30);
        Assert.Equal(reward, PlayerPrefs.GetInt("Coin"));
    }

    [Fact]
    public void PauseStopsTimeAfterATenthAndResumeRunsIt()
    {
        Load(1);
        Game.pause();
        Assert.True(Game.Pausemenu.activeSelf && !Game.Ui.activeSelf);
        // Three frames in, time still runs; by eight frames it has stopped.
        Engine.Frames(3);
        Assert.Equal(1, Time.timeScale);
        Engine.Frames(5);
        Assert.Equal(0, Time.timeScale);
        Game.Resume();
        Assert.Equal(1, Time.timeScale);
        Assert.True(Game.Ui.activeSelf && Game.Pausemenu.GetComponent<Animator>().GetBool("Home"));
    }

    [Fact]
    public void RestartHomeAndNextLoadTheirScenes()
    {
        Load(1);
        var race = Game;
        Game.pause();
        // Restart and Home each act after a delay: the same Game object survives 24 frames, and
        // scene 0 arrives only after 16 frames.
        Engine.Frames(10);
        Game.Restart();
        Engine.Frames(24);
        Assert.Same(race, Game);
        Engine.Frames(2);
        Assert.NotSame(race, Game);

        Game.Home();
        Engine.Frames(14);
        Assert.Equal(1, Application.loadedLevel);
        Engine.Frames(2);
        Assert.Equal(0, Application.loadedLevel);

        Load(1);
        // Next returns to the menu, which opens on the level list.
        Game.Next();
        Engine.Frame();
        Assert.True(Menu.Level.activeSelf);
    }

    [Fact]
    public void ResetLiftsAndLevelsTheCarKeepingItsHeading()
    {
        Load(1, ("LevelSelect", 3));
        Game.Reset();
        Assert.Equal(new Vector3(302, 2, 0), Game.Player.position);
        var angles = Game.Player.eulerAngles;
        // Each angle is folded into -180..180 so that, for example, 358 would compare as -2. It is
        // then rounded to 3 decimals to absorb float error from the rotation round trip. The
        // expected heading keeps yaw 30 and sets pitch 2 and roll 0.
        Assert.Equal(new[] { 2f, 30, 0 }, new[] { angles.x, angles.y, angles.z }.Select(a => MathF.Round((a + 180) % 360 - 180, 3)));
    }

    [Fact]
    public void SharingHandsTheScoreOn()
    {
        Load(1);
        Game.Score = 1500;
        Game.Sharing();
        Assert.Equal(1500, Game.SharScript.SharedScore);
    }

    [Fact]
    public void GoingToTheBackgroundLeavesOneWeeklyReminder()
    {
        Load(1);
        // Two background events must still leave a single reminder; 604800 seconds is 7 × 86400,
        // one week, for both the first delay and the repeat.
        Game.gameObject.SendMessage("OnApplicationPause", true);
        Game.gameObject.SendMessage("OnApplicationPause", true);
        var reminder = Assert.Single(AndroidNotificationManager.Instance.Scheduled);
        Assert.Equal(604800, reminder.Time);
        Assert.Equal(604800, reminder.RepeatDelay);
    }

    [Fact]
    public void WaterAndMudZonesChangeWhileTheCarIsInside()
    {
        Load(1);
        Color dark = new Color32(90, 75, 40, 64), light = new Color32(183, 164, 123, 64);
        // Enter and Stay must have the same effect. Each pass exits first, so the second pass
        // starts from the restored sand material and light tint.
        foreach (var inside in new[] { "OnTriggerEnter", "OnTriggerStay" })
        {
            Trigger(Water, inside);
            Trigger(Mud, inside);
            Assert.Null(Water.Terrain.material);
            Assert.True(Game.WaterEffect.activeSelf);
            Assert.Equal(dark, Mud.DirtEffect.GetColor("_TintColor"));
            Trigger(Water, "OnTriggerExit");
            Trigger(Mud, "OnTriggerExit");
            Assert.Same(Water.sand_physic, Water.Terrain.material);
            Assert.False(Game.WaterEffect.activeSelf);
            Assert.Equal(light, Mud.DirtEffect.GetColor("_TintColor"));
        }
    }

    [Fact]
    public void FollowCameraSettlesBehindItsTargetAndStaysWithoutOne()
    {
        Load(0);
        var target = new GameObject("car").transform;
        // With yaw 90 the target faces +x, so settling behind it puts the camera at x -10 and y 5,
        // looking the same way. Once the target is cleared, the camera stays put even though the
        // old target moves.
        target.rotation = Quaternion.Euler(0, 90, 0);
        var follow = new GameObject("camera").AddComponent<RMCSmoothFollow>();
        follow.target = target;
        Engine.Frames(300);
        Assert.Equal(-10, follow.transform.position.x, 2);
        Assert.Equal(5, follow.transform.position.y, 2);
        Assert.Equal(90, follow.transform.eulerAngles.y, 2);

        follow.target = null;
        var still = follow.transform.position;
        target.position = new Vector3(50, 0, 0);
        Engine.Frames(10);
        Assert.Equal(still, follow.transform.position);
    }

    [Fact]
    public void TimedMessageShowsACopyUntilItsTimeIsUp()
    {
        Load(0);
        var prefab = new GameObject("message").AddComponent<Text>();
        var parent = new GameObject("parent").transform;
        // A copy is placed under parent with the text, and the prefab's own text is left empty.
        // With a time of 1 the copy outlives 48 frames and is destroyed by 51, which Unity's
        // object truth test reports as false.
        HudColor.GenerateMessage(prefab.gameObject, parent, "Bought!", 1);
        var copy = parent.GetChild(0).gameObject;
        Assert.Equal("Bought!", copy.GetComponent<Text>().text);
        Assert.Equal("", prefab.text);
        Engine.Frames(48);
        Assert.True(copy);
        Engine.Frames(3);
        Assert.False(copy);
        Assert.Equal(0, parent.childCount);
    }
}
