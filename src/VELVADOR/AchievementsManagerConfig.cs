/*
 * A ScriptableObject listing AchievementConfig assets. Instantiation prepares the step array of
 * each one, GetAchievement returns the first whose Title matches or null if none does, and
 * GetAllAchievements returns the array itself rather than a copy.
 */
using UnityEngine;

namespace VELVADOR
{
    public class AchievementsManagerConfig : ScriptableObject
    {
        public AchievementConfig[] Achievements;

        public void Instantiation()
        {
            for (int i = 0; i < Achievements.Length; i++)
            {
                Achievements[i].Instantiation();
            }
        }

        public AchievementConfig GetAchievement(string title)
        {
            for (int i = 0; i < Achievements.Length; i++)
            {
                if (Achievements[i].Title == title)
                {
                    return Achievements[i];
                }
            }
            return null;
        }

        public AchievementConfig[] GetAllAchievements()
        {
            return Achievements;
        }
    }
}
