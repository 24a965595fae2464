using UnityEngine;

namespace VELVADOR
{
	public class QuickRace : MonoBehaviour
	{
		public GameManager GameManager;
		public CarManager CarManager;
		public LevelManager LevelManager;
		
		private Level levelToLoad;
		
		/// <summary>
		/// The quick-race car and track must be stored before LoadLevel.
		/// </summary>
		public void ButtonHandler ()
		{
			// Setup GameManager
			GameManager.QuickRaceStarted = true;
			// Setup CarManager
			CarManager.SetCarForQuickRace(ChooseCar());
			// Setup LevelManager
			levelToLoad = ChooseTrack();
			LevelManager.SetLevelForQuickRace(levelToLoad);

			// Just load the Level, everything will work out itself, trust me for heavens sake!
			GameManager.LoadLevel(levelToLoad.LevelLoadName);
		}
		
		/// Choose a random race track
		private Level ChooseTrack ()
		{
			Level[] levels =  LevelManager.GetAllLevels();
			int tracksAmount = levels.Length;
			
			// The integer Random.Range excludes its upper bound, giving 0 to Length-1. An empty
			// array fails at index 0.
			int random = UnityEngine.Random.Range(0, tracksAmount);
			return levels[random];
			
		}

		private int ChooseCar ()
		{
			int carsAmount = CarManager.Cars.Length;
			
			int random = UnityEngine.Random.Range(0, carsAmount);
			
			return random;
		}
	}
}
