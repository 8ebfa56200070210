/*
 * Shows or hides a special-offer sprite by polling the in-app controller every three seconds and
 * setting the sprite fully opaque or fully transparent.
 */
using System;
using UnityEngine;

[Serializable]
public class SpecialOfferSign : MonoBehaviour
{

    public Core_InAppControlSc innappController;
    public bool isAvtive;
    public SpriteRenderer spriteRenderer;
    public float bipFactor = 0.32f;
    private Color cacheTransp = new Color(1, 1, 1, 0);
    private Color cacheSolid = new Color(1, 1, 1, 1);
    private float time;

    public void Awake()
    {
        // Runs the first check at once and then every 3 seconds; the sign's animation clip must be
        // named "iSignAnim" on this object's Animation component.
        this.InvokeRepeating("CheckSpecialOffer", 0f, 3f);
        ((Animation)GetComponent(typeof(Animation))).Play("iSignAnim");
    }

    public void CheckSpecialOffer()
    {
        isAvtive = innappController.IsSpecialInApp();
        if (isAvtive)
        {
            // Both colours are white, so only the alpha changes between visible and hidden.
            spriteRenderer.color = cacheSolid;
        }
        else
        {
            spriteRenderer.color = cacheTransp;
        }
    }

    public void Update()
    {
    }
}
