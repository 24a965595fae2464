/*
 * Plays the post-race summary screen as a chain of coroutines. Start reads the summary config, car
 * bonus and star totals, then runs the achievement reveal, race time, used-car bonus, pickups and
 * stars in that order, each waiting for the previous one. Each step feeds a text-update component
 * that counts up and adds its score to the total. Each achievement unlocked in the config also
 * adds stars to the StarManager as it is revealed. Escape and the public buttons route to the game
 * and level managers.
 */
using UnityEngine;
using System.Collections;

namespace VELVADOR
{
	public class Summary : MonoBehaviour
	{
        private SummaryInformationConfig Config;

        /// <summary>
        /// Delay in seconds before each section starts and between achievement reveals.
        /// </summary>
        public float UpdateTime = .5f;

        public StarManager StarManager;
        public GameManager GameManager;
        public LevelManager LevelManager;
        public CarManager CarManager;

        public GameObject AchievementSection;
        public GameObject ScoreSection;
        public GameObject[] AchievementObjects;
        //used if level is last level
        public UnityEngine.UI.Button PlayButton;

        public UnityEngine.UI.Text AchievementsText;
        public UnityEngine.UI.Text RaceTimeText;
        public UnityEngine.UI.Text UsedCarText;
        public UnityEngine.UI.Text PickupsText;

        public TextUpdateRaceTime RaceTimeTextUpdate;
        public TextUpdate AchievementsTextUpdate;
        public TextUpdate PickupsTextUpdate;
        public TextUpdate UsedCarsTextUpdate;
        public TextUpdateStars StarsTextUpdate;
        public TotalScoreUpdate TotalScoreUpdate;

        public int AmountStarsPerAchievement;

        public UnityEngine.UI.Text TotalScore;

        private int achievementsCounter = 0;
        /// <summary>
        /// Fixed score per unlocked achievement passed to the achievements text update.
        /// </summary>
        private int achievementsScore = 1000;

        private int raceTime;
        private int raceTimeScore;
        private int raceTimeCounter;

        private int pickupsCounter;
        private int pickupsScore;

        private int usedCarBonus;
        private int usedCarBonusScore;

        //this will be retrieved from the StarManager
        private int maxStars;

        private bool canUpdate;

        IEnumerator Start()
        {
            Config = SummaryInformationManager.GetInstance().GetConfig();
            //check if level is last level
            if(LevelManager.CheckForLastLevel())
            {
                // On the last level the Button component is disabled while its object is made
                // active.
                PlayButton.enabled = false;
                PlayButton.gameObject.SetActive(true);
            }

            raceTime = (int)Config.PlayerBestTime;
            raceTimeScore = Config.RaceTimeScore;
            raceTimeCounter = Config.RaceTimeBonus;

            usedCarBonus = CarManager.CurrentSelectedCar.UsedCarBonus;
            usedCarBonusScore = CarManager.GetUsedCarBonusScore();

            pickupsCounter = Config.ScorePickupsAmount;
            pickupsScore = Config.ScoreForPickups;

            maxStars = StarManager.MaxStars;
            // Stars are read here before CheckAchievements adds AmountStarsPerAchievement per
            // unlocked achievement, so this call receives the pre-summary star count.
            StarsTextUpdate.SetParametersStars(maxStars, StarManager.Stars);


            yield return StartCoroutine(CheckAchievements());

            yield return StartCoroutine(StartTime());

            yield return StartCoroutine(StartUsedCars());

            yield return StartCoroutine(StartPickups());

            yield return StartCoroutine(StartStars());

        }

        IEnumerator StartTime()
        {
            yield return new WaitForSeconds(UpdateTime);
            // The race-time bonus is passed as a magnitude plus a sign flag: a bonus of -200
            // becomes 200 with add false, so the text shows a subtraction.
            RaceTimeTextUpdate.SetParametersAndStart(System.Math.Abs(raceTimeCounter), raceTimeScore, raceTime, raceTimeCounter >= 0);
            StopCoroutine(StartTime());
        }

        IEnumerator StartPickups()
        {
            yield return new WaitForSeconds(UpdateTime);
            PickupsTextUpdate.SetParametersAndStart(pickupsCounter, pickupsScore);
            StopCoroutine(StartPickups());
        }

        IEnumerator StartUsedCars()
        {
            yield return new WaitForSeconds(UpdateTime);
            UsedCarsTextUpdate.SetParametersAndStart(usedCarBonus, usedCarBonusScore);
            StopCoroutine(StartUsedCars());
        }

        IEnumerator StartStars()
        {
            yield return new WaitForSeconds(UpdateTime);
            StarsTextUpdate.SetParametersScore( achievementsCounter, AmountStarsPerAchievement  );
            StarsTextUpdate.StartAnimation();
            StopCoroutine(StartStars());
        }


        /// <summary>
        /// Shows and animates the achievement's object, counts it for the score and stars, and
        /// credits the stars immediately.
        /// </summary>
        private void UnlockAchievement(int i)
        {
            AchievementObjects[i].SetActive(true);
            AchievementObjects[i].animation.Play();
            achievementsCounter++;
            StarManager.Stars += AmountStarsPerAchievement;
        }


        /// <summary>
        /// Walks every achievement and waits UpdateTime after each one whether or not it was
        /// unlocked, so five achievements at 0.5 s take 2.5 s. The achievements text is started
        /// only when the array is non-empty.
        /// </summary>
        private IEnumerator CheckAchievements()
        {
            AchievementConfig[] achievements = Config.Achievements;
            if(achievements != null && achievements.Length > 0)
            {
                for (int i = 0; i < achievements.Length; i++)
                {
                    Debug.Log(i);
                    if (achievements[i].Unlocked)
                    {
                        Debug.Log("Unlock Achievement: " + i);
                        UnlockAchievement(i);
                    }
                    yield return new WaitForSeconds(UpdateTime);
                }
                canUpdate = true;
                AchievementsTextUpdate.SetParametersAndStart(achievementsCounter, achievementsScore);
                StopCoroutine(CheckAchievements());
                
            }else{
                StopCoroutine(CheckAchievements());
                yield return false;
            }
        }

        /// <summary>
        /// Builds five configs, each instantiated and then given one UnlockStep call.
        /// </summary>
        private AchievementConfig[] CreateAchievements()
        {
            AchievementConfig[] temp = new AchievementConfig[5];
            
            for(int i = 0; i < temp.Length; i++)
            {
                temp[i] = new AchievementConfig();
                temp[i].Instantiation();
            }

           
            temp[0].UnlockStep();
            temp[1].UnlockStep();
            temp[2].UnlockStep();
            temp[3].UnlockStep();
            temp[4].UnlockStep();

            return temp;
        }

        void LateUpdate()
        {
            // Escape on the summary screen goes back to the garage, the same as the back button.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                BackButton();
            }
        }

        void BackButton()
        {
            ReturnToGarage();
        }

        public void ReturnToGarage()
        {
            GameManager.ReturnToGarage();
        }

        public void ReturnToMainMenu()
        {
            GameManager.ReturnToMainMenu();
        }

        public void PlayNextlevel()
        {
            LevelManager.LoadNextLevel();
        }
	}
}
