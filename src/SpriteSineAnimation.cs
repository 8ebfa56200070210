/*
 * Pulses a sprite's alpha with a sine wave whose strength fades in after the renderer is enabled
 * and resets to zero while it is disabled.
 */
using UnityEngine;

[System.Serializable]
public class SpriteSineAnimation : MonoBehaviour
{

    private SpriteRenderer mRenderer;
    /// <summary>
    /// Phase offset in seconds, so sprites with different shifts pulse out of step.
    /// </summary>
    public float mAnimShift;
    private float mActivityAnimation;

    public void Start()
    {
        mRenderer = (SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer));
        if (mRenderer == null)
        {
            Debug.LogError("Sprite Animator: Unable to get SpriteRenderer component");
        }
    }

    public void Update()
    {
        // The factor swings between 0.4 and 0.8 over about 5.7 s; at full activity the peak alpha
        // is 0.8. The value uses the activity from the previous frame.
        float animAlpha = mActivityAnimation * (0.6f + (Mathf.Sin((Time.time + mAnimShift) * 1.1f)) * 0.2f);
        Color tempColor = mRenderer.color;
        tempColor.a = animAlpha;
        mRenderer.color = tempColor;
        if ((!mRenderer.enabled))
        {
            // Resetting while the renderer is hidden makes the pulse fade in again from zero each
            // time it is shown.
            mActivityAnimation = 0;
        }
        else if ((!(1 <= mActivityAnimation)))
        {
            mActivityAnimation = Mathf.Lerp(mActivityAnimation, 1, Time.deltaTime * 1.2f);
        }
    }
}
