// A run of the game: does the engine's part through the engine stand-in's host surface. It builds the scenes as the editor
// would have (blank placeholders for the art), runs the frames, clicks Quick race and plays the race's physics; the
// game's own classes do the rest. Game logs go to standard error, what the game shows to standard output.
using System;
using System.Collections.Generic;
using System.Linq;
using RacingGameKit;
using RacingGameKit.TouchDrive;
using UnityEngine;
using UnityEngine.UI;
using VELVADOR;

// Makes a GameObject with the given name, parents it (a null parent leaves it at the scene root)
// and returns a new T on it; each scene builder below makes its objects this way.
static T Add<T>(string name, Transform parent = null) where T : Component, new()
{
    GameObject go = new GameObject(name);
    go.transform.SetParent(parent);
    return go.AddComponent<T>();
}

// One pickup prefab for PickupManager: a Collider for the car to touch and a Pickup whose image is
// an Image on the same object.
static GameObject Pickup(string name)
{
    GameObject prefab = Host.Prefab(name);
    prefab.AddComponent<Collider>();
    prefab.AddComponent<Pickup>().image = prefab.AddComponent<Image>();
    return prefab;
}

// The car prefabs, set on the loaded config as the editor's drag does: the tagged car, its body and the body's collider.
CarManagerConfig carConfig = (CarManagerConfig)Resources.Load("CarManagerConfig");
// Each car gets a "Body" child that holds a "Collider" child, and the run depends on Body being
// the car's first child (see the camera target below).
foreach (CarDetailConfig car in carConfig.Cars)
{
    GameObject prefab = Host.Prefab(car.CarName);
    prefab.tag = "Player";
    prefab.AddComponent<Rigidbody>();
    prefab.AddComponent<RGKCar_Nitro>();
    Transform body = new GameObject("Body").transform;
    body.SetParent(prefab.transform);
    Add<Collider>("Collider", body);
    car.PlayerPrefab = prefab;
}
// Made once, before any scene, so every level scene gives the same two prefabs to its
// PickupManager.
GameObject[] pickupPrefabs = { Pickup("Pickup_Score"), Pickup("Pickup_Nitro") };

// The scene builders fill these in as each scene loads, so each one points at an object of the
// latest scene built; the run reads them only after a Host call has loaded that scene.
QuickRace quickRace = null;
Race_Manager race = null;
RaceUIMobileSample ui = null;
ScoreManager score = null;
GameObject toSummary = null, pickupCanvas = null, checkPoints = null;
List<Text> summaryLines = new List<Text>();
TotalScoreUpdate total = null;

// The menu's LevelManager and QuickRace share one GameManager, and quickRace is kept so the run
// can press its button.
Host.AddScene("MainMenu", () =>
{
    GameManager gameManager = Add<GameManager>("GameManager");
    Add<StarManager>("StarManager");
    LevelManager levels = Add<LevelManager>("LevelManager");
    levels.GameManager = gameManager;
    levels.RaceInformationManager = Add<RaceInformationManager>("RaceInformationManager");
    quickRace = Add<QuickRace>("QuickRace");
    quickRace.GameManager = gameManager;
    quickRace.CarManager = Add<CarManager>("CarManager");
    quickRace.LevelManager = levels;
});

Host.AddScene("Loading", () => Add<LoadingFromLevel>("Loading"));

