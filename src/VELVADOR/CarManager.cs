using UnityEngine;

namespace VELVADOR
{
	/// <summary>
	/// Holds the cars from CarManagerConfig: the selected one and the one for a quick race.
	/// </summary>
	public class CarManager : MonoBehaviour
	{
		private readonly string CONFIGPREFIX = "CarManagerConfig";
		private CarManagerConfig Config;
		
		public CarDetailConfig[] Cars
		{
			get { return Config.Cars; }
		}
		
		public CarDetailConfig CurrentSelectedCar
		{
			get { return Config.CurrentSelectedCar; }
		}
		
		private void Awake()
		{
			if (Config == null)
				Config = (CarManagerConfig)Resources.Load(CONFIGPREFIX);
			
			// Until a car is chosen, the first one is selected.
			if (Config.CurrentSelectedCar == null)
				Config.CurrentSelectedCar = Config.Cars[0];
		}
		
		public CarDetailConfig GetCarForQuickRace ()
		{
			return Config.CarForQuickRace;
		}
		
		public void SetCarForQuickRace (int i)
		{
			Config.CarForQuickRace = Config.Cars[i];
		}
		
		public int GetUsedCarBonusScore ()
		{
			return Config.UsedCarBonusScore;
		}
	}
}
