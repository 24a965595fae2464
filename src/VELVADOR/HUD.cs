/*
 * Writes the player's standing as "Position: standing/count" into PositionText every frame. Update
 * does nothing until both the player's detail and the racer list have been given.
 */
using System.Collections.Generic;
using RacingGameKit;
using UnityEngine;
using UnityEngine.UI;

namespace VELVADOR
{
    /// <summary>
    /// Shows the player's standing among the racers.
    /// </summary>
    public class HUD : MonoBehaviour
    {
        public Text PositionText;

        private Racer_Detail playerDetail;
        private List<Racer_Detail> racers;

        public void SetPlayerDetail(Racer_Detail detail)
        {
            playerDetail = detail;
        }

        public void SetRacerList(List<Racer_Detail> racerList)
        {
            racers = racerList;
        }

        void Update()
        {
            if (playerDetail == null || racers == null)
                return;

            // The count is read from the stored list on each frame, e.g. standing 1 among 2 racers
            // shows "Position: 1/2".
            PositionText.text = "Position: " + playerDetail.RacerStanding + "/" + racers.Count;
        }
    }
}
