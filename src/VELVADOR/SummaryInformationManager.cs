/*
 * Collects the end-of-race summary in a SummaryInformationConfig asset loaded from Resources in
 * Awake. The setters overwrite fields on that asset, and GetConfig returns the asset object
 * itself.
 */
using PandoraEngine;
using UnityEngine;

namespace VELVADOR
{
	public class SummaryInformationManager : MonoBehaviour
	{
		private static SummaryInformationManager instance;
		private SummaryInformationConfig Config;
		
		private readonly string CONFIGPREFIX = "SummaryInformationConfig";
		
		private void Awake()
		{
			instance = this;
			
			// Load the config if it's not defined yet... That's the name DUDEEEE!
			if (Config == null)
				Config = (SummaryInformationConfig)Resources.Load(CONFIGPREFIX);
		}
		
		public void ResetConfig ()
		{
			Config.Reset();
		}
		
		public void SetAchievements (AchievementConfig[] achievements)
		{
			// Stores the caller's array reference, so later changes to that array show through the
			// config.
			Config.Achievements = achievements;
		}
		
		public void SetPlayerDetails (float playerStanding, float playerHighestSpeed, float playerBestTime)
		{
			Config.PlayerStanding = playerStanding;
			Config.PlayerHighestSpeed = playerHighestSpeed;
			Config.PlayerBestTime = playerBestTime;
		}
		
		public void SetScore (int finalScore, int scorePickups, int usedCarBonus, int scoreForPickups)
		{
			Config.FinalScore = finalScore;
			Config.ScorePickupsAmount = scorePickups;
			Config.UsedCarBonus = usedCarBonus;
			Config.ScoreForPickups = scoreForPickups;
		}
		
		public void SetRaceTimeScore (int raceTimeScore, int raceTimeBonus)
		{
			Config.RaceTimeScore = raceTimeScore;
			Config.RaceTimeBonus = raceTimeBonus;
		}
		
		public SummaryInformationConfig GetConfig ()
		{
			// Readers get the same object the setters write to, so they see any values written
			// after the call.
			return Config;
		}
		
		public static SummaryInformationManager GetInstance ()
		{
			return instance;
		}
	}
}
