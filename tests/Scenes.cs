/*
 * Builds the engine state the tests run in. EngineTest resets the static Host and the game's
 * static flags before each test, and it offers helpers that make objects, load scenes and make car
 * and pickup prefabs. RaceScene builds a full race scene and ends races. Parallel runs are turned
 * off for the assembly, since every test works on the same static Host and static game fields.
 * Scene registers a build action with Host and then loads it, so the objects are made during the
 * load.
 */
using System;
using RacingGameKit;
using RacingGameKit.TouchDrive;
using UnityEngine;
using UnityEngine.UI;
using VELVADOR;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a fresh engine; scenes are built the way the example builds them.
public abstract class EngineTest
{
    // As a fresh run of the game: no objects, saved preferences or carried-over flags.
    protected EngineTest()
    {
        // The two game flags are static and would otherwise carry over from the previous test.
        Host.Reset();
        GameManager.QuickRaceStarted = false;
        StaticLoader.RestartLevel = false;
    }

    protected static T Make<T>(string name = "Object", Transform parent = null) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        // SetParent runs even for a null parent, which leaves the object at the top level.
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    // Builds the objects as a scene load does: every field is set before Awake.
    protected static void Scene(string name, Action build)
    {
        Host.AddScene(name, build);
        Host.Load(name);
    }

    // A car as the kit expects it: the tagged car, its body (the camera target) and the body's collider.
    protected static GameObject CarPrefab(string name)
    {
        GameObject car = Host.Prefab(name);
        car.tag = "Player";
        car.AddComponent<Rigidbody>();
        car.AddComponent<RGKCar_Nitro>();
        // RaceScene.Car climbs one parent up from the camera target, which reaches this car only
        // because Body is a direct child of it.
        Transform body = new GameObject("Body").transform;
        body.SetParent(car.transform);
        Make<Collider>("Collider", body);
        return car;
    }

    protected static GameObject PickupPrefab(string name)
    {
        GameObject prefab = Host.Prefab(name);
        prefab.AddComponent<Collider>();
        // This Image is the one the Pickup hides once it is collected.
        prefab.AddComponent<Pickup>().image = prefab.AddComponent<Image>();
        return prefab;
    }

    protected static CarManagerConfig SetCarPrefabs()
    {
        // Every car config gets a prefab named after its CarName, so a race's HumanRacerPrefab
        // name tells which config was used. The configs are returned for tests that change them
        // further.
        CarManagerConfig config = (CarManagerConfig)Resources.Load("CarManagerConfig");
        foreach (CarDetailConfig car in config.Cars)
            car.PlayerPrefab = CarPrefab(car.CarName);
        return config;
    }
}

// The race scene with every manager that RacingGameKitPusher names.
public class RaceScene : EngineTest
{
    protected GameManager game;
    protected LevelManager levels;
    protected RaceInformationManager information;
    protected ScoreManager score;
    protected MessageSystem messages;
    protected Race_Manager race;
    protected RaceUIMobileSample ui;
    protected HUD hud;
    protected GameObject checkPoints;
    protected Transform pickupCanvas;
    protected RacingGameKitPusher pusher;

    protected GameObject Car
    {
        // This works only after the kit has set the race camera's target to the player's Body,
        // which the tests wait for with Host.Seconds.
        get { return race.RaceCamera.target.parent.gameObject; }
    }

    protected Collider Body
    {
        // The first collider under the car is the one CarPrefab put under Body, because the car
        // object itself has none.
        get { return Car.GetComponentsInChildren<Collider>()[0]; }
    }

