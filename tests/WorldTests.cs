/*
 * Tests in-race components on their own: the pause menu, the radio kept across scenes, traffic
 * cars, scrolling textures and decal setup. Each test makes its objects directly or through Scene,
 * moves the host on by frames or seconds, and then checks time scale, active flags, audio state,
 * positions or material offsets. Tests that load scenes first register empty target scenes so the
 * loads can finish.
 */
using System.Linq;
using RacingGameKit;
using UnityEngine;
using VELVADOR;
using Xunit;

public class WorldTests : EngineTest
{
    [Fact]
    public void PauseStopsTimeAndHidesTheCountdownOnlyBeforeTheStart()
    {
        PauzeMenu pause = Make<PauzeMenu>();
        pause.UI = Make<RaceUIMobileSample>();
        pause.RaceManager = Make<Race_Manager>();
        pause.PauseMenuGO = new GameObject("PauseMenu");
        pause.PauseMenuGO.SetActive(false);
        // Pausing before the race starts stops time, shows the menu and hides the countdown image;
        // unpausing restores all three, and after StartRace a pause leaves the countdown flag set.
        pause.SwitchPauseState();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pause.PauseMenuGO.activeSelf);
        Assert.False(pause.UI._ShowImageCountdown);
        pause.SwitchPauseState();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pause.PauseMenuGO.activeSelf);
        Assert.True(pause.UI._ShowImageCountdown);
        pause.RaceManager.StartRace();
        pause.SwitchPauseState();
        Assert.True(pause.UI._ShowImageCountdown);
    }

    [Fact]
    public void PauseMenuTogglesTheSoundsRestartsAndLeaves()
    {
        // Music starts on, so the toggle is checked going from on to off: radio volume 0 and all
        // race sounds muted.
        PlayerPrefs.SetInt("MusicState", 1);
        foreach (string scene in new[] { "Loading", "Garage", "MainMenu" })
            Host.AddScene(scene, () => { });
        CarRadio radio = null;
        PauzeMenu pause = null;
        Scene("TrackA", () =>
        {
            radio = Make<CarRadio>();
            pause = Make<PauzeMenu>();
            pause.GameManager = Make<GameManager>("GameManager");
            pause.RaceManager = Make<Race_Manager>();
        });
        Host.Frame();
        pause.ToggleMusic();
        Assert.Equal(0f, radio.GetComponent<AudioSource>().volume);
        Assert.True(pause.RaceManager.GameAudioComponent.MuteAllSounds);

        // ResetLevel is called with time stopped, as from the pause menu; it restores normal time,
        // flags a restart and records TrackA for the loading scene.
        Time.timeScale = 0f;
        pause.ResetLevel();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(StaticLoader.RestartLevel);
        Assert.Equal("TrackA", StaticLoader.RetrieveLoadingLevel());
        Host.Frame();
        Assert.Equal("Loading", Application.loadedLevelName);
        pause.ReturnToGarage();
        Host.Frame();
        Assert.Equal("Garage", Application.loadedLevelName);
        pause.ReturnToMainMenu();
        Host.Frame();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void OneRadioIsKeptAcrossScenesAndPlaysWithMusicOn()
    {
        PlayerPrefs.SetInt("MusicState", 1);
        CarRadio first = null, second = null;
        Scene("MainMenu", () => first = Make<CarRadio>());
        Host.Frame();
        // The radio made in MainMenu survives the move to TrackA, where the second radio is
        // destroyed, so GetInstance returns the first.
        Scene("TrackA", () => second = Make<CarRadio>());
        Host.Frame();
        Assert.True(second == null);
        Assert.True(first != null);
        Assert.Same(first, CarRadio.GetInstance());
        first.PlaySong();
        Assert.True(first.GetComponent<AudioSource>().isPlaying && first.GetComponent<AudioSource>().loop);
        first.SwitchMusicState();
        Assert.Equal(0f, first.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void RadioStaysSilentWithoutMusicState()
    {
        // No MusicState preference is set here, so PlaySong leaves the source silent.
        CarRadio radio = Make<CarRadio>();
        Host.Frame();
        radio.PlaySong();
        Assert.False(radio.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TrafficCarsDriveOnFromTheNearestWaypointAndStopForGoodOnContact()
    {
        TrafficManager traffic = null, empty = null;
        GameObject car = null, stopped = null;
        Scene("TrackA", () =>
        {
            traffic = Make<TrafficManager>();
            traffic.Waypoints = Enumerable.Range(0, 3).Select(p => Make<Collider>("Waypoint").transform).ToArray();
            car = Make<TrafficCarBehaviour>("Car").gameObject;
            stopped = Make<TrafficCarBehaviour>("Stopped").gameObject;
            traffic.Cars = new[] { car, stopped };
            traffic.NormalDriveSpeed = 5f;
            // This second manager gets no waypoints or cars and is expected to disable itself.
            empty = Make<TrafficManager>();
        });
        // From the origin, waypoint 1 is nearest (about 20 units, against 30 and 40), so the car
        // drives to it and on to waypoint 2, about 30 units, six seconds at speed 5 and inside the
        // eight allowed.
        traffic.Waypoints[0].position = new Vector3(0f, 0f, 40f);
        traffic.Waypoints[1].position = new Vector3(1f, 0f, -20f);
        traffic.Waypoints[2].position = new Vector3(1f, 0f, -30f);
        stopped.transform.position = new Vector3(0f, 0f, 35f);
        Host.Frame();
        // Touching waypoint 0 halts the second car for good: after eight seconds it is exactly
        // where it stopped.
        Host.Contact(stopped.AddComponent<Collider>(), traffic.Waypoints[0].GetComponent<Collider>());
        Vector3 stoppedAt = stopped.transform.position;
        Host.Seconds(8f);
        Assert.True(Vector3.Distance(car.transform.position, traffic.Waypoints[2].position) < 0.5f);
        Assert.True(stopped.transform.position == stoppedAt);
        Assert.False(empty.enabled);
    }

    [Fact]
    public void ArrowsAndPopScrollTheirTexture()
    {
        ArrowPanelAnimation arrows = Make<Renderer>().gameObject.AddComponent<ArrowPanelAnimation>();
        arrows.StartAnimation = arrows.ToLeft = true;
        arrows.AnimationSpeed = 0.5f;
        Pop pop = Make<Renderer>().gameObject.AddComponent<Pop>();
        pop.StartAnimation = true;
        pop.AnimationSpeed = 0.5f;
        // The pop offset moves in fixed steps, 0.125 after 1.1 s and 0.25 after 1.7 s, so exact
        // equality is used; the arrows scroll left at 0.5 per second for 4 s in all, reaching -2,
        // checked to two decimals.
        Host.Seconds(1.1f);
        Assert.Equal(0.125f, pop.GetComponent<Renderer>().material.mainTextureOffset.x);
        Host.Seconds(0.6f);
        Assert.Equal(0.25f, pop.GetComponent<Renderer>().material.mainTextureOffset.x);
        Host.Seconds(2.3f);
        Assert.Equal(-2f, arrows.GetComponent<Renderer>().material.mainTextureOffset.x, 2);
    }

    [Fact]
    public void ProjectDecalsAttachTheProjectsOwnRenderers()
    {
        DS_Decals decals = Make<DS_Decals>();
        DS_SkinnedDecals skinned = Make<DS_SkinnedDecals>();
        // After one frame each decal component has exactly one child renderer of its matching
        // type.
        Host.Frame();
        Assert.Single(decals.GetComponentsInChildren<DS_DecalsMeshRenderer>());
        Assert.Single(skinned.GetComponentsInChildren<DS_SkinnedDecalsMeshRenderer>());
    }
}
