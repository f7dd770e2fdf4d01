/*
 * Serializes path requests. RequestPath queues a start, an end and a callback, and only one
 * request at a time is handed to the sibling PathFinding component. When PathFinding reports back
 * through FinishedProcessingPath, the stored callback runs and the next queued request starts.
 * RequestPath uses the static instance set in Start, so it can only be used after that point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class PathRequestManager : MonoBehaviour
    {
        private struct PathRequest
        {
            /// <summary>
            /// Vector3 fields hold the Vector2 inputs, with z left at 0.
            /// </summary>
            public Vector3 pathStart, pathEnd;
            public Action<Vector2[], bool> callback;

            public PathRequest(Vector2 _start, Vector2 _end, Action<Vector2[], bool> _callback)
            {
                pathStart = _start;
                pathEnd = _end;
                callback = _callback;
            }
        }

        private PathRequest currentPathRequest;
        static PathRequestManager instance;
        private PathFinding pathfinding;
        private bool isProcessingPath;

        readonly Queue<PathRequest> pathRequestQueue = new Queue<PathRequest>();

        private void Start()
        {
            instance = this;
            pathfinding = GetComponent<PathFinding>();
        }

        public static void RequestPath(Vector2 pathStart, Vector2 pathEnd, Action<Vector2[], bool> callback)
        {
            PathRequest newRequest = new PathRequest(pathStart, pathEnd, callback);
            instance.pathRequestQueue.Enqueue(newRequest);
            instance.TryProcessNext();
        }

        private void TryProcessNext()
        {
            // The busy flag keeps a second request from reaching PathFinding while one is in
            // progress; extra requests wait in the queue in arrival order.
            if (!isProcessingPath && pathRequestQueue.Count > 0)
            {
                currentPathRequest = pathRequestQueue.Dequeue();
                isProcessingPath = true;
                pathfinding.StartFindPath(currentPathRequest.pathStart, currentPathRequest.pathEnd);
            }
        }

        public void FinishedProcessingPath(Vector2[] path, bool success)
        {
            // The callback runs before the busy flag clears, so a request made inside it is only
            // queued, and the TryProcessNext call below starts it.
            currentPathRequest.callback(path, success);
            isProcessingPath = false;
            TryProcessNext();
        }
    }
}
