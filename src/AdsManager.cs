/*
 * Unity component whose Start hook is empty, so it runs no code.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    void Start()
    {
        
    }
    
}
