/*
 * A ScriptableObject listing the levels and the quick-race level. CurrentLevel reads and writes
 * PlayerPrefs under a fixed key, giving 0 when the key is unset.
 */
using UnityEngine;

namespace VELVADOR
{
    public class LevelManagerConfig : ScriptableObject
    {
        public Level[] Levels;

        public Level QuickRaceLevel;

        readonly string CURRENTLEVELCONFIG = "CURRENTLEVELPREFIX";

        public int CurrentLevel
        {
            get
            {
                return PlayerPrefs.GetInt(CURRENTLEVELCONFIG, 0);
            }
            set
            {
                // The value is stored at once, with no range check against the length of Levels.
                PlayerPrefs.SetInt(CURRENTLEVELCONFIG, value);
            }
        }
    }
}
