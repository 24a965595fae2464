// Stand-in for the Racing Game Kit asset (not the kit itself): the race manager, camera, UI and racer details that the
// game's scripts use. The race's physics and AI are not rebuilt: the host fills the racers' results and finishes the race.
using System.Collections.Generic;
using UnityEngine;

namespace RacingGameKit
{
    public enum RaceTypeEnum
    {
        Sprint,
        Circuit,
        TimeAttack,
        Knockout,
        SpeedTrap
    }

    public class Racer_Detail
    {
        public int ID;
        public string RacerName;
        public bool IsPlayer;
        public int RacerStanding;
        public float RacerDistance;
        public float RacerHighestSpeed;
        public float RacerSumOfSpeeds;
        public float RacerBestTime;
        public float RacerLastTime;
    }

    public class Race_Audio
    {
        public bool MuteAllSounds;
    }

    public class Race_Camera : MonoBehaviour
    {
        public Transform target;
    }

    public class RaceUIMobileSample : MonoBehaviour
    {
        public float PlayerSpeed;
        public string TrackName;
        public bool _ShowImageCountdown = true;
    }

    public class Race_Manager : MonoBehaviour
    {
        public GameObject CheckPoints;
        public GameObject HumanRacerPrefab;
        public Race_Camera RaceCamera;
        public string[] AIRacerNames = new string[0];
        public RaceTypeEnum RaceType;
        public int RaceLength = 1;
        public float TimeCurrent;
        public List<Racer_Detail> RegisteredRacers = new List<Racer_Detail>();
        public Race_Audio GameAudioComponent = new Race_Audio();
        public bool IsRaceReady;
        public bool IsRaceStarted;
        public bool IsRaceFinished;

        // Spawns the human racer, registers the racers and points the camera at the car's first child.
        private void Start()
        {
            GameObject car = (GameObject)Instantiate(HumanRacerPrefab);
            RegisteredRacers.Add(new Racer_Detail { ID = 0, RacerName = car.name, IsPlayer = true });
            for (int i = 0; i < AIRacerNames.Length; i++)
                RegisteredRacers.Add(new Racer_Detail { ID = i + 1, RacerName = AIRacerNames[i] });
            RaceCamera.target = car.children[0].transform;
            IsRaceReady = true;
        }

        private void Update()
        {
            if (IsRaceStarted && !IsRaceFinished)
                TimeCurrent += Time.deltaTime;
        }

        public void StartRace()
        {
            IsRaceStarted = true;
        }
    }
}

namespace RacingGameKit.TouchDrive
{
    public class TouchButton : MonoBehaviour
    {
        public bool IsPressed;
    }
}