// Every level in LevelManagerConfig gets the same builder under its LevelLoadName, so whichever
// track the quick race picks is built the same way.
foreach (Level level in ((LevelManagerConfig)Resources.Load("LevelManagerConfig")).Levels)
    Host.AddScene(level.LevelLoadName, () =>
    {
        GameManager gameManager = Add<GameManager>("GameManager");
        StarManager stars = Add<StarManager>("StarManager");
        RaceInformationManager information = Add<RaceInformationManager>("RaceInformationManager");
        LevelManager levels = Add<LevelManager>("LevelManager");
        levels.GameManager = gameManager;
        levels.RaceInformationManager = information;
        CarManager carManager = Add<CarManager>("CarManager");
        AchievementsManager achievements = Add<AchievementsManager>("AchievementsManager");
        SummaryInformationManager summaryInformation = Add<SummaryInformationManager>("SummaryInformationManager");
        MessageSystem messages = Add<MessageSystem>("MessageSystem");
        messages.MessageText = messages.gameObject.AddComponent<Text>();
        messages.FadeInTime = messages.FadeOutTime = 0.3f;
        messages.StayTime = 1f;
        score = Add<ScoreManager>("ScoreManager");
        score.ScoreText = score.gameObject.AddComponent<Text>();
        score.ScoreToGetForRaceTime = 2000;
        score.ShowMessageWhenAddScore = true;
        Race_Camera raceCamera = Add<Race_Camera>("RaceCamera");
        raceCamera.gameObject.AddComponent<Camera>();
        checkPoints = new GameObject("CheckPoints");
        CheckPointManager checkPointManager = checkPoints.AddComponent<CheckPointManager>();
        // Ids 0 to 2; CheckPointManager collects these children in Start, and
        // PassedCheckpointsAtCertainSpeed turns true only once all three ids were passed fast
        // enough.
        for (int i = 0; i < 3; i++)
        {
            CheckPointBehaviour checkPoint = Add<CheckPointBehaviour>("CheckPoint" + i, checkPoints.transform);
            checkPoint.Id = i;
            checkPoint.gameObject.AddComponent<Collider>();
        }
        race = Add<Race_Manager>("RaceManager");
        race.CheckPoints = checkPoints;
        race.RaceCamera = raceCamera;
        race.AIRacerNames = new[] { "Rival" };
        ui = Add<RaceUIMobileSample>("RaceUI");
        HUD hud = Add<HUD>("HUD");
        hud.PositionText = hud.gameObject.AddComponent<Text>();
        CustomButton nitroButton = Add<CustomButton>("NitroButton");
        nitroButton.FillImage = nitroButton.gameObject.AddComponent<Image>();
        nitroButton.btn = nitroButton.gameObject.AddComponent<Button>();
        nitroButton.ThrottleBtn = Add<TouchButton>("ThrottleButton");
        Transform waypoints = new GameObject("Waypoints").transform;
        // Eight waypoints along z, 50 apart: 0, 50, up to 350.
        for (int i = 0; i < 8; i++)
        {
            GameObject waypoint = new GameObject("Waypoint" + i);
            waypoint.transform.SetParent(waypoints);
            waypoint.transform.position = new Vector3(0f, 0f, 50f * i);
        }
        // Given to PickupManager as CanvasForPickups; the run searches its children for the
        // pickups by type.
        pickupCanvas = new GameObject("Canvas");
        PickupManager pickups = Add<PickupManager>("PickupManager");
        pickups.RaceCamera = raceCamera;
        pickups.ScoreManager = score;
        pickups.MssSystem = messages;
        pickups.PickupsPrefabs = pickupPrefabs;
        pickups.CanvasForPickups = pickupCanvas.transform;
        pickups.ScoreToAdd = 500;
        pickups.NitroToAdd = 25f;
        // Stays inactive until the run activates it after the race; its LoadScene names "Summary".
        toSummary = new GameObject("ToSummary");
        toSummary.AddComponent<LoadScene>().SceneToLoad = "Summary";
        toSummary.SetActive(false);
        RacingGameKitPusher pusher = Add<RacingGameKitPusher>("RacingGameKitPusher");
        pusher.GameManager = gameManager;
        pusher.StarManager = stars;
        pusher.RaceInformationManager = information;
        pusher.LevelManager = levels;
        pusher.CarManager = carManager;
        pusher.AchievementsManager = achievements;
        pusher.SummaryInformationManager = summaryInformation;
        pusher.ScoreManager = score;
        pusher.RaceCamera = raceCamera;
        pusher.CheckPointManager = checkPointManager;
        pusher.RaceManager = race;
        pusher.UI = ui;
        pusher.HUD = hud;
        pusher.btn = nitroButton;
        pusher.WayPointsParent = waypoints;
        pusher.PickupManager = pickups;
        pusher.ScoreToCheck = 400;
    });

