using UnityEngine;
using VELVADOR;
using Xunit;

public class MenuTests : EngineTest
{
    private GameManager game;
    private LevelManager levels;
    private CarManager cars;
    private QuickRace quickRace;

    // The main menu, with the loading scene and a blank scene for each track.
    private void MainMenu()
    {
        // Loading builds a LoadingFromLevel, the screen that GameManager's loads pass through. The
        // track scenes build nothing, so only their names are checked.
        Host.AddScene("Loading", () => Make<LoadingFromLevel>());
        foreach (string track in new[] { "TrackA", "TrackB", "TrackC", "Garage" })
            Host.AddScene(track, () => { });
        Scene("MainMenu", () =>
        {
            game = Make<GameManager>("GameManager");
            levels = Make<LevelManager>();
            levels.GameManager = game;
            levels.RaceInformationManager = Make<RaceInformationManager>();
            cars = Make<CarManager>();
            quickRace = Make<QuickRace>();
            quickRace.GameManager = game;
            quickRace.CarManager = cars;
            quickRace.LevelManager = levels;
        });
        Host.Frame();
    }

    [Fact]
    public void QuickRaceLoadsARandomTrackWithARandomCar()
    {
        MainMenu();
        GameManager.QuickRaceStarted = false;
        quickRace.ButtonHandler();
        // Two frames are needed: one to reach the Loading scene and one to reach the chosen track.
        Host.Frames(2);
        Assert.True(GameManager.QuickRaceStarted);
        // The getters are read after the load, so they must return the same car and level that
        // ButtonHandler used.
        Assert.Contains(cars.GetCarForQuickRace(), cars.Cars);
        Assert.Equal(levels.GetLevelForQuickRace().LevelLoadName, Application.loadedLevelName);
    }

    [Fact]
    public void BrowsingWrapsAroundAndPlaysTheChosenLevel()
    {
        MainMenu();
        // There are three levels: going back from level 0 wraps to 2, and going forward from 2
        // wraps to 0.
        levels.PrevLevel();
        Assert.Equal(2, levels.GetCurrentLevelNr());
        levels.NextLevel();
        Assert.Equal(0, levels.GetCurrentLevelNr());
        levels.NextLevel();
        // Level 1 is named City and is loaded from the TrackB scene.
        Assert.Equal("City", levels.GetCurrentLevel().LevelName);
        levels.PlayLevel();
        Host.Frames(2);
        Assert.Equal("TrackB", Application.loadedLevelName);
    }

    [Fact]
    public void OnlyTheFirstLevelStartsUnlockedAndUnlocksStayInBounds()
    {
        MainMenu();
        // In these checks true means unlocked. Only level 0 starts true, and index 3, past the
        // three levels, reads false rather than failing.
        Assert.True(levels.GetCurrentLevelLockedState());
        Assert.False(levels.GetLockedState(1));
        Assert.False(levels.GetLockedState(3));
        // An out-of-range number unlocks nothing, and UnlockNextLevel from level 0 unlocks level
        // 1.
        levels.UnlockLevel(5);
        levels.UnlockNextLevel();
        Assert.True(levels.GetLockedState(1));
        Assert.False(levels.CheckForLastLevel());
        // From level 2, the last level, UnlockNextLevel has no level above to unlock. Level 2
        // itself stays locked until UnlockLevel(2).
        levels.PrevLevel();
        levels.UnlockNextLevel();
        Assert.True(levels.CheckForLastLevel());
        Assert.False(levels.GetLockedState(2));
        levels.UnlockLevel(2);
        Assert.True(levels.GetLockedState(2));
    }

    [Fact]
    public void LoadNextLevelStopsAtTheLastAndStarsUnlockByNumber()
    {
        MainMenu();
        // Star numbers count from 1: star 2 sets index 1 of the current level's three flags. Star
        // 4 is past the end and changes nothing.
        levels.UnlockStar(2);
        levels.UnlockStar(4);
        Assert.Equal(new[] { false, true, false }, levels.GetCurrentLevel().StarsUnlocked);
        levels.LoadNextLevel();
        Host.Frames(2);
        Assert.Equal("TrackB", Application.loadedLevelName);
        Assert.Equal(1, levels.GetCurrentLevelNr());
        // From level 1 the first call moves to level 2, and the second stays there because level 2
        // is the last.
        levels.LoadNextLevel();
        levels.LoadNextLevel();
        Assert.Equal(2, levels.GetCurrentLevelNr());
    }

