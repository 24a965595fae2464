using UnityEngine;

namespace VELVADOR
{
    /// <summary>
    /// The loading screen: loads the level that StaticLoader holds. On a restart it stays over that load
    /// until RacingGameKitPusher removes it.
    /// </summary>
    public class LoadingFromLevel : MonoBehaviour
    {
        private static LoadingFromLevel instance;

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            if (StaticLoader.RestartLevel)
                DontDestroyOnLoad(this);

            Application.LoadLevel(StaticLoader.RetrieveLoadingLevel());
        }

        public void DestroyLoading()
        {
            Destroy(gameObject);
        }

        public static LoadingFromLevel GetInstance()
        {
            return instance;
        }
    }
}
