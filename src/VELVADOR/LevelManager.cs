using System;
using PandoraEngine;
using UnityEngine;

namespace VELVADOR
{
	/// <summary>
	/// Singleton for level progress. Level data and the current index are read from and written to
	/// the config loaded from Resources, not kept on this component.
	/// </summary>
	public class LevelManager : MonoBehaviour, IInstantiation
	{
		private static LevelManager instance;
		
		private readonly string CONFIGPREFIX = "LevelManagerConfig";
		private LevelManagerConfig Config;
		private Level currentLevel;
		private GameMode mode;
		
		public RaceInformationManager RaceInformationManager;
		public GameManager GameManager;
		public int MaxStarsPerLevel = 5;
			
		private int maxLevels;
		private int maxModes;
		private int curGameMode;
		private int curLvl;
		
		private bool normalDirection;
		
		private void Awake()
		{
			instance = this;
			
			// The config is loaded only when none is assigned. The next line assumes the resource
			// exists and has at least one level; otherwise it throws.
			if (Config == null)
					Config = (LevelManagerConfig)Resources.Load(CONFIGPREFIX);
			
			// Always on the begin of the game, unlock FIRST level!
			Config.Levels[0].LevelUnlocked = true;
		}
		
		private void Start()
		{
			Instantiation();
		}
		
		public void Instantiation ()
		{				
			for (int i = 0; i < Config.Levels.Length; i++)
			{
				Config.Levels[i].Instantiation();
			}
			
			// Maps the stored mode to the index that NextGameMode and PrevGameMode use: SPRINT 0,
			// TIMEATTACK 1, SPEEDTRAP 2. Any other mode leaves the index at its default of 0.
			mode = GetRaceMode();
			// Save the first game mode, these ifs make sure that Prev- and NextGameMode works well!
			switch (mode)
			{
				case GameMode.SPRINT:
					curGameMode = 0;
					break;
				case GameMode.TIMEATTACK:
					curGameMode = 1;
					break;
				case GameMode.SPEEDTRAP:
					curGameMode = 2;
					break;
			}
			
			// maxLevels and maxModes hold the highest valid index, not a count. With 4 levels,
			// maxLevels is 3.
			maxLevels = Config.Levels.Length - 1;
			// This must match the last case of the mode switches below.
			maxModes = 2;
			// curLvl mirrors Config.CurrentLevel. Every browsing method writes it back so the two
			// stay equal.
			curLvl = Config.CurrentLevel;
			currentLevel = Config.Levels[Config.CurrentLevel];
			
			normalDirection = GetRaceDirection() == RaceDirection.NORMAL ? true : false;
		}
		
		#region Level Handlers
		public void SetLevelForQuickRace (Level lvl)
		{				
			Config.QuickRaceLevel = lvl;
		}
		
		/// <summary>
		/// Unlocks the level after Config.CurrentLevel. Does nothing on the last level or for a
		/// negative index.
		/// </summary>
		public void UnlockNextLevel ()
		{
			int i = Config.CurrentLevel;
			if (i < Config.Levels.Length - 1 && i >= 0)
			{
				i++;
				
				Config.Levels[i].LevelUnlocked = true;
			}
		}
		
		public void UnlockLevel (int i)
		{
			if (i < 0 || i >= Config.Levels.Length)
				return;
					
			Config.Levels[i].LevelUnlocked = true;
		}
		
		public Level GetLevelForQuickRace ()
		{
			return Config.QuickRaceLevel;	
		}
		
		public bool CheckForLastLevel ()
		{
			// If the current level is the last level, return true;
			if (curLvl == Config.Levels.Length - 1)
				return true;
			// Else if the current level is lower then the last lelvel, return false
			else if (curLvl < Config.Levels.Length - 1)
				return false;
			
			return false;
		}
		
		/// <summary>
		/// Returns the unlocked flag of level i. Out-of-range indices read as false.
		/// </summary>
		public bool GetLockedState (int i)
		{
			if (i < 0 || i >= Config.Levels.Length)
				return false;
			
			return Config.Levels[i].LevelUnlocked;
		}
		
		// This function serves for showing the right locked state at the right level...
		public bool GetCurrentLevelLockedState ()
		{				
			return Config.Levels[Config.CurrentLevel].LevelUnlocked;
		}
		
		// This function gets called to get the current level.
		// @Return: int i -> the current Level Attribute dude...
		public int GetCurrentLevelNr () 
		{
			return Config.CurrentLevel;
		}
		
		public Level GetCurrentLevel ()
		{
			return Config.Levels[Config.CurrentLevel];	
		}
		
