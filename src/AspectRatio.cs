/*
 * Adjusts the orthographic camera size once at start for screens narrower than targetAspect.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class AspectRatio : Singleton<AspectRatio>
{
    public bool isPortraitMode = true;
    public float targetAspect = 16f / 9f;

    void Start()
    {
        float safeAreaAspect = isPortraitMode ? (float) Screen.height / Screen.width : (float) Screen.width / Screen.height;

        float scaleHeight = safeAreaAspect / targetAspect;

        Camera camera = GetComponent<Camera>();
        // Only narrower screens change anything: a 4:3 landscape screen gives 1.333/1.778 = 0.75,
        // so a size of 5 becomes 5/0.75 ≈ 6.67, while a 16:9 screen gives 1 and is left as is.
        if (scaleHeight < 1.0f)
        {
            camera.orthographicSize = isPortraitMode ? camera.orthographicSize * scaleHeight : camera.orthographicSize / scaleHeight;
        }
    }
}
