/*
 * Holds an AchievementConfig given through SetConfig; CheckForUnlocked reads its Unlocked flag, so
 * SetConfig must be called first.
 */
using UnityEngine;

namespace VELVADOR
{
    public class Achievement : MonoBehaviour
    {
        public Animation anim;
        private AchievementConfig config;


        private void Start()
        {

        }

        public void SetConfig(AchievementConfig c)
        {
            config = c;
        }

        public void CheckForUnlocked()
        {
            if (config.Unlocked)
            {
            }
        }

    }
}
