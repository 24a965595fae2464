/*
 * A checkpoint trigger. On start it looks up the CheckPointManager singleton. When a collider
 * enters whose grandparent has a tag containing "Player", it reports its Id through
 * PassedCheckpoint. Both entering and exiting are logged.
 */
using UnityEngine;

namespace VELVADOR
{
    public class CheckPointBehaviour : MonoBehaviour
    {
        private CheckPointManager Manager;
        public int Id;


        #region MonoBehavior

        private void Start()
        {
            // OnTriggerEnter depends on this lookup, since Manager is set only here.
            Manager = CheckPointManager.GetInstance();
        }

        void OnTriggerEnter(Collider other)
        {
            Debug.Log("Checkpoint: " + name + " entered!");

            // Checks the tag two levels above the collider; a collider without a grandparent is not the player's.
            if (other.transform.parent != null && other.transform.parent.parent != null && other.transform.parent.parent.tag.Contains("Player"))
            {
                // Contains rather than equality, so any tag with "Player" in it counts.
                Manager.PassedCheckpoint(Id);
            }
        }

        void OnTriggerExit()
        {
            Debug.Log("Checkpoint: " + name + " exit!");
        }

        #endregion

        #region PublicMethods



        #endregion

        #region PrivateMethods



        #endregion
    }
}
