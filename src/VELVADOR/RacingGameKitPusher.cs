/*
 * Sets up and drives one race with the kit's race manager: Awake picks the car prefab and level
 * (quick race or the garage selection) and hands the prefab to the race manager and camera. Start
 * applies the mute setting, wires nitro, checkpoints and track name to the player car, and a
 * one-second Invoke arms the start. Update starts the race once the manager is ready and passes
 * the player's racer entry to the checkpoint manager and HUD. Each frame while racing it enables
 * nitro and feeds speed to the UI. When the race ends it unlocks achievements once, then fills the
 * summary with score and standing.
 */
using UnityEngine;
using System.Collections.Generic;
using RacingGameKit;

namespace VELVADOR
{
    public class RacingGameKitPusher : MonoBehaviour
    {
        public GameManager GameManager;
        public CarManager CarManager;
        public LevelManager LevelManager;
        public StarManager StarManager;
        public AchievementsManager AchievementsManager;
        public Race_Manager RaceManager;
        public Race_Camera RaceCamera;
        public CustomButton btn;
        public RaceUIMobileSample UI;
        public CheckPointManager CheckPointManager;
        public ScoreManager ScoreManager;
        public HUD HUD;
        public PickupManager PickupManager;
        public Transform WayPointsParent;
        public RaceInformationManager RaceInformationManager;
        public SummaryInformationManager SummaryInformationManager;
        public DistanceChecker DistanceChecker;
        public GameObject TurboCamera;
        /// <summary>
        /// Threshold for the CollectScore achievement; the current score must be strictly greater
        /// than it, so a score equal to it does not unlock.
        /// </summary>
        public int ScoreToCheck;

        public GameObject SelectedCar;

        /// <summary>
        /// Set by DelayRaceStart one second after Retrieve and cleared again in the start block of
        /// Update, so the race cannot start before that delay even if the manager is already ready.
        /// </summary>
        private bool LetsRaceStarted = false;

        public List<Racer_Detail> Racers;

        /// <summary>
        /// Armed when the race is started and cleared on the first finished frame, so
        /// CheckAchievements and the summary work run exactly once per race.
        /// </summary>
        private bool checkPlayerStats;
        private Level curLevel;
        private GameObject player;
        private Racer_Detail playerDetail;

        private void Awake()
        {
            // The quick-race flag is consumed here and reset, so the next load of this scene falls
            // back to the car and level currently selected in the garage.
            if ( GameManager.QuickRaceStarted ) {
                SelectedCar = CarManager.GetCarForQuickRace().PlayerPrefab;
                curLevel = LevelManager.GetLevelForQuickRace();
                GameManager.QuickRaceStarted = false;
            } else {
                Debug.Log("SelectedCar: " + CarManager.CurrentSelectedCar.CarName);
                SelectedCar = CarManager.CurrentSelectedCar.PlayerPrefab;
                curLevel = LevelManager.GetCurrentLevel();
            }
            // These are set in Awake, ahead of every Start in the scene, so the race manager and
            // camera already have the chosen car when their own setup runs.
            RaceManager.HumanRacerPrefab = SelectedCar;
            RaceCamera.target = SelectedCar.transform;
            Debug.Log("SelectedCar: " + SelectedCar); 
            Debug.Log("CarManager: " + CarManager);
            Debug.Log("CurrentSelectCar: " + CarManager.CurrentSelectedCar);
            Debug.Log("PlayerPrefab: " + CarManager.CurrentSelectedCar.PlayerPrefab);
            Debug.Log("SelectedCar: " + SelectedCar);
        }

        private void Start()
        {
            Debug.Log("Hello!");
            Debug.Log("RaceManager Enabled?: " + RaceManager.enabled);
            Debug.Log("RaceCamera Enabled?" + RaceCamera.enabled);
            // Sound is muted unless the stored MusicState is exactly 1; an unset key reads as 0,
            // so a fresh install starts muted.
            RaceManager.GameAudioComponent.MuteAllSounds = PlayerPrefs.GetInt("MusicState") == 1 ? false : true;
            Retrieve();
        }

