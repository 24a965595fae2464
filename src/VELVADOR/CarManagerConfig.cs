/*
 * A ScriptableObject holding the car list, the quick-race car, the selected car and a bonus score.
 */
using UnityEngine;

namespace VELVADOR
{
    public class CarManagerConfig : ScriptableObject
    {
        public CarDetailConfig[] Cars;
        public CarDetailConfig CarForQuickRace;

        public CarDetailConfig CurrentSelectedCar;

        public int UsedCarBonusScore = 1000;
    }
}
