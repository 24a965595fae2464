using RacingGameKit;
using UnityEngine;

namespace VELVADOR
{
	public class PauzeMenu : MonoBehaviour
	{
		private bool pausedState;
	
		public RaceUIMobileSample UI;
		public GameManager GameManager;
		public Race_Manager RaceManager;
		public GameObject PauseMenuGO;

		/// <summary>
		/// Time.timeScale 0 also halts coroutines that count down with Time.deltaTime.
		/// </summary>
		public void SwitchPauseState ()
		{
			pausedState = !pausedState;
		
			Time.timeScale = pausedState ? 0F : 1F;

			PauseMenuGO.SetActive(pausedState);
			
			// If the race hasn't started yet, show the Image Countdown
			if (!RaceManager.IsRaceStarted)
				UI._ShowImageCountdown = !pausedState;
		}
		
		public void ReturnToMainMenu ()
		{
			// Time is restored before leaving so the next scene does not start frozen.
			Time.timeScale = 1F;
			
			GameManager.ReturnToMainMenu();
		}

		public void ReturnToGarage()
		{
			Time.timeScale = 1F;

			GameManager.ReturnToGarage();
		}
		
		public void ResetLevel ()
		{
			Time.timeScale = 1F;
			
			// Reloads the current scene by name after restoring normal time.
			GameManager.LoadLevel(Application.loadedLevelName);
		}
		
		public void ToggleMusic ()
		{
			if (CarRadio.GetInstance() != null)
			{
				// Music and car sounds toggle together, only when a CarRadio exists.
				CarRadio.GetInstance().SwitchMusicState();
			
				// Set the car sounds active state (the off state should be obvious)
				RaceManager.GameAudioComponent.MuteAllSounds = !RaceManager.GameAudioComponent.MuteAllSounds;
			}
		}
	}
}