		public void UnlockStar (int i)
		{
			Config.Levels[Config.CurrentLevel].UnlockStar(i);
		}
		
		public Level[] GetAllLevels ()
		{
			return Config.Levels;
		}
		
		public void PlayLevel ()
		{
			GameManager.LoadLevel(GetCurrentLevel().LevelLoadName);
		}
		
		/// <summary>
		/// Uses curLvl, so it follows the browsed level. On the last level nothing advances or
		/// loads.
		/// </summary>
		public void LoadNextLevel ()
		{
			if (curLvl < maxLevels)
			{
				curLvl++;
					
				Config.CurrentLevel = curLvl;
				currentLevel = Config.Levels[Config.CurrentLevel];
				GameManager.LoadLevel(currentLevel.LevelLoadName);		
			}
		}
		
		// These function are for browsing levels in the level choosing screen. Called from: LevelChooser Script
		public void NextLevel () /// Browse though all levels (forward)
		{
			// Wraps forward. With 4 levels, browsing goes 2, 3, 0.
			if (curLvl < maxLevels)
			{
				curLvl++;
			}
			
			else if (curLvl >= maxLevels)
			{
				curLvl = 0;
			}
			
			// Only selects the level. PlayLevel and GetCurrentLevel read Config.CurrentLevel, so
			// this write is what they pick up.
			Config.CurrentLevel = curLvl;
		}
		
		public void PrevLevel () /// Browse though all levels (backward)
		{
			// Wraps backward: from 0 to maxLevels.
			if (curLvl > 0)
			{
				curLvl--;
			}
			
			else if (curLvl <= 0)
			{
				curLvl = maxLevels;
			}
			
			Config.CurrentLevel = curLvl;
		}
		#endregion
		
		#region Race Mode Handlers
		/// <summary>
		/// Cycles 0, 1, 2, 0 and pushes the matching mode. The case order must match the switch in
		/// Instantiation.
		/// </summary>
		public void NextGameMode ()
		{
			// If we're not the last mode, allow to switch game mode!
			if (curGameMode < maxModes)
			{
				curGameMode++;
			}
			// Switch game mode back to the begin if we're at the end!
			else if (curGameMode >= maxModes)
			{
				curGameMode = 0;
			}
			
			switch (curGameMode)
			{
				case 0:
					RaceInformationManager.SetGameMode(GameMode.SPRINT);
					break;
				case 1:
					RaceInformationManager.SetGameMode(GameMode.TIMEATTACK);
					break;
				case 2:
					RaceInformationManager.SetGameMode(GameMode.SPEEDTRAP);
					break;
			}
		}
		
		/// <summary>
		/// Cycles 2, 1, 0, 2, the reverse of NextGameMode.
		/// </summary>
		public void PrevGameMode ()
		{
			// If we're not the first mode, allow to switch with the int, else setup the max int!
			if (curGameMode > 0)
			{
				curGameMode--;
			}
			// Switch to the last game mode, if we're at the beginning!
			else if (curGameMode <= 0)
			{
				curGameMode = maxModes;
			}
			
			switch (curGameMode)
			{
				case 0:
					RaceInformationManager.SetGameMode(GameMode.SPRINT);
					break;
				case 1:
					RaceInformationManager.SetGameMode(GameMode.TIMEATTACK);
					break;
				case 2:
					RaceInformationManager.SetGameMode(GameMode.SPEEDTRAP);
					break;
			}
		}
			
		// Returns the current RaceMode (enum)
		public GameMode GetRaceMode ()
		{
			return RaceInformationManager.GetRaceMode();
		}
		#endregion
		
		#region Race Direction Handlers
		public RaceDirection GetRaceDirection ()
		{
			return RaceInformationManager.GetRaceDirection();
		}
		
		public void NextRaceDirection ()
		{
			// Only two directions exist, so next and previous both just flip the flag.
			normalDirection = !normalDirection;
			ChooseRaceDirection(normalDirection);	
		}
		
		public void PrevRaceDirection ()
		{
			normalDirection = !normalDirection;
			ChooseRaceDirection(normalDirection);
		}
		
		public void ChooseRaceDirection (bool normal)
		{
			// Goes through the static instance, not the field. Does nothing if no instance has run
			// Awake yet.
			RaceInformationManager rInt = RaceInformationManager.GetInstance();
			
			if (rInt == null)
				return;
			
			if (normal)
				rInt.SetRaceDirection(RaceDirection.NORMAL);
			else
				rInt.SetRaceDirection(RaceDirection.REVERSE);
		}
		#endregion
		
		public static LevelManager GetInstance()
		{
			return instance;
		}
	}
}
