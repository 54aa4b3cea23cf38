/*
 * Under deferred lighting, remembers the render target active before this camera renders, then
 * copies the finished image into it when the formats match. In every rendering path the image
 * still reaches the destination.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CopyToScreenRT : MonoBehaviour
{
    public Camera cam;
    RenderTexture activeRT;

    void OnPreRender()
    {
        // Any other path clears activeRT, so OnRenderImage skips the extra copy.
        if (cam.actualRenderingPath == RenderingPath.DeferredLighting)
            activeRT = RenderTexture.active;
        else
            activeRT = null;
    }


    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (cam.actualRenderingPath == RenderingPath.DeferredLighting && activeRT)
        {
            if (src.format == activeRT.format)
                Graphics.Blit(src, activeRT);
            else if (Application.isEditor)
                Debug.LogWarning("Cant resolve texture, because of different formats!");
        }
        Graphics.Blit(src, dest);
    }
}
