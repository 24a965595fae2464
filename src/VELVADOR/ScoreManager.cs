using UnityEngine;
using RacingGameKit;
using UnityEngine.UI;

namespace VELVADOR
{
	public class ScoreManager : MonoBehaviour
	{
		private static ScoreManager instance;
		
		private MessageSystem MessageSystem;
				
		public int ScoreToGetForRaceTime;
		private int currentScore;
		public int CurrentScore {get { return currentScore;}}

		public bool ShowMessageWhenAddScore;

		public Text ScoreText;
		
		// The amount of pickups picked up
		public int AmountScorePickups;
		public int AmountNitroPickups;
		
		private void Awake()
		{
			instance = this;
		}
		
		private void Start ()
		{
			// Fetched in Start because MessageSystem registers itself in Awake. Without it,
			// messages are skipped.
			if (MessageSystem == null)
				MessageSystem = VELVADOR.MessageSystem.GetInstance();
		}
		
		// We keep track of the score, like a pro
		private void UpdateText ()
		{
			Debug.Log("UpdateScoreText: " + currentScore);
			// ScoreText must be assigned, or this throws.
			ScoreText.text = "Score: " + currentScore;
		}
		
		public void Instantiation ()
		{}
		
		// Function to add score to the "database"
		public void AddScore (int score)
		{
			Debug.Log("@Addscore - oldScore: " + currentScore);
			currentScore += score;
			Debug.Log("@Addscore - newScore: " + currentScore);
			
			UpdateText();
		}
		
		public void AddScoreWithMessage (int score, string message)
		{
			AddScore(score);
		
			// Keep in mind that the messagesystem is also set to false!
			if (MessageSystem != null && ShowMessageWhenAddScore == true)
				MessageSystem.ShowMessage(message);
		}
		
		// Ey ey ey... We KNOW that the next function looks like a bomb, but you have to review all of them!
		// Function to add score based on the raceTime
		public void AddScoreForRaceTime (float raceTime, float levelRaceTime)
		{	
			// Each second off the target is worth 3 points. With a target of 1000 and a level time
			// of 60: a race of 70 gives 970, a race of 50 gives 1030.
			float j = 0f;
			float score = ScoreToGetForRaceTime;

			// If we were too slow, decrease the score...
			if (raceTime > levelRaceTime)
			{
				j = raceTime - levelRaceTime;
				score -= (j * 3);
			}
			//  If we we're too fast...
			else if (raceTime <= levelRaceTime)
			{
				j = levelRaceTime - raceTime;
				
				score += (j * 3);
			}
			Debug.Log("Score: " + score + " RaceTime: " + raceTime + " LevelRaceTime: " + levelRaceTime + " Difference: " + j);
			// The cast truncates toward zero. A very slow race yields a negative amount that
			// lowers the score.
			AddScore((int)score);
		}

		public static ScoreManager GetInstance ()
		{
			return instance;
		}
	}
}
