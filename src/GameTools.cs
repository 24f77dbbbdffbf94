/*
 * Collects respawn points and moves objects back onto the nearest one, using static state shared
 * by every caller. Start resets the list and fills it one transform per frame. The static Respawn
 * coroutine waits until PointsInitialised is true before it searches. SetBlur toggles the main
 * camera's blur effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameTools : MonoBehaviour
{
    public static List<Transform> RespawnPoints;
    public Transform RespawnPointsParent;
    public static bool PointsInitialised;
    public static bool GamePaused;

    private void Start()
    {
        RespawnPoints = new List<Transform>();
        PointsInitialised = false;
        StartCoroutine(InitPoints());
    }

    private IEnumerator InitPoints()
    {
        // GetComponentsInChildren also returns the parent's own transform, which ends up at index
        // 0. That is why Respawn starts at index 1.
        foreach (Transform respawnPoint in RespawnPointsParent.GetComponentsInChildren<Transform>())
        {
            RespawnPoints.Add(respawnPoint);
            yield return null;
        }
        PointsInitialised = true;
    }

    public static IEnumerator Respawn(Transform respawnTarget)
    {
        while (!PointsInitialised)
        {
            yield return null;
        }

        // Needs at least two entries, the parent plus one point. The search yields a frame per
        // point, so it spans several frames.
        float minDistanceFromRespawnPoints = Vector3.Distance(respawnTarget.position, RespawnPoints[1].position);
        int indexOfNearestPoint = 1;

        for (int i = 2; i < RespawnPoints.Count; i++)
        {
            float currentPointDistance = Vector3.Distance(RespawnPoints[i].position, respawnTarget.position);
            if (currentPointDistance < minDistanceFromRespawnPoints)
            {
                minDistanceFromRespawnPoints = currentPointDistance;
                indexOfNearestPoint = i;
            }
            yield return null;
        }

        // Keeps only the yaw, so the object is set upright, and places it one unit above the
        // point.
        respawnTarget.rotation = Quaternion.Euler(0, respawnTarget.eulerAngles.y, 0);
        respawnTarget.position = RespawnPoints[indexOfNearestPoint].position + Vector3.up;
    }

    public static void SetBlur(bool value)
    {
        try
        {
            // A missing main camera or BlurEffect throws here and is only logged.
            Camera.main.GetComponent<BlurEffect>().enabled = value;
        }
        catch
        {
            Debug.Log("No Camera");
        }
    }
}