        void Retrieve()
        {
            if(RaceManager != null)
            {
                PickupManager.CopyWaypoints(WayPointsParent);
                Debug.Log("Hello?");
                // The player object is the parent of the camera target's transform, so that parent
                // must carry an RGKCar_Nitro and a rigidbody, or the following lines fail.
                player = RaceCamera.target.parent.gameObject;
                btn.CarNitro = player.GetComponent<RGKCar_Nitro>();
                // Nitro stays off on both the car and the button until Update sees the race
                // started and switches it back on.
                btn.CarNitro.NitroEnable = false;
                btn.NitroEnabled = false;
                UI.TrackName = curLevel.LevelName;
                AdjustRaceInformation();
                CheckPointManager.SetPlayerRB(player.rigidbody);
                Invoke("DelayRaceStart", 1f);
                // On a restart the lingering loading-screen instance, if one exists, is destroyed
                // here once the race scene is set up.
                if ( StaticLoader.RestartLevel ) {
                    Debug.Log("RacingGameKitPusher.cs @Retrieve - StaticLoader.RestartLevel = true. So look to destroy the LoadingFromLevel instance!");
                    if ( LoadingFromLevel.GetInstance() != null ) {
                        Debug.Log("Found it so destroy it.");
                        LoadingFromLevel.GetInstance().DestroyLoading();
                    }
                }
            }
        }

        void DelayRaceStart()
        {
            Debug.Log("Delayed Race Started");
            LetsRaceStarted = true;
        }

        /// <summary>
        /// Maps the stored game mode onto the race manager's race type; QUICKRACE runs as a Sprint.
        /// With no information manager the race type stays as configured in the scene, and neither
        /// direction case changes the race manager.
        /// </summary>
        void AdjustRaceInformation()
        {
            if (RaceInformationManager == null)
                return;
            GameMode mode = RaceInformationManager.GetRaceMode();
            RaceDirection direction = RaceInformationManager.GetRaceDirection();
            switch (mode) {
                case GameMode.SPRINT:
                    RaceManager.RaceType = RaceTypeEnum.Sprint;
                    break;
                case GameMode.TIMEATTACK:
                    RaceManager.RaceType = RaceTypeEnum.TimeAttack;
                    break;
                case GameMode.KNOCKOUT:
                    RaceManager.RaceType = RaceTypeEnum.Knockout;
                    break;
                case GameMode.SPEEDTRAP:
                    RaceManager.RaceType = RaceTypeEnum.SpeedTrap;
                    break;
                case GameMode.QUICKRACE:
                    RaceManager.RaceType = RaceTypeEnum.Sprint;
                    break;
            }

            switch (direction) {
                case RaceDirection.NORMAL:
                    break;
                case RaceDirection.REVERSE:
                    break;
            }
        }

        /// <summary>
        /// Scans every registered racer and keeps the last one flagged as player; if none is
        /// flagged, playerDetail keeps its previous value, which is null on the first race, and the
        /// start block that calls this then reads its ID.
        /// </summary>
        void GetPlayerDetail()
        {
            for(int i = 0; i < Racers.Count; i++)
            {
                Debug.Log("RacersCount: " + Racers.Count + " Id Checking: " + i);
                if(Racers[i].IsPlayer)
                {
                    Debug.Log("IsPlayer: " + Racers[i].IsPlayer);
                    playerDetail = Racers[i];
                    Debug.Log("PlayerDetail: " + playerDetail + " id: " + playerDetail.ID);
                }
            }
        }

        void SendInformationForDistanceChecking()
        {
        }

        private void Update()
        {
#region New Update
            // One-shot start: it needs the manager ready, not yet started, and the delayed flag
            // set. Racers, nitro camera, pickup nitro and player detail are handed out before
            // StartRace, and LetsRaceStarted is cleared so this block does not repeat.
            if (RaceManager.IsRaceReady && !RaceManager.IsRaceStarted && LetsRaceStarted)
            {
                Racers = RaceManager.RegisteredRacers;
                Debug.Log("Racers: " + Racers.Count);
                btn.CarNitro.SetCamera(RaceCamera);
                PickupManager.CarNitro = btn.CarNitro;
                GetPlayerDetail();
                CheckPointManager.SetPlayerDetail(playerDetail);
                HUD.SetPlayerDetail(playerDetail);
                HUD.SetRacerList(RaceManager.RegisteredRacers);
                Debug.Log("PlayerDetail: " + playerDetail.ID);
                SendInformationForDistanceChecking();
                RaceManager.StartRace();
                LetsRaceStarted = false;
                checkPlayerStats = true;
            }
            // Runs every frame of the race, so nitro is re-enabled continuously and the UI speed
            // is refreshed each frame.
            if (RaceManager.IsRaceStarted)
            {
                btn.NitroEnabled = true;
                btn.CarNitro.NitroEnable = true;
                HandlePlayerSpeed();
            }

            if (RaceManager.IsRaceFinished && checkPlayerStats)
            {
                checkPlayerStats = false;
                CheckAchievements();
            }
#endregion
        }