Host.AddScene("Summary", () =>
{
    GameManager gameManager = Add<GameManager>("GameManager");
    StarManager stars = Add<StarManager>("StarManager");
    stars.MaxStars = 25;
    LevelManager levels = Add<LevelManager>("LevelManager");
    levels.GameManager = gameManager;
    levels.RaceInformationManager = Add<RaceInformationManager>("RaceInformationManager");
    CarManager carManager = Add<CarManager>("CarManager");
    Add<SummaryInformationManager>("SummaryInformationManager");
    // Adds a Text named after its description and records it in creation order, so the run can
    // print it at the end.
    Text Line(string description)
    {
        Text text = Add<Text>(description);
        summaryLines.Add(text);
        return text;
    }
    TextUpdate Update(string description)
    {
        TextUpdate line = Line(description).gameObject.AddComponent<TextUpdate>();
        line.DescriptionText = description;
        line.TotalScoreUpdate = total;
        return line;
    }
    summaryLines.Clear();
    // Must come before the first Update call, because Update hands total to each TextUpdate at
    // call time; if it came later, those TextUpdates would get the previous scene's total or null.
    total = Add<Text>("Total").gameObject.AddComponent<TotalScoreUpdate>();
    total.DescriptionText = "Total:";
    Summary summary = Add<Summary>("Summary");
    summary.GameManager = gameManager;
    summary.StarManager = stars;
    summary.LevelManager = levels;
    summary.CarManager = carManager;
    summary.AchievementsTextUpdate = Update("Achievements:");
    summary.RaceTimeTextUpdate = Line("Race time:").gameObject.AddComponent<TextUpdateRaceTime>();
    summary.RaceTimeTextUpdate.DescriptionText = "Race time:";
    summary.RaceTimeTextUpdate.TotalScoreUpdate = total;
    summary.UsedCarsTextUpdate = Update("Used car:");
    summary.PickupsTextUpdate = Update("Pickups:");
    summary.StarsTextUpdate = Line("Stars:").gameObject.AddComponent<TextUpdateStars>();
    summary.StarsTextUpdate.DescriptionText = "Stars:";
    summary.TotalScoreUpdate = total;
    summary.AmountStarsPerAchievement = 1;
    summary.PlayButton = Add<Button>("PlayNextLevel");
    summary.AchievementObjects = Enumerable.Range(0, 5).Select(i => Add<Animation>("Achievement" + i).gameObject).ToArray();
    foreach (GameObject achievement in summary.AchievementObjects)
        achievement.SetActive(false);
});

// The event is static, so this one handler, set before any scene loads, hears unlocks in every
// scene; AchievementsManager passes the title.
AchievementsManager.OnUnlocked += title => Console.WriteLine("Achievement unlocked: " + title);

Host.Load("MainMenu");
// Time moves on only through Host calls: two frames run before the click, and the 1.5 s after it
// is what the run gives the loading and race scenes.
Host.Frames(2);
Console.WriteLine("Main menu: Quick race");
quickRace.ButtonHandler();
Host.Seconds(1.5f);

// Race_Manager's Start aims the camera at the spawned car's first child, Body, so its parent is
// the player car.
GameObject player = race.RaceCamera.target.parent.gameObject;
Console.WriteLine("Scene: " + Application.loadedLevelName + ", track: " + ui.TrackName + ", car: " + carConfig.CarForQuickRace.CarName
    + ", race started: " + race.IsRaceStarted);
// 30 m/s is 30 × 3.6 = 108 km/h, above CheckPointManager's default SpeedToCheck of 100 km/h.
player.rigidbody.velocity = new Vector3(0f, 0f, 30f);
Host.Frame();
Console.WriteLine("Speed: " + ui.PlayerSpeed + " km/h");

// The car's root has no Collider, so the first one found is the Collider under Body.
Collider carBody = player.GetComponentsInChildren<Collider>()[0];
foreach (string type in new[] { "Pickup_Score", "Pickup_Nitro" })
{
    Pickup pickup = pickupCanvas.GetComponentsInChildren<Pickup>().First(p => p.PickupType == type);
    Host.Contact(pickup.GetComponent<Collider>(), carBody);
    Console.WriteLine("Picked up " + type + ": " + score.ScoreText.text + ", nitro " + player.GetComponent<RGKCar_Nitro>().NitroLeft);
}
foreach (Collider checkPoint in checkPoints.GetComponentsInChildren<Collider>())
    Host.Contact(checkPoint, carBody);
Host.Seconds(2f);

Racer_Detail result = race.RegisteredRacers.First(r => r.IsPlayer);
result.RacerStanding = 1;
result.RacerBestTime = result.RacerLastTime = 75f;
race.RegisteredRacers.First(r => !r.IsPlayer).RacerStanding = 2;
race.IsRaceFinished = true;
Host.Frame();
Console.WriteLine("Finished first in 75 s: " + score.ScoreText.text);

toSummary.SetActive(true);
// The run gives twelve seconds for the Summary scene and its text stages; at its default tick,
// TextUpdateStars alone needs about three seconds.
Host.Seconds(12f);
Console.WriteLine("Scene: " + Application.loadedLevelName);
foreach (Text line in summaryLines)
    Console.WriteLine("  " + line.text);
Console.WriteLine("  " + total.ScoreText.text);
Console.WriteLine("Stars saved: " + StarManager.GetInstance().Stars);
