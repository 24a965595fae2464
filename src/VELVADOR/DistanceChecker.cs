/*
 * Pairs transforms with a distance value. SetDistanceObjects wraps each given transform in a new
 * DistanceObject, stores the target and turns the checker on. Update returns at once while the
 * checker is off.
 */
using UnityEngine;

namespace VELVADOR
{
    [System.Serializable]
    public class DistanceObject
    {
        public Transform ObjectTransform;
        public float Distance;
    }

    public class DistanceChecker : MonoBehaviour
    {
        DistanceObject[] ObjectsToCheck;

        Transform Target;

        bool isEnabled;

        void SetEnabled(bool b)
        {
            isEnabled = b;
        }

        public void SetDistanceObjects(Transform[] objects, Transform target)
        {
            // When objects is null, the earlier objects, target and enabled state are left as they
            // were.
            if (objects == null || objects.Length < 0)
            {
                return;
            }

            Target = target;

            // Each call replaces the whole array, so objects passed in earlier calls are dropped.
            ObjectsToCheck = new DistanceObject[objects.Length];

            for (int i = 0; i < objects.Length; i++)
            {
                // Distance keeps its default of 0 for each new entry.
                ObjectsToCheck[i] = new DistanceObject();
                ObjectsToCheck[i].ObjectTransform = objects[i];
            }

            SetEnabled(true);
        }

        // Update is called once per frame
        void Update()
        {
            if (!isEnabled)
            {
                return;
            }


        }
    }
}
