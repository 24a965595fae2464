using PandoraEngine;
using UnityEngine;

namespace VELVADOR
{
    /// <summary>
    /// One track: its names, the race time to beat, its saved unlocked state and its stars.
    /// </summary>
    [System.Serializable]
    public class Level : IInstantiation
    {
        private const string UNLOCKEDPREFIX = "LEVELUNLOCKED-";

        public string LevelName;
        public string LevelLoadName;
        public float BestRaceTime;
        public int Stars;
        private bool[] starsUnlocked;

        /// <summary>
        /// Kept in PlayerPrefs under LevelName, as CarDetailConfig keeps CarUnlocked.
        /// </summary>
        public bool LevelUnlocked
        {
            get
            {
                return (PlayerPrefs.GetInt(UNLOCKEDPREFIX + LevelName, 0) == 1 ? true : false);
            }
            set
            {
                PlayerPrefs.SetInt(UNLOCKEDPREFIX + LevelName, (value ? 1 : 0));
            }
        }

        public bool[] StarsUnlocked
        {
            get
            {
                return starsUnlocked;
            }
        }

        /// <summary>
        /// At least one star is always used; the flags start cleared.
        /// </summary>
        public void Instantiation()
        {
            if (Stars <= 0)
            {
                Stars = 1;
            }
            starsUnlocked = new bool[Stars];
        }

        /// <summary>
        /// The star is 1-based, as AchievementConfig.UnlockStep; values above Stars are ignored.
        /// </summary>
        public void UnlockStar(int star)
        {
            if (star <= Stars)
                starsUnlocked[star - 1] = true;
        }
    }
}
