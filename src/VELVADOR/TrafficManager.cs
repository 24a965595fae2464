/*
 * At Start, gives the shared waypoints and speed settings to the TrafficCarBehaviour on each
 * listed car. Each car's Instantiation is called last so that it starts from the values already
 * set.
 */
using UnityEngine;

namespace VELVADOR
{
    public class TrafficManager : MonoBehaviour
    {
        public Transform[] Waypoints;
        public GameObject[] Cars;
        public float NormalDriveSpeed;
        public float DriveLineOffset;
        public float DriveSpeedOffset;

        private TrafficCarBehaviour[] cars;

        private void Start()
        {
            GetAllCars();
        }

        private void GetAllCars()
        {
            // If there are no cars or no waypoints, the manager disables itself and configures
            // nothing.
            if (Cars == null || Cars.Length <= 0 || Waypoints == null || Waypoints.Length <= 0)
      		{
         		this.enabled = false;
            	return;
            }

            cars = new TrafficCarBehaviour[Cars.Length];

            for (int i = 0; i < Cars.Length; i++)
            {
                // Each listed object must carry a TrafficCarBehaviour component.
                cars[i] = Cars[i].GetComponent<TrafficCarBehaviour>();
                cars[i].SetWaypoints(Waypoints);
                cars[i].DriveSpeedOffset(DriveSpeedOffset, NormalDriveSpeed);
                cars[i].DriveLaneOffset(DriveLineOffset);
                cars[i].Instantiation();
            }
        }
    }
}
