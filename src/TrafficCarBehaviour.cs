/*
 * Drives a car along a waypoint list, turning toward each point and moving at a speed redrawn
 * every frame until it passes the last point or touches a trigger. SetWaypoints and the setters
 * must run before Instantiation. Instantiation either starts from the nearest waypoint or, for an
 * empty list, disables the component.
 */
using UnityEngine;

public class TrafficCarBehaviour : MonoBehaviour
{
    public Transform[] Waypoints;

    private bool canDrive;
    private int currentWaypoint;
    private int maxWaypoint;
    private float curTime;
    private float driveLineOffset;
    private float driveSpeedOffset;
    private float driveSpeed = 4;

    public void Instantiation()
    {
        maxWaypoint = Waypoints.Length;
        if(maxWaypoint == 0)
        {
            canDrive = false;
            this.enabled = false;
        }
        else
        {
            canDrive = true;
            currentWaypoint = GetClosestPoint();
        }
    }

    public void DriveSpeedOffset(float offset, float normalSpeed)
    {
        driveSpeedOffset = offset;
        driveSpeed = normalSpeed;
    }
	
    public void DriveLaneOffset(float offset)
    {
        driveLineOffset = offset;
    }
	
    public void SetWaypoints(Transform[] waypoints)
    {
        Waypoints = waypoints;
    }

    private void Update()
    {
        if (canDrive)
        {
            if (currentWaypoint < maxWaypoint)
                Drive();
            else
                canDrive = false;
        }
    }

    private void Drive()
    {
        Vector3 waypointPos = Waypoints[currentWaypoint].position;
        // Flattening the target to the car's own height keeps the car from tilting toward raised
        // waypoints.
        waypointPos.y = this.transform.position.y;

        Vector3 direction = waypointPos - this.transform.position;

        // Within half a unit the car switches to the next waypoint and does not move that frame.
        if(direction.magnitude < 0.5f)
        {
            currentWaypoint++;
        }
        else
        {
            Quaternion desiredRot = Quaternion.LookRotation(waypointPos - this.transform.position);
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, desiredRot, Time.deltaTime);
            // The speed is a random value from driveSpeed to driveSpeed plus the offset, e.g. 4 to
            // 6 with an offset of 2.
            this.transform.Translate(direction.normalized * Random.Range(driveSpeed, driveSpeed + driveSpeedOffset) * Time.deltaTime, Space.World);
        }
    }

    private int GetClosestPoint()
    {
        int point = 0;
        float distance = Vector3.Distance(this.transform.position, Waypoints[0].position);

        for (int i = 0; i < Waypoints.Length; i++)
        {
            float newDistance = Vector3.Distance(this.transform.position, Waypoints[i].position);
            if (newDistance < distance)
            {
                point = i;
                distance = newDistance;
            }
        }

        return point;
    }

    private void OnTriggerEnter()
    {
        // Any trigger contact stops the car, and nothing in this class starts it again.
        canDrive = false;
    }
}
