using System.Collections.Generic;
using RacingGameKit;
using UnityEngine;

namespace VELVADOR
{
    /// <summary>
    /// Collects the checkpoints the player passes at SpeedToCheck or faster.
    /// </summary>
    public class CheckPointManager : MonoBehaviour
    {
        private static CheckPointManager instance;

        /// <summary>
        /// In km/h.
        /// </summary>
        public float SpeedToCheck = 100f;

        private Rigidbody playerRB;
        private Racer_Detail playerDetail;
        private CheckPointBehaviour[] checkPoints;
        private List<int> passedAtSpeed = new List<int>();

        /// <summary>
        /// True once every checkpoint under this object was passed fast enough.
        /// </summary>
        public bool PassedCheckpointsAtCertainSpeed
        {
            get
            {
                foreach (CheckPointBehaviour checkPoint in checkPoints)
                {
                    if (!passedAtSpeed.Contains(checkPoint.Id))
                        return false;
                }
                return checkPoints.Length > 0;
            }
        }

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            checkPoints = GetComponentsInChildren<CheckPointBehaviour>();
        }

        public void SetPlayerRB(Rigidbody rb)
        {
            playerRB = rb;
        }

        public void SetPlayerDetail(Racer_Detail detail)
        {
            playerDetail = detail;
        }

        public void PassedCheckpoint(int id)
        {
            // Velocity in m/s times 3.6 gives km/h.
            if (playerRB.velocity.magnitude * 3.6f >= SpeedToCheck && !passedAtSpeed.Contains(id))
            {
                passedAtSpeed.Add(id);
            }
        }

        public static CheckPointManager GetInstance()
        {
            return instance;
        }
    }
}
