/*
 * Removes its GameObject once countdown seconds have passed; the flag keeps Destroy from being
 * called again on later frames.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    public float countdown = 1f;

    bool hasExploded = false;
    // Update is called once per frame
    void Update()
    {
        countdown -= Time.deltaTime;
        if (countdown <= 0f && !hasExploded)
        {
            DestroySelf();
            hasExploded = true;
        }
    }
    
    void DestroySelf()
    {
        Destroy(gameObject);
    }
}