    [Fact]
    public void ModesCycleBothWaysAndTheDirectionToggles()
    {
        // Modes step TIMEATTACK, SPEEDTRAP, SPRINT in that order, both ways.
        RaceInformationConfig config = (RaceInformationConfig)Resources.Load("RaceInformationConfig");
        config.Mode = GameMode.TIMEATTACK;
        MainMenu();
        levels.NextGameMode();
        Assert.Equal(GameMode.SPEEDTRAP, config.Mode);
        // The second MainMenu builds new managers, and they start from the SPEEDTRAP already
        // stored on the config.
        MainMenu();
        levels.PrevGameMode();
        Assert.Equal(GameMode.TIMEATTACK, config.Mode);
        levels.NextGameMode();
        levels.NextGameMode();
        Assert.Equal(GameMode.SPRINT, config.Mode);
        levels.PrevGameMode();
        Assert.Equal(GameMode.SPEEDTRAP, config.Mode);
        levels.NextRaceDirection();
        Assert.Equal(RaceDirection.REVERSE, config.Direction);
        levels.PrevRaceDirection();
        Assert.Equal(RaceDirection.NORMAL, levels.GetRaceDirection());
    }

    [Fact]
    public void AnalyticsSendsLevelEventsOnlyWhenEnabled()
    {
        // Hits is a static list, so it is emptied before this scene adds its own hits.
        Analytics.gua.Hits.Clear();
        AnaliticsBehaviour analytics = null, silent = null;
        Scene("TrackA", () =>
        {
            Make<LevelManager>().RaceInformationManager = Make<RaceInformationManager>();
            analytics = Make<AnaliticsBehaviour>();
            analytics.IsEnabled = true;
            silent = Make<AnaliticsBehaviour>();
        });
        Host.Frame();
        // The behaviour without IsEnabled adds nothing. The expected list holds only the enabled
        // one's start hit, sent before RaceLost, and its lost hit.
        silent.RaceLost();
        analytics.RaceLost();
        Assert.Equal(new[] { "Level: 0/Start//-1", "Level: 0/Lost//-1" }, Analytics.gua.Hits);
    }

    [Fact]
    public void ScenesLoadThroughTheLoadingScreen()
    {
        MainMenu();
        // TrackC differs from the running scene, so RestartLevel stays false and the load passes
        // through Loading, taking one frame for each step.
        game.LoadLevel("TrackC");
        Assert.False(StaticLoader.RestartLevel);
        Host.Frame();
        Assert.Equal("Loading", Application.loadedLevelName);
        Host.Frame();
        Assert.Equal("TrackC", Application.loadedLevelName);
        // The loading screen is gone once the track is in.
        Assert.True(LoadingFromLevel.GetInstance() == null);
        // Garage and the main menu are each reached in one frame, without the Loading scene.
        game.ReturnToGarage();
        Host.Frame();
        Assert.Equal("Garage", Application.loadedLevelName);
        game.ReturnToMainMenu();
        Host.Frame();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void LoadSceneQuickFixAndRegisterFindTheirScenesAndManager()
    {
        MainMenu();
        // No field is set on Register, so it finds the menu's GameManager by itself.
        Register register = Make<Register>();
        Assert.Same(game, register.GameManager);
        // Setting SceneToLoad right after Make is enough; the load happens on the next frame.
        Make<LoadScene>().SceneToLoad = "TrackB";
        Host.Frame();
        Assert.Equal("TrackB", Application.loadedLevelName);

        // With timeScale at zero, QuickFixRestartLevel still loads TrackA, somewhere between 2.9
        // and 3.1 seconds after it is made.
        Time.timeScale = 0f;
        Make<QuickFixRestartLevel>();
        Host.Seconds(2.9f);
        Assert.Equal("TrackB", Application.loadedLevelName);
        Host.Seconds(0.2f);
        Assert.Equal("TrackA", Application.loadedLevelName);
    }

    [Fact]
    public void StarsAndCarUnlocksAreKeptUnderTheirKeys()
    {
        // The star count outlives its StarManager: a second one reads the 5 added through the
        // first.
        StarManager stars = Make<StarManager>();
        stars.Stars += 5;
        Assert.Equal(5, Make<StarManager>().Stars);
        CarDetailConfig car = ((CarManagerConfig)Resources.Load("CarManagerConfig")).Cars[1];
        car.CarUnlocked = true;
        Assert.True(car.CarUnlocked);
        // The unlock flag is stored under a key that follows CarName. After a rename, the same car
        // reads as locked.
        car.CarName = "Renamed";
        Assert.False(car.CarUnlocked);
    }
}
