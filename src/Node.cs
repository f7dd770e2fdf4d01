/*
 * Grid cell used by the A* search: it holds its type, its world and grid position, its path parent
 * and costs, and a heap index so the open-set heap can reorder it.
 */
using UnityEngine;

namespace TelneMex.BattleMedal

{
    public class Node : IHeapItem<Node>
    {

        public NodeType nodeType;
        public float worldPosX, worldPosY;
        public int gridX, gridY;
        public Node parent;
        public int gCost, hCost;

        int heapIndex;

        public Node(float _worldPosX, float _worldPosY, int _gridX, int _gridY, float offsetX = 0, float offsetY = 0, NodeType nType = NodeType.Empty)
        {
            nodeType = nType;
            worldPosX = _worldPosX + offsetX;
            worldPosY = _worldPosY + offsetY;
            gridX = _gridX;
            gridY = _gridY;
            color = Color.white;
        }

        public int fCost
        {
            get
            {
                return gCost + hCost;
            }
        }

        public int HeapIndex
        {
            get
            {
                return heapIndex;
            }
            set
            {
                heapIndex = value;
            }
        }

        /// <summary>
        /// The result is negated, so a lower fCost counts as greater, and on equal fCost the lower
        /// hCost wins. Example: fCost 40 against 50 returns 1.
        /// </summary>
        public int CompareTo(Node nodeToCompare)
        {
            int compare = fCost.CompareTo(nodeToCompare.fCost);
            if (compare == 0)
            {
                compare = hCost.CompareTo(nodeToCompare.hCost);
            }
            return -compare;
        }

        public Color color;
    }
}
