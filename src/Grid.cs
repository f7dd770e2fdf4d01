/*
 * Builds a walkability grid from every object tagged Platform and answers neighbour queries for
 * the A* search. Nodes sit every half world unit, starting near the world origin. Cells inside a
 * platform's box collider become Block, and an Empty cell directly above a Block becomes Ground,
 * the only type the search walks on. GetNeighbours then links Ground cells by short walks, by
 * jumps up four rows and by drops of four, eight or twelve rows, each limited by horizontal reach.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelneMex.BattleMedal
{
    public class Grid
    {
        #region FIELDS

        // Size of the Grid
        private float gridSizeX; // World Space
        private float gridSizeY; // World Space
        public int nodeXCount; // Grid Space
        public int nodeYCount; // Grid Space

        // Grid
        public Node[][] nGrid;

        // A found path
        public List<Node> path;

        private string gridData; // file

        /// <summary>
        /// Nodes per world unit; 2 gives a spacing of 0.5 units.
        /// </summary>
        private int gridResolution = 2;


        #endregion


        public Grid()
        {
            CreateGrid();
        }

        // Sets all the nodes
        public void CreateGrid()
        {
           
            GameObject[] map = GameObject.FindGameObjectsWithTag("Platform");

            float minPosX = 0;
            float maxPosX = 0;
            float minPosY = 0;
            float maxPosY = 0;

            // The bounds start at 0, so the origin is always inside them even if every platform
            // lies on one side of it.
            for (int i = 0; i < map.Length; i++)
            {
                minPosX = minPosX > map[i].transform.position.x ? map[i].transform.position.x : minPosX;
                maxPosX = maxPosX < map[i].transform.position.x ? map[i].transform.position.x : maxPosX;
                minPosY = minPosY > map[i].transform.position.y ? map[i].transform.position.y : minPosY;
                maxPosY = maxPosY < map[i].transform.position.y ? map[i].transform.position.y : maxPosY;
            }

            // set gridSize (unit)
            gridSizeX = Mathf.Abs(maxPosX - minPosX);
            // Three extra units, which is six rows, above the highest platform position leave room
            // for Ground cells and jumps.
            gridSizeY = Mathf.Abs(maxPosY - minPosY) + 3;

            // set grid space
            nodeXCount = Mathf.RoundToInt(gridSizeX * gridResolution);
            // Example: x positions spanning 0 to 20 give 40 columns; a y span of 7 becomes 10
            // units and 20 rows.
            nodeYCount = Mathf.RoundToInt(gridSizeY * gridResolution);

            // Grid initialize
            nGrid = new Node[nodeXCount][];

            // Row count
            for (int i = 0; i < nGrid.Length; i++)
            {
                nGrid[i] = new Node[nodeYCount];

                // Column count
                for (int j = 0; j < nGrid[i].Length; j++)
                {
                    // Cell (i, j) sits at world (i/2 + 0.25, j/2 - 0.25), so cell (7, 4) is at
                    // (3.75, 1.75).
                    nGrid[i][j] = new Node(i / (float)gridResolution, j / (float)gridResolution, i , j , 0.25f, -0.25f, NodeType.Empty);
                }
            }


            // Set Wall Nodes
            for (int i = 0; i < nGrid.Length; i++)
            {
                for (int j = 0; j < nGrid[i].Length; j++)
                {
                    float left, right, up, down;

                    for (int count = 0; count < map.Length; count++)
                    {

                        // The platform's transform position is taken as the collider's top-left
                        // corner; the box extends right by its width and down by its height.
                        left = map[count].transform.position.x;
                        right = left + map[count].GetComponent<BoxCollider2D>().bounds.size.x;
                        up = map[count].transform.position.y;
                        down = up - map[count].GetComponent<BoxCollider2D>().bounds.size.y;

                        // Once any platform claims a cell, it stays Block. Otherwise each platform
                        // rewrites the cell, so it ends Block only if it lies inside some
                        // platform.
                        if (nGrid[i][j].nodeType == NodeType.Block) continue;

                        // The left and top edges are inclusive; the right and bottom edges are
                        // exclusive.
                        if (left <= nGrid[i][j].worldPosX && nGrid[i][j].worldPosX < right && up >= nGrid[i][j].worldPosY && nGrid[i][j].worldPosY > down)
                        {
                            nGrid[i][j].nodeType = NodeType.Block;
                            nGrid[i][j].color = Color.red;
                        }
                        else
                        {
                            nGrid[i][j].nodeType = NodeType.Empty;
                            nGrid[i][j].color = Color.white;
                        }
                    }
                }
            }

            // Set Ground
            for (int i = 0; i < nGrid.Length; i++)
            {
                for (int j = 0; j < nGrid[i].Length; j++)
                {
                    // Only the first empty cell above a solid run in a column is marked, so each
                    // platform top gives one Ground row.
                    if(nGrid[i][j].nodeType == NodeType.Block && nGrid[i][j+1].nodeType == NodeType.Empty)
                    {
                        nGrid[i][j + 1].nodeType = NodeType.Ground;
                        nGrid[i][j + 1].color = Color.black;
                    }
                }
            }
        }

        public Node NodeFromWorldPoint(float _x, float _y)
        {

            // Rounds to the nearest cell index: world x 3.3 becomes 6.6, which gives index 7.
            int x = Mathf.RoundToInt(_x * gridResolution);
            int y = Mathf.RoundToInt(_y * gridResolution);

            // Points outside the grid map to cell (0, 0) instead of failing.
            if (x >= 0 && x < nodeXCount && y >= 0 && y < nodeYCount)
                return nGrid[x][y];
            else
                return nGrid[0][0];
        }

        public List<Node> GetNeighbours(Node node)
        {
            List<Node> neighbours = new List<Node>();

            // Cells that are not Ground get no neighbours, so the search never expands from them.
            if(node.nodeType == NodeType.Ground)
            {
                #region Instant Neighbours

                // RIGHT
                for (int i = 1; i < 6 + 1; i++)
                {
                    // Scans offsets 1 to 6 to the right on the same row and links only the nearest
                    // Ground cell.
                    int x = node.gridX + i;
                    int y = node.gridY;

                    if (x >= 0 && x < nodeXCount && y >= 0 && y < nodeYCount && (nGrid[x][y].nodeType == NodeType.Ground))
                    {
                        neighbours.Add(nGrid[x][y]);
                        break;
                    }
                }

                // LEFT
                for (int i = -1; i > -6 - 1; i--)
                {
                    int x = node.gridX + i;
                    int y = node.gridY;

                    if (x >= 0 && x < nodeXCount && y >= 0 && y < nodeYCount && (nGrid[x][y].nodeType == NodeType.Ground))
                    {
                        neighbours.Add(nGrid[x][y]);
                        break;
                    }
                }

                // UP RIGHT
                for (int i = 0; i < 6 + 1; i++)
                {
                    // Jump targets are four rows up. This scan starts at offset 0, so the cell
                    // straight above counts, while the up-left scan starts at -1.
                    int x = node.gridX + i;
                    int y = node.gridY + 4;

                    if (x >= 0 && x < nodeXCount && y >= 0 && y < nodeYCount && (nGrid[x][y].nodeType == NodeType.Ground))
                    {
                        neighbours.Add(nGrid[x][y]);
                        break;
                    }
                }

                // UP LEFT
                for (int i = -1; i > -6 - 1; i--)
                {
                    int x = node.gridX + i;
                    int y = node.gridY + 4;

                    if (x >= 0 && x < nodeXCount && y >= 0 && y < nodeYCount && (nGrid[x][y].nodeType == NodeType.Ground))
                    {
                        neighbours.Add(nGrid[x][y]);
                        break;
                    }
                }
                #endregion

                #region Right Hand Side
                int i2 = 1;

                // Drops are searched only when the cell beside the node is Empty, that is, at a
                // ledge edge.
                if (node.gridX + 1 < nodeXCount && nGrid[node.gridX + 1][node.gridY].nodeType == NodeType.Empty && nGrid[node.gridX + 1][node.gridY] != null)
                {
                    int count = 1;

                    // With integer division, 1 / count is 1 for count 1 and 0 after that. So the
                    // reach is 9 for a drop of 4 rows (offsets 1 to 8), then 6 for drops of 8 and
                    // 12 rows (offsets 1 to 5); count reaching 4 ends the search.
                    while (i2 < 6 + 1 / count * 3 && count < 4)
                    {
                        int x = node.gridX + i2;
                        int y = node.gridY + -4 * count;

                        if (x >= 0 && x < nodeXCount && y >= 0 && y < nodeYCount && nGrid[x][y].nodeType == NodeType.Ground )
                        {
                            // The first Ground cell found, checking the shallowest drop first, is
                            // the only drop link on this side.
                            neighbours.Add(nGrid[x][y]);
                            break;
                        }

                        i2++;

                        if (i2 >= 6 + 1 / count * 3)
                        {
                            count++;
                            i2 = 1;
                        }
                    }
                }
                #endregion

                #region Left Hand Side
                int j2 = -1;

                // Mirrors the right-hand drop search, with x offsets down to -8 for the first drop
                // and down to -5 after that.
                if (node.gridX - 1 >= 0 && nGrid[node.gridX - 1][node.gridY].nodeType == NodeType.Empty && nGrid[node.gridX - 1][node.gridY] != null)
                {
                    int count = 1;

                    while (j2 > -(6 + 1 / count * 3) && count < 4)
                    {
                        int x = node.gridX + j2;
                        int y = node.gridY + -4 * count;

                        if (x >= 0 && x < nodeXCount && y >= 0 && y < nodeYCount && (nGrid[x][y].nodeType == NodeType.Ground ))
                        {
                            neighbours.Add(nGrid[x][y]);
                            break;
                        }

                        j2--;

                        if (j2 <= -(6 + 1 / count * 3))
                        {
                            count++;
                            j2 = -1;
                        }

                    }
                }
                #endregion
            }
            
            return neighbours;
        }
    }
}
