/*
 * Each frame resizes the main camera's viewport to keep a 16:9 picture, with bars above and below
 * on narrower windows or at the sides on wider ones.
 */
using UnityEngine;
public class AspectRatioHandler : Singleton<MonoBehaviour>
{
    void UpdateResolution()
    {
        Rect cameraRect;
        float targetAspectRatio = 16f / 9f;
        // This is the window's aspect divided by 16:9: a 4:3 window gives 1.333 / 1.778 = 0.75, so
        // the viewport gets height 0.75 at y 0.125.
        float windowAspect = (float)Screen.width / (float)Screen.height / targetAspectRatio;
        var main = Camera.main;
        if (windowAspect < 1)
        {
            cameraRect = main.rect;
            cameraRect.width = 1.0f;
            cameraRect.height = windowAspect;
            cameraRect.x = 0;
            cameraRect.y = (1 - windowAspect) / 2f;
            main.rect = cameraRect;
        }
        else
        {
            float scalewidth = 1f / windowAspect;
            var rect = main.rect;
            rect.width = scalewidth;
            rect.height = 1;
            rect.x = (1 - scalewidth) / 2f;
            rect.y = 0;
            main.rect = rect;
        }
    }

    // Update is called once per frame
    void Update()
    {
        UpdateResolution();
    }
}
