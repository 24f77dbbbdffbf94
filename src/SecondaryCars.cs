/*
 * Drives a background car around a looping waypoint list with its own wheel colliders and limits.
 * Each Update steers toward the current waypoint and applies rear torque capped by topSpeed.
 * Revers may then flip the steer angle just computed. A car under 1 unit/s for waitforRotate
 * seconds is handed to GameTools.Respawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class SecondaryCars : MonoBehaviour
{
    public List<Transform> path;
    public PathScript pathGroup;
    public WheelCollider wheelFL;
    public WheelCollider wheelFR;
    public WheelCollider wheelRL;
    public WheelCollider wheelRR;

    public int currentPathObject;
    public Vector3 centerOfMass;

    public float maxSteer = 15f;
    public float distance = 20f;
    public float maxTorque = 50f;
    public float decellerationSpeed = 10f;

    public float currentSpeed;
    public float topSpeed;
    public float waitSeconds;
    private float timer;
    
    public float waitToReverse = 2f;
    public float reverseFor = 1.5f;
    public float waitforRotate = 3f;
    
    public bool reversing;
    public float  reverseCounter = 0;
    public float  rotateTimer = 0;

    void Start()
    {
        rigidbody.centerOfMass = centerOfMass;
        // The list is taken from pathGroup at Start, replacing any inspector value.
        path = pathGroup.path;
        timer = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        GetSteer();
        Move();
        Revers();

        if (rigidbody.velocity.magnitude < 1)
        {
            rotateTimer += Time.deltaTime;
        }
        else
        {
            rotateTimer = 0;
        }
        if (rotateTimer >= waitforRotate)
        {
            rotateTimer = 0;
            StartCoroutine(GameTools.Respawn(transform));
        }
    }

    private void Move()
    {
        // Same speed estimate as the other cars: radius 0.4 at 500 rpm gives 72, then rounded.
        currentSpeed = 6 * wheelRL.radius * wheelRL.rpm * .06f;
        currentSpeed = Mathf.Round(currentSpeed);

        if (currentSpeed <= topSpeed)
        {
            Accelerate();
        }
        else
        {
            BreakACar(decellerationSpeed);
        }
    }

    public void BreakACar(float breakSpeed)
    {
        wheelRL.brakeTorque = breakSpeed;
        wheelRR.brakeTorque = breakSpeed;
        wheelRL.motorTorque = 0f;
        wheelRR.motorTorque = 0f;
    }

    public void Accelerate()
    {
        wheelRL.brakeTorque = 0f;
        wheelRR.brakeTorque = 0f;
        if (!reversing)
        {
            wheelRL.motorTorque = maxTorque;
            wheelRR.motorTorque = maxTorque;
        }
        else
        {
            wheelRL.motorTorque = -maxTorque;
            wheelRR.motorTorque = -maxTorque;
        }
    }

    private void GetSteer()
    {
        Vector3 relativeVector = transform.InverseTransformPoint(path[currentPathObject].position);
        // x / magnitude is the sine of the bearing, which keeps newSteer within plus or minus
        // maxSteer.
        float newSteer = maxSteer * (relativeVector.x / relativeVector.magnitude);


        wheelFL.steerAngle = newSteer * 1.5f;
        wheelFR.steerAngle = newSteer * 1.5f;

        if (relativeVector.magnitude <= distance)
        {
            currentPathObject++;
            // cIndex is set before the wrap, so PathScript highlights the sphere of the waypoint
            // just reached. After the last waypoint it equals path.Count and nothing is
            // highlighted.
            pathGroup.cIndex = currentPathObject;
            if (currentPathObject >= path.Count)
            {
                currentPathObject = 0;
            }
        }
    }

    private void Revers()
    {
        // After waitToReverse seconds stuck, the car reverses for reverseFor seconds.
        // reverseCounter times both phases and is zeroed at each switch.
        if (rigidbody.velocity.magnitude < 1 && !reversing)
        {
            reverseCounter += Time.deltaTime;
            if (reverseCounter >= waitToReverse)
            {
                reverseCounter = 0;
                reversing = true;
            }
        }
        else if (!reversing)
        {
            reverseCounter = 0;
        }
        if (reversing)
        {
            reverseCounter += Time.deltaTime;
            if (reverseCounter >= reverseFor)
            {
                reverseCounter = 0;
                reversing = false;
            }

            // This runs after GetSteer each frame, so the fresh waypoint angle is negated once
            // rather than toggled back and forth.
            wheelFL.steerAngle *= -1f;
            wheelFR.steerAngle *= -1f;
        }
    }

}
