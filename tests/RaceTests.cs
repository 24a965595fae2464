/*
 * Runs whole races in the scene that RaceScene builds and checks what RacingGameKitPusher and its
 * managers make of them: the chosen car and track, sound, race type, pickups, checkpoints, scores,
 * achievements and unlocks. Each race is built by BuildRace, run with Host.Frames and Host.Seconds
 * until the kit has started it, and ended by Finish with a standing and a time. Contacts go
 * through Host.Contact with the player's collider Body or a rival's. Speeds are set on the car's
 * rigidbody velocity in metres a second. Results are read back from the managers, their configs
 * and PlayerPrefs.
 */
using System.Linq;
using RacingGameKit;
using RacingGameKit.TouchDrive;
using UnityEngine;
using UnityEngine.UI;
using VELVADOR;
using Xunit;

public class RaceTests : RaceScene
{
    [Fact]
    public void RaceStartsWithTheSelectedCarAndAWinUnlocksAchievementsAndTheNextLevel()
    {
        BuildRace();
        // The prefab carries its car config's CarName, so this shows which car the race was given.
        Assert.Equal("Velvet", race.HumanRacerPrefab.name);
        Host.Frames(10);
        // With MusicState unset the sounds are muted; the quick race test sets it to 1 and expects
        // them on.
        Assert.True(race.GameAudioComponent.MuteAllSounds);
        Assert.False(race.IsRaceStarted);
        // Ten frames are not enough to start the race, but one second of play is.
        Host.Seconds(1f);
        Assert.True(race.IsRaceStarted);
        Assert.True(pusher.btn.NitroEnabled);
        // Level 0 is Coast, and with no mode set the race is a sprint.
        Assert.Equal("Coast", ui.TrackName);
        Assert.Equal(RaceTypeEnum.Sprint, race.RaceType);
        Assert.NotEmpty(pickupCanvas.GetComponentsInChildren<Pickup>());

        // 10 metres a second along z shows as 36 km/h, that is 10 times 3.6.
        Car.rigidbody.velocity = new Vector3(0f, 0f, 10f);
        Host.Frame();
        Assert.Equal(36f, ui.PlayerSpeed, 3);

        Finish(1, 70f);
        // There are two racers: the player and the single AI name that BuildRace gives.
        Assert.Equal("Position: 1/2", hud.PositionText.text);
        AchievementConfig[] unlocked = pusher.AchievementsManager.Achievements.Where(a => a.Unlocked).ToArray();
        Assert.Equal(new[] { "WinTheRace", "KeepFullTank", "WinTheRaceInTime" }, unlocked.Select(a => a.Title));
        // 2030 is the 2000 from ScoreToGetForRaceTime plus a bonus of 30 for the 70-second time.
        Assert.Equal(2030, score.CurrentScore);
        SummaryInformationConfig summary = pusher.SummaryInformationManager.GetConfig();
        Assert.Equal(70f, summary.PlayerBestTime);
        Assert.Equal(2030, summary.FinalScore);
        Assert.Equal(2000, summary.RaceTimeScore);
        Assert.Equal(30, summary.RaceTimeBonus);
        // The win unlocks level 1.
        Assert.True(levels.GetLockedState(1));

        // A lost race on the next level shows none of the first race's achievements; a third race unlocks again.
        levels.NextLevel();
        // NextLevel went through the first scene's LevelManager, and the new scene plays level 1,
        // City, from TrackB.
        BuildRace("TrackB");
        Host.Seconds(1.2f);
        Finish(2, 100f);
        // summary was fetched after the first race, so these checks rely on the summary manager
        // updating that same config object.
        Assert.DoesNotContain(summary.Achievements, a => a.Unlocked);
        // A 100-second race gives a bonus of -15, where 70 seconds gave 30.
        Assert.Equal(-15, summary.RaceTimeBonus);
        BuildRace("TrackB");
        Host.Seconds(1.2f);
        Finish(1, 70f);
        // The achievement is saved under its title joined with the level's name.
        Assert.Equal(1, PlayerPrefs.GetInt("WinTheRace_City"));
        // The same 70-second win now ends at 2075, not 2030.
        Assert.Equal(2075, summary.FinalScore);
    }

