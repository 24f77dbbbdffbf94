/*
 * Puts the thief and traffic cars of level 1 in set places and at set speeds, then checks the
 * steering angles, torques, path indices, reversing flags and respawn poses their scripts leave
 * behind. Each test starts level 1 through Play, takes the car's script, runs the example's
 * commands and checks values after a given number of frames.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test, so the Host constructor gives every test a fresh game
/// and its own empty prefs file.
/// </summary>
public class CarTests : Host
{
    [Fact]
    public void ThiefSteersForItsNodeAndTakesTheNext()
    {
        Play();
        var car = Get<AICarScript>("Thief").ACar;
        Run("move Thief 30 0 10", "frames 1");
        // Expects about -21.21 degrees (20 × -0.7071 × 1.5), within 0.01.
        Assert.Equal(20 * -0.7071f * 1.5f, car.WheelFl.steerAngle, 0.01f);
        Run("move Thief 0 0 37", "frames 1");
        Assert.Equal(2, car.CurrentPathObject);
        // Setting the index by hand to 23 reaches the path's end at once; the next node taken is
        // index 0, so the path wraps.
        car.CurrentPathObject = 23;
        Run("move Thief 0 0 918", "frames 1");
        Assert.Equal(0, car.CurrentPathObject);

        Run("speed Thief 5 100", "frames 1");
        Assert.Equal((14f, 60f), (car.CurrentSpeed, car.WheelRl.motorTorque));
        Run("speed Thief 30 1000", "frames 1");
        // At the higher speed arguments the rear torque drops from 60 to 0.
        Assert.Equal(0, car.WheelRl.motorTorque);
    }

    [Fact]
    public void ThiefAvoidsTaggedObstaclesOnly()
    {
        Play();
        var car = Get<AICarScript>("Thief").ACar;
        Run("move Obstacle 0 0 8", "frames 1");
        // An obstacle straight ahead both brakes (30) and steers (10).
        Assert.Equal((30f, 10f), (car.WheelRl.brakeTorque, car.WheelFl.steerAngle));
        // Each pair is a place for the obstacle and the steering angle expected after one frame:
        // right of the car steers -10, left steers 10.
        foreach (var (place, steer) in new[] { ("5 0 8", -10f), ("-5 0 8", 10f), ("-7 0 8", 10f), ("8 0 0", -5f) })
        {
            Run("move Obstacle " + place, "frames 1");
            Assert.Equal(steer, car.WheelFl.steerAngle);
        }
        // With the tag cleared, the place that steered -10 above gives 0, so avoidance follows the
        // tag rather than the collider.
        Object("Obstacle").tag = "Untagged";
        Run("move Obstacle 5 0 8", "frames 2");
        Assert.Equal(0, car.WheelFl.steerAngle);
    }

    [Fact]
    public void StalledThiefReversesThenRespawnsAtTheNearestPoint()
    {
        Play();
        var thief = Get<AICarScript>("Thief");
        Run("move Police 0 0 150", "move Thief 3 0 190");
        // Tilts the thief by 20 degrees of pitch; the respawn check below expects that tilt gone.
        thief.transform.rotation = Quaternion.Euler(20, 90, 0);
        Run("frames 110");
        Assert.False(thief.reversing);
        Run("frames 20");
        Assert.Equal((true, -60f), (thief.reversing, thief.ACar.WheelRl.motorTorque));
        // Assert.Equal goes through Vector3.Equals and so the approximate ==, so float error under
        // 1e-5 in the respawned pose still passes.
        Assert.Equal(new Vector3(0, 1, 200), thief.transform.position);
        Assert.Equal(new Vector3(0, 90, 0), thief.transform.eulerAngles);
        Run("frames 90");
        Assert.False(thief.reversing);
    }

    [Fact]
    public void TrafficLoopsItsPathReversesAndRespawns()
    {
        Play();
        var traffic = Get<SecondaryCars>("Traffic");
        Assert.Equal((1, 1), (traffic.currentPathObject, traffic.pathGroup.cIndex));
        traffic.currentPathObject = 3;
        Run("move Traffic 40 0 5", "frames 1");
        // From index 3 the car wraps to node 0 and its path group's index moves from 1 to 4.
        Assert.Equal((0, 4), (traffic.currentPathObject, traffic.pathGroup.cIndex));

        Run("speed Traffic 5 100", "frames 1");
        Assert.Equal(50, traffic.wheelRL.motorTorque);
        Run("speed Traffic 5 1000", "frames 1");
        Assert.Equal((0f, 10f), (traffic.wheelRL.motorTorque, traffic.wheelRL.brakeTorque));

        Run("speed Traffic 0 0", "move Traffic -10 0 -30", "frames 110");
        // Expects about 15.91 degrees (15 × 0.7071 × 1.5); once reversing, the check below expects
        // the same size with the sign flipped.
        Assert.Equal(15 * 0.7071f * 1.5f, traffic.wheelFL.steerAngle, 0.01f);
        Run("frames 15");
        Assert.Equal((true, -50f), (traffic.reversing, traffic.wheelRL.motorTorque));
        Assert.Equal(-15 * 0.7071f * 1.5f, traffic.wheelFL.steerAngle, 0.01f);
        Run("frames 65");
        Assert.Equal(new Vector3(0, 1, 0), traffic.transform.position);
    }
}
