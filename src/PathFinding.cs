/*
 * Runs A* on the Grid over Ground cells and hands the waypoints back to PathRequestManager. Start
 * builds the grid a tenth of a second later, and requests rely on that grid existing.
 * StartFindPath runs FindPath as a coroutine: it snaps the target down to Ground and searches with
 * a heap open set and a closed set. It then waits one frame and retraces parent links into world
 * points in start-to-target order. Costs and parents are stored on the shared Node objects. Spawn
 * and the gizmo method only display the grid and the last search.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class PathFinding : MonoBehaviour
    {
        #region FIELDS

        PathRequestManager requestManager;
        public Grid grid;
        bool started = false;
        bool onJump = false;
        /// <summary>
        /// Filled by the last FindPath with the expanded nodes and every neighbour returned,
        /// repeats included; only Spawn reads them.
        /// </summary>
        List<Node> expandedNodes;
        List<Node> komsular;
        public bool displayGridGismos;

        public GameObject uiNode;
        public GameObject uiNode2;

        #endregion
        private void Start()
        {
            Invoke("GridStart", 0.1f);
            requestManager = GetComponent<PathRequestManager>();
        }

        void GridStart()
        {
            grid = new Grid();
            grid.CreateGrid();

            started = true;
        }

        public void StartFindPath(Vector2 startPos, Vector2 targetPos)
        {
            StartCoroutine(FindPath(startPos, targetPos));
        }
        

        IEnumerator FindPath(Vector2 startPos, Vector2 targetPos)
        {
            Vector2[] wayPoints = new Vector2[0];
            bool pathSuccess = false;

            Node startNode = grid.NodeFromWorldPoint(startPos.x, startPos.y);
            Node targetNode = grid.NodeFromWorldPoint(targetPos.x, targetPos.y);

            // A target in mid-air is moved to the Ground cell below it in the same column, so
            // aiming at a jumping target still gives a reachable goal.
            targetNode = FindGroundNode(targetNode);

            expandedNodes = new List<Node>();
            komsular = new List<Node>();

            // Both ends must be Ground; otherwise no search runs and an empty array is reported as
            // a failure.
            if (startNode.nodeType == NodeType.Ground && targetNode.nodeType == NodeType.Ground)
            {
                // Capacity is the full cell count, enough for every node to be open at once.
                Heap<Node> openSet = new Heap<Node>(grid.nodeXCount * grid.nodeYCount);
                HashSet<Node> closedSet = new HashSet<Node>();

                openSet.Add(startNode);

                while (openSet.Count > 0)
                {

                    Node node = openSet.RemoveFirst();
                    closedSet.Add(node);

                    // The search stops as soon as the target is taken from the open set, when its
                    // cost is final.
                    if (node == targetNode)
                    {
                        pathSuccess = true;
                        break;
                    }

                    expandedNodes.Add(node);

                    foreach (Node neighbour in grid.GetNeighbours(node))
                    {
                        komsular.Add(neighbour);

                        if (neighbour.nodeType != NodeType.Ground || closedSet.Contains(neighbour))
                        {
                            continue;
                        }

                        int newMovementCostToNeighbour = node.gCost + GetDistance(node, neighbour);
                        // A neighbour is updated when the route through this node is cheaper or
                        // the neighbour is not yet open. It is then inserted into the heap or
                        // reordered in it.
                        if (newMovementCostToNeighbour < neighbour.gCost || !openSet.Contains(neighbour))
                        {
                            neighbour.gCost = newMovementCostToNeighbour;
                            neighbour.hCost = GetDistance(neighbour, targetNode);
                            neighbour.parent = node;

                            if (!openSet.Contains(neighbour))
                                openSet.Add(neighbour);
                            else
                                openSet.UpdateItem(neighbour);

                        }
                    }
                }
            }

            // The result is delivered one frame later, failures included.
            yield return null;

            if (pathSuccess)
            {
                wayPoints = RetracePath(startNode, targetNode);
            }
            requestManager.FinishedProcessingPath(wayPoints, pathSuccess);
        }

        Vector2[] RetracePath(Node startNode, Node endNode)
        {

            List<Node> path = new List<Node>();
            Node currentNode = endNode;

            // Walks parent links from the target back to the start. The start node is kept, so a
            // rise right after it is seen by the follower's jump test.
            while (currentNode != startNode)
            {
                path.Add(currentNode);
                currentNode = currentNode.parent;
            }
            path.Add(startNode);

            // Each node becomes its world point and none are merged; the reverse turns
            // target-to-start into start-to-target order.
            Vector2[] wayPoints = SimplifyPath(path);
            System.Array.Reverse(wayPoints);
            return wayPoints;
        }

        Vector2[] SimplifyPath(List<Node> path)
        {
            List<Vector2> waypoints = new List<Vector2>();

            for (int i = 0; i < path.Count; i++)
            {
                waypoints.Add(new Vector2(path[i].worldPosX, path[i].worldPosY));
            }

            return waypoints.ToArray();
        }

        int GetDistance(Node nodeA, Node nodeB)
        {
            // Diagonal steps cost 14 and straight ones cost 10: distX 5 and distY 2 give 14*2 +
            // 10*3 = 58.
            int distX = Mathf.Abs(nodeA.gridX - nodeB.gridX);
            int distY = Mathf.Abs(nodeA.gridY - nodeB.gridY);

            if (distX > distY)
                return 14 * distY + 10 * (distX - distY);

            return 14 * distX + 10 * (distY - distX);
        }

        // Returns the highest node in the same X position with the "node" 
        Node FindGroundNode(Node node)
        {
            int nodeX = node.gridX;
            int nodeY = node.gridY;


            // Scans from the node's row down to row 0. With no Ground below, the original node is
            // returned, and the Ground check in FindPath then fails.
            for (int i = nodeY; i >= 0; i--)
            {
                if (grid.nGrid[nodeX][i].nodeType == NodeType.Ground)
                {
                    return grid.nGrid[nodeX][i];
                }
            }

            return node;
        }

        public IEnumerator Spawn(List<Node> list, List<Node> list2)
        {

            // After 5 seconds, places a marker on each neighbour entry, then one marker per
            // expanded node every 0.025 seconds to show the search order.
            yield return new WaitForSeconds(5);

            list = expandedNodes;
            list2 = komsular;

            foreach (Node n in list2)
            {

                GameObject spawnNewNode =
                Instantiate(uiNode2,
                new Vector2(n.worldPosX, n.worldPosY),
                Quaternion.identity);
            }

            foreach (Node n in list)
            {
                GameObject uiNodeObj =
                    Instantiate(uiNode,
                    new Vector3(n.worldPosX, n.worldPosY, -3),
                    Quaternion.identity);

                yield return new WaitForSeconds(0.025f);
            }

        }

        private void OnDrawGizmosSelected()
        {

            if (displayGridGismos && grid != null && grid.nGrid != null)
            {
                for (int i = 0; i < grid.nGrid.Length; i++)
                {
                    for (int j = 0; j < grid.nGrid[i].Length; j++)
                    {
                        // Each cell uses the colour CreateGrid gave it: white for Empty, red for
                        // Block and black for Ground. Cells in grid.path are drawn green.
                        Gizmos.color = grid.nGrid[i][j].color;

                        if (grid.path != null)
                            if (grid.path.Contains(grid.nGrid[i][j]))
                                Gizmos.color = Color.green;

                        Gizmos.DrawWireSphere(new Vector2(grid.nGrid[i][j].worldPosX, grid.nGrid[i][j].worldPosY), 0.2f);

                    }
                }
            }
        }
    }
}
