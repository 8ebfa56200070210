/*
 * Scrolls the renderer's main texture vertically at Speed units per second to animate falling
 * water.
 */
using System;
using UnityEngine;

[Serializable]
public class WaterFallAnimSc : MonoBehaviour
{
    private Vector2 AnimUV = Vector2.zero;
    private Material Mat;

    public float Speed;

    public WaterFallAnimSc()
    {
    }

    public void Start()
    {
        // renderer.material returns this renderer's own material instance, so only this object
        // scrolls.
        Mat = transform.renderer.material;
    }

    public void Update()
    {
        AnimUV.y += Time.deltaTime * Speed;
        Mat.SetTextureOffset("_MainTex", AnimUV);
        // The offset wraps back by one once it passes 1, for example 1.02 becomes 0.02, which
        // looks the same on a repeating texture.
        if (AnimUV.y > 1f)
        {
            AnimUV.y -= 1f;
        }
    }
}
