/*
 * Drives a single bot toward a target transform: after a delay it asks PathRequestManager for a
 * path every half second, and each successful result restarts a coroutine that walks the bot
 * through the waypoints at constant speed. The waypoint array and the index into it are shared
 * with the gizmo drawing, which shows the part of the path still ahead.
 */
using System.Collections;
using System.Collections.Generic;
using TelneMex.BattleMedal;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    // A TRY to imitate human behaviour
    public class Bot : MonoBehaviour
    {
        public Transform target;
        Vector2[] path;
        int targetIndex;
        float speed = 1f;

        void Start()
        {
            // The first request comes after 3 seconds and then one every 0.5 seconds, so the route
            // keeps following a moving target.
            InvokeRepeating("BotStart", 3.0f, 0.5f);
        }

        void BotStart()
        {
            PathRequestManager.RequestPath(transform.position, target.position, OnPathFound);
        }

        public void OnPathFound(Vector2[] newPath, bool pathSuccessful)
        {
            if (pathSuccessful)
            {
                path = newPath;
                targetIndex = 0;
                // Stopping by name works only because the coroutine is also started by name; this
                // keeps one walker running, on the newest path.
                StopCoroutine("FollowPath");
                StartCoroutine("FollowPath");
            }
        }

        IEnumerator FollowPath()
        {
            Vector3 currentWaypoint = path[0];
            while (true)
            {
                // MoveTowards lands exactly on the waypoint once the remaining distance is under
                // one step, so this comparison eventually passes.
                if (transform.position == currentWaypoint)
                {
                    targetIndex++;
                    if (targetIndex >= path.Length)
                    {
                        yield break;
                    }
                    currentWaypoint = path[targetIndex];
                }

                transform.position = Vector2.MoveTowards(transform.position, currentWaypoint, speed * Time.deltaTime);
                yield return null;
            }
        }

        public void OnDrawGizmos()
        {
            if (path != null)
            {
                for (int i = targetIndex; i < path.Length; i++)
                {
                    Gizmos.color = Color.yellow;
                    Gizmos.DrawCube(path[i], Vector3.one);

                    if (i == targetIndex)
                    {
                        Gizmos.DrawLine(transform.position, path[i]);
                    }
                    else
                    {
                        Gizmos.DrawLine(path[i - 1], path[i]);
                    }
                }
            }
        }
    }
}
