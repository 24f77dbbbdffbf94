/*
 * Drives a computer-controlled car around a looping waypoint list, with raycast obstacle avoidance
 * that can override the waypoint steering. Each Update steers toward the current waypoint only if
 * the previous frame's sensors saw no obstacle. Move then applies motor or brake torque to the
 * rear wheels. Sensors then casts rays, may brake, may start a timed reverse phase, and rewrites
 * the front steer angles when something tagged "obstacle" was hit. The wheels, limits, path and
 * waypoint index all live on the shared ACar object.
 */
using System.Collections.Generic;
using UnityEngine;

public class AICarScript : MonoBehaviour
{
    public AiCar ACar;
    private List<Transform> _path;

    public float sensorLength = 5f;
    public float frontSensorStartPoint = 5f;
    public float frontSensorAngle;
    public float sideSensorStartPoint = 5f;
    public float frontSensorSideDist = 5f;
    public float sidewaySensorLength = 5f;
    public float avoidSpeed = 10f;

    public bool isBreaking;
    int obstacleCount = 0;

    public float direction;

    public float waitToReverse = 2f;
    public float reverseFor = 1.5f;
    public float waitforRotate = 2f;

    /// <summary>
    /// Length of the centre ray that only brakes. sLength is the centre ray that only steers.
    /// </summary>
    public int redSensorLength;
    public bool reversing = false;
    public float reverseCounter = 0f;
    public float rotateTimer = 0f;

    public float sLength;

    void Start()
    {
        rigidbody.centerOfMass = ACar.CenterOfMass;
        _path = ACar.PathGroup.path;
        
        // The car spawns on waypoint LevelIndex - 1 and targets the next one: for LevelIndex 3 it
        // starts on _path[2] and heads for _path[3]. LevelIndex must be at least 1 and below the
        // path count.
        ACar.CurrentPathObject = Singleton<GameManager>.Instance.LevelIndex;
        transform.position = _path[Singleton<GameManager>.Instance.LevelIndex - 1].position;
        transform.rotation = _path[Singleton<GameManager>.Instance.LevelIndex - 1].rotation;
    }

    void Update()
    {
        // obstacleCount still holds the previous frame's count. While it is nonzero, both waypoint
        // steering and waypoint advance are skipped.
        if (obstacleCount == 0)
        {
            GetSteer();
        }
        // Move runs before Sensors, so any brake torque Sensors sets is what the wheels keep for
        // this frame.
        Move();
        Sensors();
        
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
        if (isBreaking)
        {
            return;
        }
        // Speed comes from rear-left wheel spin: radius 0.4 at 500 rpm gives 6 * 0.4 * 500 * 0.06
        // = 72. Negative rpm while reversing gives a negative speed, which always passes the
        // TopSpeed test.
        ACar.CurrentSpeed = 6 * ACar.WheelRl.radius * ACar.WheelRl.rpm * .06f;
        ACar.CurrentSpeed = Mathf.Round(ACar.CurrentSpeed);

        if (ACar.CurrentSpeed <= ACar.TopSpeed)
        {
            Accelerate();
            
        }
        else
        {
            BreakACar(ACar.DeccelerationSpeed);
        }
    }

    public void BreakACar(float breakSpeed)
    {
        ACar.WheelRl.brakeTorque = breakSpeed;
        ACar.WheelRr.brakeTorque = breakSpeed;
        ACar.WheelRl.motorTorque = 0f;
        ACar.WheelRr.motorTorque = 0f;
    }

    public void Accelerate()
    {
        ACar.WheelRl.brakeTorque = 0f;
        ACar.WheelRr.brakeTorque = 0f;
        if (!reversing)
        {
            ACar.WheelRl.motorTorque = ACar.MaxTorque;
            ACar.WheelRr.motorTorque = ACar.MaxTorque;
        }
        else
        {
            ACar.WheelRl.motorTorque = -ACar.MaxTorque;
            ACar.WheelRr.motorTorque = -ACar.MaxTorque;
        }
    }

    private void GetSteer()
    {
        // The target is put in car space. x / magnitude is the sine of the bearing, so newSteer
        // spans -MaxSteer to MaxSteer: local (3, 0, 4) gives 0.6, so MaxSteer 15 yields 9 and a
        // wheel angle of 13.5.
        Vector3 relativeVector = transform.InverseTransformPoint(_path[ACar.CurrentPathObject].position);
        float newSteer =  ACar.MaxSteer*(relativeVector.x/relativeVector.magnitude);
        
        
        ACar.WheelFl.steerAngle = newSteer * 1.5f;
        ACar.WheelFr.steerAngle = newSteer * 1.5f;

        // Within ACar.Distance the next waypoint becomes the target, wrapping to 0 after the last
        // so the route loops.
        if (relativeVector.magnitude <= ACar.Distance)
        {
            ACar.CurrentPathObject++;

            if (ACar.CurrentPathObject >= _path.Count)
            {
                ACar.CurrentPathObject = 0;
            }
        }
    }

