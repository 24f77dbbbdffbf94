/*
 * Builds the waypoint list from child transforms and draws it as editor gizmos.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathScript : MonoBehaviour
{
    public List<Transform> path;

    public bool changed;

    public Color rayColor = Color.white;
    public int cIndex = 1000;

	void Start ()
    {
	
	}

    void OnDrawGizmos()
    {
        if (path.Count == 0 || changed)
        {
            path.Clear();
            foreach (Transform node in transform.GetComponentsInChildren(typeof(Transform)))
            {
                path.Add(node);
            }
            // GetComponentsInChildren includes this object's own transform first, so that entry is
            // dropped; grandchildren stay in the list.
            path.RemoveAt(0);
            changed = false;
        }

        for (int i = 1; i < path.Count; i++)
        {
            // The sphere at path[i - 1] is highlighted when i equals cIndex. The default of 1000
            // highlights nothing.
            Gizmos.color = (i == cIndex) ? Color.red : Color.black;
            Gizmos.DrawWireSphere(path[i - 1].position, (i == cIndex)? 1 : 0.25f);
            Gizmos.color = rayColor;
            Gizmos.DrawLine(path[i - 1].position, path[i].position);
        }

    }
}
