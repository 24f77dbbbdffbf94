using System;
using UnityEngine;

/// <summary>
/// A car's wheels and driving values. PathGroup, CurrentPathObject and Distance are used by AI cars.
/// </summary>
[Serializable]
public class AiCar
{
    public Vector3 CenterOfMass;

    public WheelCollider WheelFl;
    public WheelCollider WheelFr;
    public WheelCollider WheelRl;
    public WheelCollider WheelRr;

    public float CurrentSpeed;
    public float TopSpeed;
    public float DeccelerationSpeed;
    public float MaxTorque;
    public float MaxSteer;

    public PathScript PathGroup;
    public int CurrentPathObject;
    // Within this distance of its target node the car takes the next one.
    public float Distance;
}
