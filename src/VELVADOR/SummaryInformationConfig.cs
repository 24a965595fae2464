/*
 * A ScriptableObject that carries end-of-race results: standing, top speed, best time, score
 * parts, pickups and unlocked achievements. Each value sits in a private field behind a plain
 * get/set property, with no checks or conversions. Reset returns every field to zero or null.
 */
using UnityEngine;

namespace VELVADOR
{
    public class SummaryInformationConfig : ScriptableObject
    {
        private float playerStanding;

        public float PlayerStanding
        {
            get
            {
                return playerStanding;
            }
            set
            {
                playerStanding = value;
            }
        }

        private float playerHighestSpeed;

        /// <summary>
        /// The setter simply overwrites, so keeping the maximum speed is up to whoever sets it.
        /// </summary>
        public float PlayerHighestSpeed
        {
            get
            {
                return playerHighestSpeed;
            }
            set
            {
                playerHighestSpeed = value;
            }
        }

        private float playerBestTime;

        /// <summary>
        /// As with top speed, choosing the best of several times is left to the caller; the last
        /// value set wins.
        /// </summary>
        public float PlayerBestTime
        {
            get
            {
                return playerBestTime;
            }
            set
            {
                playerBestTime = value;
            }
        }

        private int finalScore;

        /// <summary>
        /// FinalScore is not derived from the score parts below; it holds whatever value was last
        /// set.
        /// </summary>
        public int FinalScore
        {
            get
            {
                return finalScore;
            }
            set
            {
                finalScore = value;
            }
        }

        private int scorePickupsAmount;

        public int ScorePickupsAmount
        {
            get
            {
                return scorePickupsAmount;
            }
            set
            {
                scorePickupsAmount = value;
            }
        }
        private int usedCarBonus;

        /// <summary>
        /// Holds only what is set for this summary; it is not read from the car configs.
        /// </summary>
        public int UsedCarBonus
        {
            get
            {
                return usedCarBonus;
            }
            set
            {
                usedCarBonus = value;
            }
        }
        /// <summary>
        /// An int field, so the speed is kept in whole km/h only.
        /// </summary>
        private int averageSpeed;

        /// <summary>
        /// Average speed of whole race in km/h
        /// </summary>
        public int AverageSpeed
        {
            get
            {
                return averageSpeed;
            }
            set
            {
                averageSpeed = value;
            }
        }

        private int scoreForPickups;

        /// <summary>
        /// Score gained for 2x, 3x, 4x combo collected
        /// </summary>
        public int ScoreForPickups
        {
            get
            {
                return scoreForPickups;
            }
            set
            {
                scoreForPickups = value;
            }
        }

        private int raceTimeScore;

        /// <summary>
        /// Base score for the race time
        /// </summary>
        public int RaceTimeScore
        {
            get
            {
                return raceTimeScore;
            }
            set
            {
                raceTimeScore = value;
            }
        }

        private int raceTimeBonus;

        /// <summary>
        /// Added to the base score for the race time; below zero when slower than the level's time
        /// </summary>
        public int RaceTimeBonus
        {
            get
            {
                return raceTimeBonus;
            }
            set
            {
                raceTimeBonus = value;
            }
        }

        private AchievementConfig[] achievements;

        /// <summary>
        /// Achievements unlocked after that race
        /// </summary>
        public AchievementConfig[] Achievements
        {
            get
            {
                return achievements;
            }
            set
            {
                achievements = value;
            }
        }

        /// <summary>
        /// Resets all values of the summary info
        /// </summary>
        public void Reset()
        {
            playerStanding = 0f;
            playerHighestSpeed = 0f;
            playerBestTime = 0f;
            // Goes through the property here, unlike the other lines, with the same effect since
            // the setter only assigns.
            FinalScore = 0;
            scorePickupsAmount = 0;
            usedCarBonus = 0;
            averageSpeed = 0;
            scoreForPickups = 0;
            raceTimeScore = 0;
            raceTimeBonus = 0;
            // Set to null rather than an empty array, so readers of Achievements after Reset must
            // handle null.
            achievements = null;
        }
    }
}
