// The start: does the engine's part. It loads scene 0 on a fresh install, runs frames, and plays
// the game through as a player would, printing what the screen shows after each step.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    static void Main()
    {
        // Register must run first, because Load calls the builder stored under the scene index and
        // a missing key throws KeyNotFoundException.
        Scenes.Register();
        // Load kills any existing objects and builds scene 0 without waking anything. It then runs
        // Awake on each active object, and Start and Update first run in the frames of the first
        // Step.
        Engine.Load(0);
        Step("fresh install: the menu");
        Scenes.Menu.Level.SetActive(true);
        Scenes.Menu.Back.SetActive(true);
        Step("open the level list");
        // The shop camera is built inactive, so this activation is what first runs Awake on its
        // scripts, and their Start comes with the next frame.
        Scenes.Shop.gameObject.SetActive(true);
        Step("open the shop");
        Scenes.Shop.NextPrevious(1);
        Step("next vehicle");
        Scenes.Shop.PurchaseVehicle();
        Step("buy it with too few coins");
        Scenes.Shop.FrontWheelSuspension.value = 0.5f;
        Scenes.Shop.RearWheelSuspension.value = 0.4f;
        Step("move the suspension sliders");
        PressLevel(1);

        // GetComponent looks only at the object's own components, so a WheelCollider on a child
        // wheel is never returned here.
        var car = Scenes.Game.Player.GetComponent<Collider>();
        // No physics runs, so trigger contacts are made by sending the messages by hand; each
        // MonoBehaviour on the object that has such a method gets the collider.
        Scenes.Water.gameObject.SendMessage("OnTriggerEnter", car);
        Step("drive into the water");
        Scenes.Water.gameObject.SendMessage("OnTriggerExit", car);
        Scenes.Mud.gameObject.SendMessage("OnTriggerEnter", car);
        Step("out of the water, into the mud");
        Scenes.Mud.gameObject.SendMessage("OnTriggerExit", car);
        Scenes.Game.Reset();
        Step("out of the mud, reset the car");
        Scenes.Game.pause();
        Step("pause", 10);
        Scenes.Game.Resume();
        Step("resume");
        Scenes.Finish[0].gameObject.SendMessage("OnTriggerEnter", car);
        // 200 frames of 0.02 s are 4 s of game time at time scale 1, enough for a WaitForSeconds
        // under 4 s to resume.
        Step("cross the finish line: the results", 200);
        Scenes.Game.Sharing();
        Scenes.Game.gameObject.SendMessage("OnApplicationPause", true);
        Step("share the score; the app goes to the background");
        Scenes.Game.Next();
        Step("Next");

        // Scenes.Shop belongs to the latest menu build; Load kills the objects of any earlier
        // build, and their scripts then get no Start or Update.
        Scenes.Shop.gameObject.SetActive(true);
        Scenes.Shop.NextPrevious(1);
        Scenes.Shop.PurchaseVehicle();
        Step("buy vehicle 1");
        Scenes.Shop.SetVehicleIndex();
        Step("select vehicle 1");
        PressLevel(2);
        Scenes.Game.pause();
        Step("pause", 10);
        Scenes.Game.Restart();
        Step("restart", 30);
        while (!Scenes.Game.GameOverMenu.activeSelf) Step("drive on", 1500);
        Scenes.Game.Home();
        Step("Home", 20);
        Scenes.Menu.Quit();
        Console.WriteLine("Quit: the engine is " + (Engine.Running ? "running" : "stopped"));
    }

    // A level button calls Levelselect with its index, only while it is interactable.
    static void PressLevel(int label)
    {
        // label is 1-based, while the button array and Levelselect are 0-based: level 2 is element
        // 1.
        var button = Scenes.Levels.Level_Button[label - 1].GetComponent<UnityEngine.UI.Button>();
        if (button.interactable) Scenes.Menu.Levelselect(label - 1);
        Step($"press level {label} ({(button.interactable ? "playable" : "locked")})");
    }

    static void Step(string what, int frames = 1)
    {
        Engine.Frames(frames);
        Console.WriteLine($"> {what}\n  {Screen()}");
    }

    // A menu whose Animator has "Home" set is playing its exit and counts as closed.
    static string Open(params GameObject[] all) => string.Join(" ", all
        .Where(g => g.activeInHierarchy && !(g.GetComponent<Animator>()?.GetBool("Home") ?? false)).Select(g => g.name));

    static string Screen()
    {
        if (Application.loadedLevel == 0)
        {
            var m = Scenes.Menu;
            var s = Scenes.Shop;
            // Level buttons are named like Level 3, so this lists the names of those still
            // interactable.
            var levels = Scenes.Levels.Level_Button.Where(b => b.GetComponent<UnityEngine.UI.Button>().interactable).Select(b => b.name);
            string screen = $"coins {m.ScoreText.text} | open: {Open(m.MainScreen, m.play, m.Level, m.Back, m.Select_Car, m.loading)}"
                + (m.Level.activeSelf ? $" | playable: {string.Join(", ", levels)}" : "");
            if (!s.gameObject.activeSelf) return screen;
            var wheels = s.vehicles[s.vehicleIndex].GetComponent<EVP.VehicleController>().wheels.Select(w => w.wheelCollider.suspensionDistance);
            var toasts = Enumerable.Range(0, s.toastMPoint.childCount).Select(i => s.toastMPoint.GetChild(i).gameObject.name);
            return screen + $"\n  shop: vehicle {s.vehicleIndex} {s.VehiclePrice.text} | buttons: "
                + $"{Open(Scenes.Next.gameObject, Scenes.Previous.gameObject, Scenes.Select.gameObject, Scenes.Buy.gameObject, s.Customize_Button)}"
                + $" | toasts: {string.Join(" ", toasts)} | suspension: {string.Join(" ", wheels)}";
        }
        var g = Scenes.Game;
        // A tint that was never set reads as all zero and prints 0 0 0; a red of 0.2 prints as 51.
        var tint = Scenes.Mud.DirtEffect.GetColor("_TintColor");
        // GetInt gives 0 for a key never set, so a fresh install prints level 1 and car 0.
        return $"level {PlayerPrefs.GetInt("LevelSelect") + 1}, car {PlayerPrefs.GetInt("vehicleIndex")} at {g.Player.position}"
            + $" | timer {g.timer.TimerText.text} | time scale {Time.timeScale} | open: {Open(g.Ui, g.Pausemenu, g.GameOverMenu, g.CompeleteLevelMenu, g.Effect)}"
            + $"\n  results: time {g.TimeText.text}, score {g.ScoreText.text} | water effect {g.WaterEffect.activeSelf}, terrain "
            + $"{(g.Terrain.GetComponent<TerrainCollider>().material?.name ?? "none")} | dirt tint {tint.r * 255:0} {tint.g * 255:0} {tint.b * 255:0}";
    }
}