        void HandleRaceInformation()
        {
            Debug.Log("RaceLength: " + RaceManager.RaceLength);
            Debug.Log("TimeCurrent: " + RaceManager.TimeCurrent);
            Debug.Log("PlayerDetail Standing: " + playerDetail.RacerStanding);
            Debug.Log("PlayerDetail RacerDistance: " + playerDetail.RacerDistance);
            Debug.Log("PlayerDetail RacerHigestSpeed: " + playerDetail.RacerHighestSpeed);
            Debug.Log("PlayerDetail RacerSumOfSpeeds: " + playerDetail.RacerSumOfSpeeds);
            Debug.Log("playerDetail RacerBestTime: " + playerDetail.RacerBestTime);
            Debug.Log("CurrentScore: " + ScoreManager.CurrentScore);
            for(int i = 0; i < AchievementsManager.Achievements.Length; i++)
            {
                Debug.Log(AchievementsManager.Achievements[i].name + " Unlocked?: " + AchievementsManager.Achievements[i].Unlocked);
            }
            // The score is sampled before the race-time bonus is added, so the difference isolates
            // what AddScoreForRaceTime contributed.
            int scoreBeforeRaceTime = ScoreManager.CurrentScore;
            ScoreManager.AddScoreForRaceTime(playerDetail.RacerBestTime, curLevel.BestRaceTime);
            // The second value is the race-time gain minus ScoreToGetForRaceTime: with a score of
            // 1000 before, 1700 after and ScoreToGetForRaceTime 500, it is 1700 - 1000 - 500 =
            // 200; it goes negative when less than that base was added.
            SummaryInformationManager.SetRaceTimeScore(ScoreManager.ScoreToGetForRaceTime, ScoreManager.CurrentScore - scoreBeforeRaceTime - ScoreManager.ScoreToGetForRaceTime);
            SummaryInformationManager.SetAchievements(AchievementsManager.Achievements);
            SummaryInformationManager.SetPlayerDetails(playerDetail.RacerStanding, playerDetail.RacerHighestSpeed, playerDetail.RacerBestTime);
            SummaryInformationManager.SetScore(ScoreManager.CurrentScore, ScoreManager.AmountScorePickups, CarManager.CurrentSelectedCar.UsedCarBonus, PickupManager.ScoreToAdd);
            // A standing below 2 counts as a win here, the same test CheckAchievements uses for
            // WinTheRace.
            if(playerDetail.RacerStanding < 2)
            {
                LevelManager.UnlockNextLevel();
            }
        }

        void CheckAchievements()
        {
            // The three win-based achievements are only considered when the standing is below 2;
            // KeepFullTank needs NitroLeft to be at least NitroLevel, and WinTheRaceInTime needs a
            // last time under 90.
            if (playerDetail.RacerStanding < 2)
            {
                AchievementsManager.Unlock("WinTheRace", curLevel.LevelName);  
                Debug.Log("PlayerDetail - RacingStanding: " + playerDetail.RacerStanding);
                if(btn.CarNitro.NitroLeft >= btn.CarNitro.NitroLevel)
                {
                    AchievementsManager.Unlock("KeepFullTank", curLevel.LevelName);
                }
                Debug.Log(playerDetail.RacerLastTime);
                if(playerDetail.RacerLastTime < 90)
                    AchievementsManager.Unlock("WinTheRaceInTime", curLevel.LevelName);
            }

            // Score and checkpoint achievements are checked independently of the standing.
            if(ScoreManager.CurrentScore > ScoreToCheck)
            {
                AchievementsManager.Unlock("CollectScore", curLevel.LevelName);
            }

            if (CheckPointManager.PassedCheckpointsAtCertainSpeed)
            {
                AchievementsManager.Unlock("CheckPointsDevil", curLevel.LevelName);
            }
            // Runs after the unlocks so the achievements array handed to the summary already
            // reflects this race.
            HandleRaceInformation();
        }

        void HandlePlayerSpeed()
        {
            // Rigidbody speed is in metres per second; multiplying by 3.6 gives km/h, so 25 m/s
            // shows as 90.
            UI.PlayerSpeed = player.rigidbody.velocity.magnitude * 3.6f;
        }
    }
}
