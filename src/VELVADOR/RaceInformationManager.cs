/*
 * Holds the chosen race mode and race direction in a RaceInformationConfig asset. If none is
 * assigned in the inspector, Awake loads it from Resources. The getters and setters read and write
 * that shared asset directly. GetInstance returns the object whose Awake ran most recently.
 */
using UnityEngine;
using PandoraEngine;

namespace VELVADOR
{
	public class RaceInformationManager : MonoBehaviour, IInstantiation
	{
		private static RaceInformationManager instance;
		
		public RaceInformationConfig Config;
		
		private readonly string CONFIGPREFIX = "RaceInformationConfig";
		
		private void Awake()
		{
			instance = this;
			
			if (Config == null)
				Config = (RaceInformationConfig)Resources.Load(CONFIGPREFIX);
		}
		
		/// <summary>
		/// Empty body that only satisfies the IInstantiation interface.
		/// </summary>
		public void Instantiation ()
		{}
		
		public GameMode GetRaceMode ()
		{
			return Config.Mode;
		}
		
		// Called from the RaceMenu (Race Mode Tab)
		public void SetGameMode (GameMode mode)
		{
			Config.Mode = mode;
		}
		
		public RaceDirection GetRaceDirection ()
		{
			return Config.Direction;
		}
		
		// Called from the RaceMenu (Race Direction Tab)
		public void SetRaceDirection (RaceDirection direction)
		{
			Config.Direction = direction;
		}
		
		public void QuickRace ()
		{
		}
		
		private void SetQuickRace (bool b)
		{
			Config.QuickRace = b;
		}
	
		public static RaceInformationManager GetInstance()
		{
			return instance;
		}
	}
}