    [Fact]
    public void QuickRaceCarIsUsedOnceAndALostRaceStillEarnsScoreAndCheckpointAchievements()
    {
        PlayerPrefs.SetInt("MusicState", 1);
        ((RaceInformationConfig)Resources.Load("RaceInformationConfig")).Mode = GameMode.TIMEATTACK;
        CarManagerConfig cars = SetCarPrefabs();
        // These are the quick race settings: Cars[1] is the Vador car and Levels[2] is Mountain,
        // played from TrackC.
        cars.CarForQuickRace = cars.Cars[1];
        LevelManagerConfig config = (LevelManagerConfig)Resources.Load("LevelManagerConfig");
        config.QuickRaceLevel = config.Levels[2];
        GameManager.QuickRaceStarted = true;
        BuildRace("TrackC");
        Assert.Equal("Vador", race.HumanRacerPrefab.name);
        // The flag is cleared once the race has taken the quick race car, so it applies to one
        // race only.
        Assert.False(GameManager.QuickRaceStarted);
        Host.Seconds(1.2f);
        Assert.False(race.GameAudioComponent.MuteAllSounds);
        Assert.Equal(RaceTypeEnum.TimeAttack, race.RaceType);
        Assert.Equal("Mountain", ui.TrackName);

        Car.rigidbody.velocity = new Vector3(0f, 0f, 30f);
        Pickup pickup = pickupCanvas.GetComponentsInChildren<Pickup>().First(p => p.PickupType == "Pickup_Score");
        // The score pickup and both checkpoint gates are touched at 30 metres a second, a speed at
        // which CheckpointsCountOnlyWhenPassedAtSpeed shows that gates count.
        Host.Contact(pickup.GetComponent<Collider>(), Body);
        foreach (Collider checkPoint in checkPoints.GetComponentsInChildren<Collider>())
            Host.Contact(checkPoint, Body);
        Finish(2, 100f);

        AchievementConfig[] unlocked = pusher.AchievementsManager.Achievements.Where(a => a.Unlocked).ToArray();
        Assert.Equal(new[] { "CollectScore", "CheckPointsDevil" }, unlocked.Select(a => a.Title));
        // The total is 500 from the pickup, 2000 for race time and a bonus of 30, even though this
        // time-attack race is lost in 100 seconds. The 500 is also above the ScoreToCheck of 400
        // that BuildRace sets.
        Assert.Equal(500 + 2000 + 30, score.CurrentScore);
        Assert.Equal(1, PlayerPrefs.GetInt("CollectScore_Mountain"));
        // A lost race leaves level 1 locked.
        Assert.False(levels.GetLockedState(1));
    }

    [Fact]
    public void PickupsSpawnNearTheWaypointsAndFaceTheCamera()
    {
        BuildRace();
        Host.Seconds(1f);
        Pickup[] pickups = pickupCanvas.GetComponentsInChildren<Pickup>();
        // The list also holds WayPointsParent's own transform at the origin, next to the eleven
        // waypoints that BuildRace places 40 apart along z.
        Transform[] waypoints = pusher.WayPointsParent.GetComponentsInChildren<Transform>();
        // Every pickup stands 1 above some waypoint with the same z and at most 10 off in x.
        Assert.All(pickups, p => Assert.Contains(waypoints, w =>
            System.Math.Abs(p.transform.position.x - w.position.x) <= 10f && p.transform.position.y == w.position.y + 1f && p.transform.position.z == w.position.z));
        Assert.Contains(pickups, p => p.PickupType == "Pickup_Nitro");

        // Turning the camera to face +x must turn every pickup the same way within one frame.
        race.RaceCamera.transform.rotation = Quaternion.LookRotation(new Vector3(1f, 0f, 0f));
        Host.Frame();
        Assert.All(pickups, p => Assert.True(p.transform.rotation * Vector3.forward == new Vector3(1f, 0f, 0f)));
    }

    [Fact]
    public void ThePlayersCarPicksUpScoreAndNitroAndOtherCarsDoNot()
    {
        BuildRace();
        Host.Seconds(1.2f);
        Pickup scorePickup = pickupCanvas.GetComponentsInChildren<Pickup>().First(p => p.PickupType == "Pickup_Score");
        Pickup nitroPickup = pickupCanvas.GetComponentsInChildren<Pickup>().First(p => p.PickupType == "Pickup_Nitro");
        // This is a second car built like the player's but untagged; the tag is changed on the
        // prefab before it is copied.
        GameObject rival = CarPrefab("Rival");
        rival.tag = "Untagged";
        Collider rivalBody = ((GameObject)Object.Instantiate(rival)).GetComponentsInChildren<Collider>()[0];

        // A car without the Player tag collects nothing.
        Host.Contact(scorePickup.GetComponent<Collider>(), rivalBody);
        Assert.Equal(0, score.CurrentScore);
        Host.Contact(scorePickup.GetComponent<Collider>(), Body);
        // A second touch of the same pickup adds nothing, so the score stays at 500 and each count
        // stays at 1.
        Host.Contact(scorePickup.GetComponent<Collider>(), Body);
        Host.Contact(nitroPickup.GetComponent<Collider>(), Body);
        Assert.Equal("Score: 500", score.ScoreText.text);
        Assert.Equal("Picked up Nitro!", messages.MessageText.text);
        // 125 is the car's nitro after one pickup with the NitroToAdd of 25 that BuildRace sets.
        Assert.Equal(125f, Car.GetComponent<RGKCar_Nitro>().NitroLeft);
        Assert.Equal(1, score.AmountScorePickups);
        Assert.Equal(1, score.AmountNitroPickups);
        // The collected pickup hides its image.
        Assert.False(scorePickup.image.enabled);
    }

