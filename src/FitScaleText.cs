/*
 * Sets this object's scale to the rendered bounds size of a text mesh, measured at the original
 * scale each frame.
 */
using UnityEngine;

public class FitScaleText : MonoBehaviour
{
    public TextMesh textMesh;
    private Vector3 originalScale;
    private Vector3 tmpScale = Vector3.zero;

    void Start()
    {
        originalScale = transform.localScale;
        if (textMesh == null)
        {
            textMesh = GetComponentInChildren<TextMesh>();
            // Runs one fit immediately after finding the child text mesh.
            Update();
        }
    }

    void Update()
    {
        transform.localScale = originalScale;
        Vector3 size = textMesh.renderer.bounds.size;
        transform.localScale = size;
    }
}
