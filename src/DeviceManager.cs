/*
 * Unity component whose Start hook is empty, so it runs no code.
 */
using UnityEngine;

public class DeviceManager : MonoBehaviour
{
    void Start()
    {
        
    }
    
}
