/*
 * Serializable 2D point. Transformation ignores its receiver and returns a new PosData copied from
 * a Vector2.
 */
using UnityEngine;

[System.Serializable]
public class PosData
{
    public float posX;
    public float posY;

    public PosData Transformation (Vector2 pos)
    {
        PosData p = new PosData
        {
            posX = pos.x, 
            posY = pos.y 
        };   

        return p;
    }
}
