/*
 * A ScriptableObject describing one car: its name, bonus, star cost and the prefabs used for
 * selection, player and AI. Its unlock state is not kept in the asset but in PlayerPrefs, under
 * "CARUNLOCKED-" plus CarName, stored as 1 or 0.
 */
using UnityEngine;

namespace VELVADOR
{
    public class CarDetailConfig : ScriptableObject
    {
        public bool CarUnlocked
        {
            get
            {
                // Only the value 1 counts as unlocked; a missing key reads as 0.
                return (PlayerPrefs.GetInt("CARUNLOCKED-" + CarName, 0) == 1 ? true : false);
            }
            set
            {
                PlayerPrefs.SetInt("CARUNLOCKED-" + CarName, (value ? 1 : 0));
            }
        }

        public bool FirstCar;


        public string CarName;

        public int UsedCarBonus;

        public int StarsNeedForUnlock;

        /// <summary>
        /// Drag prefab for player
        /// </summary>
        public GameObject CarSelectionPrefab;

        /// <summary>
        /// Player prefab
        /// </summary>
        public GameObject PlayerPrefab;

        /// <summary>
        /// AI prefab
        /// </summary>
        public GameObject AIPrefab;
    }
}