    private void Sensors()
    {
        // Counts this pass's obstacle hits only.
        obstacleCount = 0;
        float avoidSensitivity = 0;
        Vector3 rightAngleV = Quaternion.AngleAxis(frontSensorAngle, transform.up) * transform.forward;
        Vector3 leftAngleV = Quaternion.AngleAxis(-frontSensorAngle, transform.up) * transform.forward;

        
        Vector3 startPoint = transform.position + frontSensorStartPoint * transform.forward;

        RaycastHit hit = new RaycastHit();
        // Centre brake ray: an obstacle puts the rear brakes on and a clear ray takes them off. A
        // hit on anything else leaves them as Move set them.
        if (Physics.Raycast(startPoint, transform.forward, out hit, redSensorLength))
        {
            if (hit.collider.CompareTag("obstacle"))
            {
                ACar.WheelRl.brakeTorque = ACar.DeccelerationSpeed;
                ACar.WheelRr.brakeTorque = ACar.DeccelerationSpeed;
                Debug.DrawLine(startPoint, hit.point, Color.red);
            }
        }
        else
        {
            ACar.WheelRl.brakeTorque = 0f;
            ACar.WheelRr.brakeTorque = 0f;
        }
        
        // Right front sensor. A forward hit on any collider, tagged or not, suppresses the angled
        // ray. An obstacle here adds -1, which steers left.
        startPoint += frontSensorSideDist * transform.right;
        
        if (Physics.Raycast(startPoint, transform.forward, out hit, sensorLength))
        {
            if (hit.collider.CompareTag("obstacle"))
            {                
                Debug.DrawLine(startPoint, hit.point, Color.white);
                
                obstacleCount++;
                avoidSensitivity -= 1;
                Debug.DrawLine(startPoint, hit.point, Color.white);
            }
        }
        else if (Physics.Raycast(startPoint, rightAngleV, out hit, sensorLength))
        {
            if (hit.collider.CompareTag("obstacle"))
            {
                obstacleCount++;
                avoidSensitivity -= 1;
                Debug.DrawLine(startPoint, hit.point, Color.white);
            }
        }
            
        // The start point moves back twice the offset, so the left sensor mirrors the right one;
        // its hits add +1, which steers right.
        startPoint -= frontSensorSideDist * transform.right * 2;
        
        if (Physics.Raycast(startPoint, transform.forward, out hit, sensorLength))
        {
            if (hit.collider.CompareTag("obstacle"))
            {
                obstacleCount++;
                avoidSensitivity += 1;
                Debug.DrawLine(startPoint, hit.point, Color.white);
            }
        }
        else if (Physics.Raycast(startPoint, leftAngleV, out hit, sensorLength))
        {
            if (hit.collider.CompareTag("obstacle"))
            {
                obstacleCount++;
                avoidSensitivity += 1;
                Debug.DrawLine(startPoint, hit.point, Color.white);
            }
        }
        
        if (Physics.Raycast(transform.position + sideSensorStartPoint * transform.right, transform.right, out hit, sidewaySensorLength))
        {
            if (hit.collider.CompareTag("obstacle"))
            {
                obstacleCount++;
                avoidSensitivity -= 0.5f;
                Debug.DrawLine(transform.position + sideSensorStartPoint * transform.right, hit.point, Color.white);
            }
        }
        
        if (Physics.Raycast(transform.position - sideSensorStartPoint * transform.right, -transform.right, out hit, sidewaySensorLength))
        {
            if (hit.collider.CompareTag("obstacle"))
            {
                obstacleCount++;
                avoidSensitivity += 0.5f;
                Debug.DrawLine(transform.position - sideSensorStartPoint * transform.right, hit.point, Color.white);
            }
        }

        startPoint = transform.position + frontSensorStartPoint * transform.forward;
        
        // Zero means either no hits or hits that cancel, such as -1 + 1 from both front sensors.
        // The centre ray then picks a side from the world-space x of the hit normal.
        if (avoidSensitivity == 0)
        {
            if (Physics.Raycast(startPoint, transform.forward, out hit, sLength))
            {
                if (hit.collider.CompareTag("obstacle"))
                {
                    obstacleCount++;
                    if (hit.normal.x <= 0)
                    {
                        avoidSensitivity = 1;
                    }
                    else
                    {
                        avoidSensitivity = -1;
                    }
                   
                    Debug.DrawLine(startPoint, hit.point, Color.white);
                }                
            }
        }

        // After waitToReverse seconds below 1 unit/s, the car reverses for reverseFor seconds and
        // then drives forward again.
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
            // The same wheel angle turns the car the other way when backing up, so the avoidance
            // direction is flipped.
            avoidSensitivity *= -1;
            reverseCounter += Time.deltaTime;
            if (reverseCounter >= reverseFor)
            {
                reverseCounter = 0;
                reversing = false;
            }
        }


        // This overrides any waypoint angle GetSteer set earlier this frame. With no hits, the
        // waypoint angle stands.
        if (obstacleCount != 0)
        {
            AvoidSteer(avoidSensitivity);
        }
    }

    void AvoidSteer(float sensitivity)
    {
        ACar.WheelFl.steerAngle = avoidSpeed * sensitivity;
        ACar.WheelFr.steerAngle = avoidSpeed * sensitivity;
    }
}
