/*
 * Plays level 1 as the police car through the on-screen pedals, arrow and tilt steering, the
 * distance label and rams, and checks what the scripts set on wheels, labels, windows, the time
 * scale and saved progress. Host gives each test a fresh game, and Play opens level 1 from the
 * menu.
 */
using UnityEngine;
using Xunit;

public class DrivingTests : Host
{
    [Fact]
    public void PedalsDriveTheRearWheelsAndTopSpeedBrakes()
    {
        Play();
        var car = Get<PoliceCar>("Police");
        var wheel = car.aCar.WheelRl;
        Run("press Gaz", "frames 1");
        // One frame of Gaz sets full throttle: 60 on the rear wheel and no brake.
        Assert.Equal((true, 1f, 60f, 0f), (car._Move, car.VerticalValue, wheel.motorTorque, wheel.brakeTorque));
        Assert.False(car.rigidbody.isKinematic);

        Run("speed Police 40 1100", "frames 1");
        // Above the top speed the torque is cut to 0 and a brake of 30 is applied.
        Assert.Equal((0f, 30f), (wheel.motorTorque, wheel.brakeTorque));

        Run("speed Police 0 0", "release Gaz", "press Tormuz", "frames 1");
        Assert.Equal((-60f, 0f), (wheel.motorTorque, wheel.brakeTorque));
        // No frames command follows the release, yet the throttle flag, torque and brake have
        // already changed.
        Run("release Tormuz");
        Assert.Equal((false, 0f, 30f), (car._Move, wheel.motorTorque, wheel.brakeTorque));

        Run("click Pause", "press Gaz");
        // While paused, pressing Gaz does not start the car.
        Assert.False(car._Move);

        Run("click Resume", "click Reset");
        Assert.Equal(new Vector3(0, 3, -30), car.transform.position);
    }

    [Fact]
    public void ArrowsRampTheSteeringAndTiltIsClamped()
    {
        // Clicks Control in Settings before play; the arrows then steer, and a second Control
        // click from the pause menu at the end makes tilt steer instead.
        Run("click Settings", "click Control", "click Back");
        Play();
        var car = Get<PoliceCar>("Police");
        Run("press Right", "frames 3");
        // The input ramps by 0.25 a frame, so three frames give 0.75 and a wheel angle of 15 ×
        // 0.75 × 1.5 = 16.875.
        Assert.Equal((0.75f, 15 * 0.75f * 1.5f), (car.HorizontalValue, car.aCar.WheelFr.steerAngle));
        Run("frames 3");
        // Six frames reach 1, where the input stops growing.
        Assert.Equal(1, car.HorizontalValue);

        Run("press Gaz", "speed Police 20 500", "frames 2");
        // At the higher speed full right gives 12 degrees (8 × 1.5), not the 22.5 that 15 × 1 ×
        // 1.5 would give.
        Assert.Equal(8 * 1.5f, car.aCar.WheelFl.steerAngle);
        Run("release Right", "frames 1");
        Assert.Equal(0, car.aCar.WheelFl.steerAngle);

        Run("click Pause", "click Control", "click Resume", "tilt -2", "frames 1");
        // A tilt of -2 passes to HorizontalValue unclamped, but the wheel angle is -12, the same
        // size as full right at this speed.
        Assert.Equal((-2f, -8 * 1.5f), (car.HorizontalValue, car.aCar.WheelFl.steerAngle));
    }

    [Fact]
    public void DistanceColoursTheLabelAndEndsTheGameAbove170()
    {
        Play();
        var label = Get<UILabel>("Distance");
        // The label reads the thief's z plus 30: 30 at the start, 91 + 30 = 121 and 125 + 30 = 155
        // below, each with its own colour.
        Assert.Equal(("Distance: 30", Color.green), (label.text, label.color));
        Run("move Thief 0 0 91", "frames 1");
        Assert.Equal(("Distance: 121", Color.yellow), (label.text, label.color));
        Run("move Thief 0 0 125", "frames 1");
        Assert.Equal(("Distance: 155", Color.red), (label.text, label.color));

        // 141 + 30 = 171 is above 170 and ends the game.
        Run("move Thief 0 0 141", "frames 1");
        Assert.True(Object("GameOverWindow").activeSelf && Get<BlurEffect>("Main Camera").enabled);
        Assert.Equal((false, 0f, true, false), (Object("GameUi").activeSelf, Time.timeScale, GameTools.GamePaused, Get<PoliceCar>("Police").enabled));
        // Log captures Console output, where the stubs' Debug.Log writes.
        Assert.Contains("showInterstitial", Log.ToString());
    }

    [Fact]
    public void TwoFastRamsWinAndUnlockTheNextLevelOnce()
    {
        // Wins level 1 twice; the unlocked level stays 1 after both, so the second win unlocks
        // nothing more.
        for (int play = 0; play < 2; play++)
        {
            Play();
            Run("speed Police 10 0", "hit Police Traffic", "frames 300", "hit Police Thief", "frames 300");
            Assert.True(Object("WonWindow").activeSelf && Get<BlurEffect>("Main Camera").enabled);
            Assert.Equal((false, 0f, true), (Object("GameUi").activeSelf, Time.timeScale, GameTools.GamePaused));
            Assert.Equal(1, UserData.UnlockedLevel);
            Run("click Menu");
        }
        Assert.Contains("Level 1 Complete", Log.ToString());
    }

    [Fact]
    public void ASecondRamWhileTheFillEasesStillWins()
    {
        Play();
        // The second ram lands 10 frames after the first, while the win sprite's fill is still
        // easing.
        Run("speed Police 10 0", "hit Police Traffic", "frames 10", "hit Police Traffic", "frames 400");
        Assert.True(Object("WonWindow").activeSelf);
    }

    [Fact]
    public void ASlowRamDoesNotCount()
    {
        Play();
        Run("speed Police 3 0", "hit Police Thief", "frames 10");
        // At speed 3 the ram leaves the hit count at 0 and the win sprite full.
        Assert.Equal((0f, 1f), (Get<PoliceCar>("Police").currentHitCount, Get<UI2DSprite>("WinSprite").fillAmount));
    }
}
