/*
 * A ScriptableObject achievement made of Steps steps, each tracked in a bool array that
 * Instantiation creates. Steps are unlocked in order by the parameterless UnlockStep or by 1-based
 * number, and the Unlocked getter latches the unlocked flag once every step is set. Load and Save
 * keep only that latched flag in PlayerPrefs, under Title plus "_" plus the level string, not the
 * individual steps. Instantiation or Reset has to run before steps are unlocked or Unlocked is
 * read, since the private step array starts unset.
 */
using UnityEngine;

namespace VELVADOR
{
    [System.Serializable]
    public class AchievementConfig : ScriptableObject
    {
        public bool Unlocked
        {
            get
            {
                int amount = 0;
                // Example: with Steps 3 and all three steps set, amount reaches 3 on the last pass
                // and unlocked becomes true. With only two set, amount stops at 2 and the stored
                // flag is returned unchanged.
                for (int i = 0; i < Steps; i++)
                {
                    if (stepsUnlocked[i])
                    {
                        amount++;
                    }
                    if (amount == Steps)
                    {
                        // Nothing in the getter sets the flag back to false, so once it is true it
                        // stays true.
                        unlocked = true;
                    }
                }

                return unlocked;
            }
        }

        private int internalCounter;

        private bool[] stepsUnlocked;
        public string Title;
        public string Description;
        public int Steps;
        private bool unlocked;


        public void Instantiation()
        {
            // A zero or negative Steps is raised to 1, so the array always has at least one slot.
            if (Steps <= 0)
            {
                Steps = 1;
            }
            stepsUnlocked = new bool[Steps];
            internalCounter = 0;
        }

        [ContextMenu("UnlockStep")]
        public void UnlockStep()
        {
            // Each call unlocks the next step; once all are unlocked, the counter stays on the last.
            stepsUnlocked[internalCounter] = true;

            if (!Unlocked)
                internalCounter++;
        }

        public void UnlockStep(int step)
        {
            // step is 1-based: with Steps 3, the values 1 to 3 set indexes 0 to 2.
            if (step <= Steps)
                stepsUnlocked[step - 1] = true;
        }

        public void Load(string level)
        {
            // Only values above 0 count as unlocked, and a missing key reads as 0.
            unlocked = (PlayerPrefs.GetInt(Title + "_" + level, 0) > 0 ? true : false);
        }

        public void Save(string level)
        {
            PlayerPrefs.SetInt(Title + "_" + level, (unlocked ? 1 : 0));
        }

        public void Reset()
        {
            // The flag has to be cleared here because the Unlocked getter only ever sets it to
            // true.
            unlocked = false;
            Instantiation();
        }
    }
}
