/*
 * Flashes Red then Blue forever. Each light is switched on and its intensity raised by a step that
 * grows every frame until it reaches 3, then the light is set back to 1 and hidden.
 */
using System.Collections;
using UnityEngine;

public class EmergencyLights : MonoBehaviour
{
    public Light Red;
    public Light Blue;
    public float TimeScale;
    public float Speed;
    private float _timer;

    private int _flag;

    void Start()
    {
        StartCoroutine(Emergency());
    }

    IEnumerator Emergency()
    {
        while (true)
        {
            Red.gameObject.SetActive(true);
            // Scaled deltaTime drives the ramp, so with Time.timeScale at 0 the step stays 0 and
            // the flashing stalls.
            var tParam = Time.deltaTime*Speed;

            while (Red.intensity < 3f)
            {
                Red.intensity += tParam;
                tParam += Time.deltaTime*Speed;
                yield return null;
            }
            Red.intensity = 1f;
            Red.gameObject.SetActive(false);

            tParam = Time.deltaTime*Speed;
            Blue.gameObject.SetActive(true);
            while (Blue.intensity < 3f)
            {
                Blue.intensity += tParam;
                tParam += Time.deltaTime*Speed;
                yield return null;
            }
            Blue.intensity = 1f;
            Blue.gameObject.SetActive(false);
            yield return null;
        }
    }
}
