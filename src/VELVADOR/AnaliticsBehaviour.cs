/*
 * On start, takes the LevelManager singleton into the public field and reads the current level
 * number. It then sends a "Start" event under a "Level: N" category, and RaceLost later sends
 * "Lost" under the same category. Events are sent only while IsEnabled is set.
 */
using UnityEngine;

namespace VELVADOR
{
    public class AnaliticsBehaviour : MonoBehaviour
    {
        public LevelManager LevelManager;
        public bool IsEnabled;
        private int currentLevel;

        private void Start()
        {
            LevelManager = LevelManager.GetInstance();
            // The level number is read once here, so RaceLost reports the level that was current
            // at start.
            currentLevel = LevelManager.GetCurrentLevelNr();

            SendEventToAnalitics("Level: " + currentLevel, "Start");
        }

        private void SendEventToAnalitics(string catorgory, string action)
        {
            if (IsEnabled)
                Analytics.gua.sendEventHit(catorgory, action, null, -1);
        }


        public void RaceLost()
        {
            SendEventToAnalitics("Level: " + currentLevel, "Lost");
        }
    }
}
