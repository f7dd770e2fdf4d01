/*
 * Unity component whose Start hook is empty, so it runs no code.
 */
using UnityEngine;

public class FacebookManager : MonoBehaviour
{
    void Start()
    {
        
    }
    
}