    [Fact]
    public void CheckpointsCountOnlyWhenPassedAtSpeed()
    {
        BuildRace();
        Host.Seconds(1.2f);
        Collider[] gates = checkPoints.GetComponentsInChildren<Collider>();
        CheckPointManager manager = CheckPointManager.GetInstance();
        Car.rigidbody.velocity = new Vector3(0f, 0f, 30f);
        Host.Contact(gates[0], Body);
        // Passing the second gate at 20 metres a second leaves the flag unset. Passing the same
        // gate again at 28 sets it, so a later fast pass replaces the slow one.
        Car.rigidbody.velocity = new Vector3(0f, 0f, 20f);
        Host.Contact(gates[1], Body);
        Assert.False(manager.PassedCheckpointsAtCertainSpeed);
        Car.rigidbody.velocity = new Vector3(0f, 0f, 28f);
        Host.Contact(gates[1], Body);
        Assert.True(manager.PassedCheckpointsAtCertainSpeed);
    }

    [Fact]
    public void NitroButtonFillsWithTheNitroAndHoldsTheThrottleWhilePressed()
    {
        // The button is built alone, outside any scene, with only the parts it uses.
        CustomButton button = Make<CustomButton>();
        button.FillImage = button.gameObject.AddComponent<Image>();
        button.ThrottleBtn = Make<TouchButton>();
        button.CarNitro = Make<RGKCar_Nitro>();
        // While NitroEnabled is false, a press does not reach the nitro.
        button.Pressed();
        Assert.False(button.CarNitro.pressed);

        button.NitroEnabled = button.CarNitro.NitroEnable = true;
        button.CarNitro.NitroLeft = 25f;
        Host.Frame();
        // After a frame the fill shows 25 nitro as 0.25.
        Assert.Equal(0.25f, button.FillImage.fillAmount, 2);
        button.Pressed();
        Assert.True(button.ThrottleBtn.IsPressed && button.CarNitro.pressed);
        button.Released();
        Assert.False(button.ThrottleBtn.IsPressed || button.CarNitro.pressed);
        button.CarNitro.NitroLeft = 0f;
        // With no nitro left, a press still marks the nitro as pressed but no longer holds the
        // throttle.
        button.Pressed();
        Assert.False(button.ThrottleBtn.IsPressed);
        Assert.True(button.CarNitro.pressed);
    }

    [Fact]
    public void RaceScoreIsRaceTimeTimesAThousandAndSpeedIsInKilometresAnHour()
    {
        // This race has only the kit's Race_Manager and a GameManager, without the pusher.
        GameManager game = null;
        Race_Manager kit = null;
        Scene("TrackA", () =>
        {
            kit = Make<Race_Manager>();
            kit.CheckPoints = new GameObject("CheckPoints");
            kit.HumanRacerPrefab = CarPrefab("Car");
            kit.RaceCamera = Make<Race_Camera>();
            game = Make<GameManager>("GameManager");
            game.RaceManager = kit;
            game.RaceUI = Make<RaceUIMobileSample>();
            game.PlayerRigidbody = Make<Rigidbody>();
        });
        game.PlayerRigidbody.velocity = new Vector3(0f, 0f, 10f);
        Host.Frame();
        kit.StartRace();
        Host.Seconds(1f);
        // The score is the kit's current race time times 1000, and after one second it lies within
        // 10 of 1000.
        Assert.Equal(kit.TimeCurrent * 1000f, game.Score);
        Assert.InRange(game.Score, 990f, 1010f);
        // 10 metres a second shows as 36 km/h.
        Assert.Equal(36f, game.RaceUI.PlayerSpeed, 3);
    }

    [Fact]
    public void RestartKeepsTheLoadingScreenUntilTheRaceRemovesIt()
    {
        BuildRace();
        Host.AddScene("Loading", () => Make<LoadingFromLevel>());
        Host.Frame();
        // Loading the scene that is already running sets RestartLevel.
        game.LoadLevel("TrackA");
        Assert.True(StaticLoader.RestartLevel);
        Host.Frame();
        Host.Frame();
        Assert.Equal("TrackA", Application.loadedLevelName);
        // Two frames in, TrackA is loaded and the loading screen is still there; two frames later
        // the race has removed it.
        Assert.True(LoadingFromLevel.GetInstance() != null);
        Host.Frames(2);
        Assert.True(LoadingFromLevel.GetInstance() == null);
    }
}
