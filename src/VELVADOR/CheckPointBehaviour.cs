using UnityEngine;

namespace VELVADOR
{
    /// <summary>
    /// Reports its Id to the CheckPointManager when the player's car enters the trigger.
    /// </summary>
    public class CheckPointBehaviour : MonoBehaviour
    {
        private CheckPointManager Manager;
        public int Id;


        #region MonoBehavior

        private void Start()
        {
            Manager = CheckPointManager.GetInstance();
        }

        void OnTriggerEnter(Collider other)
        {
            Debug.Log("Checkpoint: " + name + " entered!");

            // Checks the tag two levels above the collider, so the collider must have a parent and
            // a grandparent, or this throws.
            if (other.transform.parent.parent.tag.Contains("Player"))
            {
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