    protected void BuildRace(string level = "TrackA")
    {
        // Each call makes new car and pickup prefabs and a new scene, and replaces every field
        // below with the new scene's objects.
        SetCarPrefabs();
        GameObject[] pickups = { PickupPrefab("Pickup_Score"), PickupPrefab("Pickup_Nitro") };
        Scene(level, () =>
        {
            game = Make<GameManager>("GameManager");
            information = Make<RaceInformationManager>();
            levels = Make<LevelManager>();
            levels.GameManager = game;
            levels.RaceInformationManager = information;
            CarManager cars = Make<CarManager>();
            messages = Make<MessageSystem>();
            messages.MessageText = messages.gameObject.AddComponent<Text>();
            score = Make<ScoreManager>();
            score.ScoreText = score.gameObject.AddComponent<Text>();
            // 2000 is the race time score the race tests expect in the summary.
            score.ScoreToGetForRaceTime = 2000;
            score.ShowMessageWhenAddScore = true;
            Race_Camera raceCamera = Make<Race_Camera>();
            raceCamera.gameObject.AddComponent<Camera>();
            checkPoints = new GameObject("CheckPoints");
            checkPoints.AddComponent<CheckPointManager>();
            // There are two checkpoint gates, Id 0 and 1, under the object that holds the
            // CheckPointManager. Tests find them as its child colliders in this order.
            for (int i = 0; i < 2; i++)
            {
                CheckPointBehaviour checkPoint = Make<CheckPointBehaviour>("CheckPoint" + i, checkPoints.transform);
                checkPoint.Id = i;
                checkPoint.gameObject.AddComponent<Collider>();
            }
            race = Make<Race_Manager>();
            race.CheckPoints = checkPoints;
            race.RaceCamera = raceCamera;
            // One AI name gives a race of two racers.
            race.AIRacerNames = new[] { "Rival" };
            ui = Make<RaceUIMobileSample>();
            hud = Make<HUD>();
            hud.PositionText = hud.gameObject.AddComponent<Text>();
            CustomButton button = Make<CustomButton>();
            button.FillImage = button.gameObject.AddComponent<Image>();
            button.ThrottleBtn = Make<TouchButton>();
            Transform waypoints = new GameObject("Waypoints").transform;
            // There are eleven waypoints, from z 40 to z 440 in steps of 40, with x and y at zero;
            // the Waypoints parent stays at the origin.
            for (int i = 1; i < 12; i++)
            {
                GameObject waypoint = new GameObject("Waypoint");
                waypoint.transform.SetParent(waypoints);
                waypoint.transform.position = new Vector3(0f, 0f, 40f * i);
            }
            pickupCanvas = new GameObject("Canvas").transform;
            PickupManager pickupManager = Make<PickupManager>();
            pickupManager.RaceCamera = raceCamera;
            pickupManager.ScoreManager = score;
            pickupManager.MssSystem = messages;
            pickupManager.PickupsPrefabs = pickups;
            pickupManager.CanvasForPickups = pickupCanvas;
            // A score pickup adds 500 and a nitro pickup adds 25.
            pickupManager.ScoreToAdd = 500;
            pickupManager.NitroToAdd = 25f;
            pusher = Make<RacingGameKitPusher>();
            pusher.GameManager = game;
            pusher.StarManager = Make<StarManager>();
            pusher.RaceInformationManager = information;
            pusher.LevelManager = levels;
            pusher.CarManager = cars;
            pusher.AchievementsManager = Make<AchievementsManager>();
            pusher.SummaryInformationManager = Make<SummaryInformationManager>();
            pusher.ScoreManager = score;
            pusher.RaceCamera = raceCamera;
            pusher.CheckPointManager = checkPoints.GetComponent<CheckPointManager>();
            pusher.RaceManager = race;
            pusher.UI = ui;
            pusher.HUD = hud;
            pusher.btn = button;
            pusher.WayPointsParent = waypoints;
            pusher.PickupManager = pickupManager;
            pusher.ScoreToCheck = 400;
        });
    }

    // The kit's race ends: the host fills the player's result.
    protected void Finish(int standing, float time)
    {
        // The kit must already have registered the player, so Finish is called only after the race
        // has started.
        Racer_Detail player = race.RegisteredRacers.Find(r => r.IsPlayer);
        player.RacerStanding = standing;
        player.RacerBestTime = player.RacerLastTime = time;
        // Setting IsRaceFinished and running one frame lets the scene's managers handle the
        // finished race before any results are read.
        race.IsRaceFinished = true;
        Host.Frame();
    }
}
