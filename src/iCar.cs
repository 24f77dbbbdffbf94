using UnityEngine;

/// <summary>
/// Base of a drivable car: its data and the two steps each frame runs.
/// </summary>
public abstract class iCar : MonoBehaviour
{
    public AiCar aCar;

    public abstract void Move();

    public abstract void GetSteer();
}
