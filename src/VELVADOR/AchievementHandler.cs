using UnityEngine;
using UnityEngine.UI;

namespace VELVADOR
{
    /// <summary>
    /// Shows the star for one achievement when AchievementsManager reports that Id as unlocked.
    /// </summary>
    public class AchievementHandler : MonoBehaviour
    {
        public AchievementsManager Manager;
        private AchievementConfig config;

        /// <summary>
        /// Here set the id for this achievement
        /// </summary>
        public string Id;

        /// <summary>
        /// Icon of the achievement - animate this element to show player that achievement is unlocked
        /// </summary>
        public Image Icon;

        /// <summary>
        /// Star - animate this element to show player that achievement is unlocked
        /// </summary>
        public Image star;

        private void Awake()
        {

        }

        private void Start()
        {
        }

        /// <summary>
        /// Subscribes on enable and unsubscribes on disable, so the static event never keeps a
        /// reference to a disabled or destroyed handler.
        /// </summary>
        private void OnEnable()
        {
            AchievementsManager.OnUnlocked += HandleOnUnlocked;
        }

        private void OnDisable()
        {
            AchievementsManager.OnUnlocked -= HandleOnUnlocked;
        }

        private void HandleOnUnlocked(string id)
        {
            // Every handler gets every unlock event, so only the handler whose Id matches exactly
            // reacts.
            if (Id == id)
            {
                star.enabled = true;
            }
        }
    }
}
