using UnityEngine;

namespace VELVADOR
{
	/// <summary>
	/// Unlocks the achievements of AchievementsManagerConfig, saves them per level and tells the handlers.
	/// </summary>
	public class AchievementsManager : MonoBehaviour
	{
		private readonly string CONFIGPREFIX = "AchievementsManagerConfig";
		private AchievementsManagerConfig Config;
		
		public delegate void AchievementUnlocked (string id);
		public static event AchievementUnlocked OnUnlocked;
		
		public AchievementConfig[] Achievements
		{
			get { return Config.GetAllAchievements(); }
		}
		
		private void Awake()
		{
			if (Config == null)
				Config = (AchievementsManagerConfig)Resources.Load(CONFIGPREFIX);
			
			Config.Instantiation();
			
			// Each race starts with no achievement unlocked.
			for (int i = 0; i < Config.Achievements.Length; i++)
				Config.Achievements[i].Reset();
		}
		
		public void Unlock (string title, string level)
		{
			AchievementConfig achievement = Config.GetAchievement(title);
			
			achievement.UnlockStep();
			
			if (achievement.Unlocked)
			{
				achievement.Save(level);
				
				if (OnUnlocked != null)
					OnUnlocked(title);
			}
		}
	}
}
