/*
 * Averages frame rate over quarter-second windows and writes it to a TextMesh every frame.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour 
{
	public TextMesh fpsLabel;

	float updateRate = 4;  // 4 updates per sec.
	float frameCount = 0;
	float dt = 0;
	float fps = 0;

	void Update()
	{
		frameCount++;
		dt += Time.deltaTime;
		if (dt > 1.0 / updateRate)
		{
			fps = frameCount / dt ;
			frameCount = 0;
			// Keeps leftover time beyond the window instead of zeroing it.
			dt -= 1.0f / updateRate;
		}
		fpsLabel.text = "FPS: " + (int) fps;
	}
}
