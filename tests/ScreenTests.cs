/*
 * Checks that GameManager derives Scale and PosScale from the screen size, and that scaler scripts
 * apply them to UI transforms once and not once per frame. It also checks that show animations
 * restart each time their objects are enabled, and that the lights, FPS label, camera follow and
 * path gizmo each work.
 */
using UnityEngine;
using Xunit;

public class ScreenTests : Host
{
    [Theory]
    [InlineData(2340, 1080, 1.21875f, 1f)]
    [InlineData(1024, 768, 0.75f, 0.75f)]
    public void ScaleFollowsTheScreenAndScalersApplyItOnce(int width, int height, float scale, float posScale)
    {
        Start(width, height);
        var manager = GameManager.Instance;
        Assert.Equal((scale, posScale), (manager.Scale, manager.PosScale));

        Play();
        Run("frames 2");
        // Pause has its x and its scale multiplied by Scale, while Gaz only has its x multiplied.
        // After two frames the values are still single products, so nothing compounds.
        Assert.Equal((new Vector3(600 * scale, 300, 0), new Vector3(scale, scale, 1)), (Object("Pause").transform.localPosition, Object("Pause").transform.localScale));
        Assert.Equal((new Vector3(500 * scale, -300, 0), Vector3.one), (Object("Gaz").transform.localPosition, Object("Gaz").transform.localScale));
        Assert.Equal(new Vector3(-500 * scale, -300, 0), Object("Tormuz").transform.localPosition);

        manager.GetScale(640, 480);
        // The arguments are the reference size, not the screen. A 2340x1080 screen against 640x480
        // gives 2.167/1.333, which is 1.625. PosScale is not changed.
        Assert.Equal((width / (float)height / (640 / 480f), posScale), (manager.Scale, manager.PosScale));
    }

    [Fact]
    public void ScaleAnimAndAnimScriptReplayOnEveryEnable()
    {
        Play();
        float s = GameManager.Instance.Scale;
        var reset = Object("Reset").transform;
        var pause = Object("PauseWindow").transform;
        Run("frames 60");
        Assert.Equal(new Vector3(s, s, s), reset.localScale);

        Run("click Pause", "frames 60");
        // The window ends at -400 + 400 * s, which is 0 when s is 1.
        Assert.Equal(new Vector3(0, -400 + 400 * s, 0), pause.localPosition);

        Run("click Resume");
        // After Resume and Pause re-enable them, the values have dropped back near their start,
        // which shows the animations replay on enable.
        Assert.True(reset.localScale.x < 0.6f);
        Run("click Pause");
        Assert.True(pause.localPosition.y < -300);
        Run("frames 60", "click Resume", "frames 60");
        Assert.Equal(new Vector3(s, s, s), reset.localScale);
        Assert.Equal(new Vector3(0, -400 + 400 * s, 0), pause.localPosition);
    }

    [Fact]
    public void LightsFlashFpsCountsCameraFollowsAndGizmosBuildThePath()
    {
        Play();
        var red = Get<EmergencyLights>("EmergencyLights").Red;
        var fps = Get<TextMesh>("FPSLabel");
        Assert.True(red.gameObject.activeSelf);
        Run("frames 14");
        Assert.Equal("FPS: 59", fps.text);
        Assert.False(red.gameObject.activeSelf);
        Assert.True(Object("Blue").activeSelf);
        // Flashing switches the red and blue objects on and off but leaves the light's intensity
        // at 1.
        Assert.Equal(1, red.intensity);
        Run("frames 15");
        Assert.Equal("FPS: 56", fps.text);

        var camera = Object("Main Camera").transform;
        Run("frames 300");
        Assert.True(Vector3.Distance(camera.position, new Vector3(0, 5, -40)) < 0.01f);
        Assert.Equal(0, camera.eulerAngles.x, 2);
        // With rotate on, one frame tilts the camera to 26.57 degrees, the angle whose tangent is
        // 0.5.
        Get<SmoothFollow>("Main Camera").rotate = true;
        Run("frames 1");
        Assert.Equal(26.57f, camera.eulerAngles.x, 1);

        var path = Get<PathScript>("ThiefPath");
        path.path.Clear();
        path.gameObject.SendMessage("OnDrawGizmos");
        // The path rebuild is asserted only after changed is set before the second gizmo call.
        path.changed = true;
        path.gameObject.SendMessage("OnDrawGizmos");
        Assert.Equal((24, new Vector3(0, 0, 40)), (path.path.Count, path.path[1].position));
    }
}
