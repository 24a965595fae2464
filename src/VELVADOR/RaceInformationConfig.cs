/*
 * A ScriptableObject holding the race's mode, its direction and whether it is a quick race.
 */
using UnityEngine;

namespace VELVADOR
{
    public class RaceInformationConfig : ScriptableObject
    {
        public GameMode Mode;

        public RaceDirection Direction;

        public bool QuickRace;

        public void ResetInformation()
        {
        }

    }
}
