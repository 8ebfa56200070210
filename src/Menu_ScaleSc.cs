/*
 * Fits menu elements to the viewport of the camera on this same object at startup. Start pins
 * anchor groups to viewport corners and edges. It then shrinks AnchorElements2 and AnchorElements
 * in small steps until their reference points stop crossing, and aligns elements to the
 * ScalePoints. Finally it resizes the slider to span two points and pushes the slider's middle and
 * height into three materials and the SlideMenu's ArrayBounds.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Menu_ScaleSc : MonoBehaviour
{
    public Transform[] AnchorElements;

    public Transform[] ScalePoints;

    public Transform[] AnchorElements2;

    public Transform[] AnchorElements3;

    public Transform[] CharBtns;

    public Material SliderMat;

    public Material SliderMat2;

    public Material SliderMat3;

    public Transform SlideMiddlePoint;

    public Menu_SubMenuSc SlideMenu;

    /// <summary>
    /// x of ScalePoints[1] in ScalePoints[0]'s local space; the lower group is shrunk while this is
    /// positive.
    /// </summary>
    private float LowerElDistance;

    /// <summary>
    /// Same measure for ScalePoints[3] relative to ScalePoints[4], driving the upper group's
    /// shrinking.
    /// </summary>
    private float UpperElDistance;

    private float SliderElDistence;

    private float BackPlateFix;

    public Menu_ScaleSc()
    {
    }

    public void Start()
    {
        // Viewport coordinates run 0 to 1 across the screen and z is the distance from the camera,
        // so (0, 0, 2) is the bottom-left corner 2 units out.
        this.AnchorElements[1].position = base.camera.ViewportToWorldPoint(new Vector3(0f, 0f, 2f));
        this.AnchorElements[2].position = base.camera.ViewportToWorldPoint(new Vector3(1f, 0f, 0.8f));
        this.AnchorElements2[0].position = base.camera.ViewportToWorldPoint(new Vector3(1f, 1f, 2f));
        this.AnchorElements2[1].position = base.camera.ViewportToWorldPoint(new Vector3(0f, 1f, 2f));
        this.AnchorElements3[0].position = base.camera.ViewportToWorldPoint(new Vector3(0.5f, 0.14f, 1f));
        this.LowerElDistance = this.ScalePoints[0].InverseTransformPoint(this.ScalePoints[1].position).x;
        this.UpperElDistance = this.ScalePoints[4].InverseTransformPoint(this.ScalePoints[3].position).x;
        // Each pass of UpdateScale2 multiplies the upper group's scale by 0.95, so three passes
        // leave about 0.857 of the size; the lower group is fitted after it in 0.975 steps.
        while (this.UpperElDistance > 0f)
        {
            this.UpdateScale2();
        }
        while (this.LowerElDistance > 0f)
        {
            this.UpdateScale();
        }
        Vector3 position = this.AnchorElements[0].position;
        position.y = this.ScalePoints[6].position.y;
        this.AnchorElements[0].position = position;
        position = this.AnchorElements3[0].position;
        position.y = this.ScalePoints[5].position.y;
        this.AnchorElements3[0].position = position;
        // The slider is resized before its material values are set, because UpdateSliderMat reads
        // the SlideMiddlePoint that UpdateSliderScale moves.
        this.UpdateSliderScale();
        this.UpdateSliderMat();
        this.AnchorElements3[1].position = base.camera.ViewportToWorldPoint(new Vector3(1f, 0f, 0.9f));
        position = this.AnchorElements3[1].position;
        // Places this anchor at the right edge, 0.05 below ScalePoints[2].
        position.y = this.ScalePoints[2].position.y - 0.05f;
        this.AnchorElements3[1].position = position;
        position = this.AnchorElements3[2].position;
        position.x = base.camera.ViewportToWorldPoint(new Vector3(0f, 0f, 0.9f)).x;
        this.AnchorElements3[2].position = position;
        position = this.AnchorElements3[3].position;
        position.x = base.camera.ViewportToWorldPoint(new Vector3(0.975f, 0f, 0.9f)).x;
        this.AnchorElements3[3].position = position;
        this.CharBtns[0].position = base.camera.ViewportToWorldPoint(new Vector3(0f, 0.5f, 2f));
        this.CharBtns[1].position = base.camera.ViewportToWorldPoint(new Vector3(1f, 0.5f, 2f));
    }

    public void UpdateSliderMat()
    {
        this.SliderMat.SetFloat("_MiddlePos", -this.SlideMiddlePoint.position.y + 0.05f);
        this.SliderMat2.SetFloat("_MiddlePos", -this.SlideMiddlePoint.position.y);
        this.SliderMat3.SetFloat("_MiddlePos", -this.SlideMiddlePoint.position.y + 0.05f);
        // Height runs from the middle point up to the slider anchor. For example, anchor y 1.2 and
        // middle y 0.4 give 0.8, so the materials get 0.9, 0.68 and 0.72.
        float sliderHeight = this.AnchorElements3[0].position.y - this.SlideMiddlePoint.position.y;
        this.SlideMenu.ArrayBounds = new Vector2(-this.SlideMiddlePoint.position.y, sliderHeight);
        this.SliderMat.SetFloat("_Higth", sliderHeight + 0.1f);
        this.SliderMat2.SetFloat("_Higth", sliderHeight * 0.85f);
        this.SliderMat3.SetFloat("_Higth", sliderHeight * 0.9f);
    }

    public void UpdateSliderScale()
    {
        this.SliderElDistence = this.ScalePoints[3].position.y - this.ScalePoints[2].position.y;
        // Scales AnchorElements3[0] by 0.05% per pass until the heights of ScalePoints[3] and
        // ScalePoints[2] are within 0.01. It scales up while ScalePoints[3] is above
        // ScalePoints[2] and down otherwise.
        while (Mathf.Abs(this.SliderElDistence) > 0.01f)
        {
            float x = this.AnchorElements3[0].localScale.x;
            x = ((this.SliderElDistence > 0f) ? (x * 1.0005f) : (x * 0.9995f));
            this.AnchorElements3[0].localScale = new Vector3(x, x, x);
            this.SliderElDistence = this.ScalePoints[3].position.y - this.ScalePoints[2].position.y;
        }
        Vector3 position = this.SlideMiddlePoint.position;
        // The middle point sits halfway in height between the slider anchor and ScalePoints[2].
        position.y = (this.AnchorElements3[0].position.y + this.ScalePoints[2].position.y) * 0.5f;
        this.SlideMiddlePoint.position = position;
    }

    /// <summary>
    /// Each call shrinks every lower-group anchor by 2.5% and re-measures LowerElDistance for
    /// Start's loop.
    /// </summary>
    public void UpdateScale()
    {
        for (int i = 0; i < this.AnchorElements.Length; i++)
        {
            float x = this.AnchorElements[i].localScale.x * 0.975f;
            this.AnchorElements[i].localScale = new Vector3(x, x, x);
        }
        this.BackPlateFix -= 0.0075f;
        this.LowerElDistance = this.ScalePoints[0].InverseTransformPoint(this.ScalePoints[1].position).x;
    }

    public void UpdateScale2()
    {
        for (int i = 0; i < this.AnchorElements2.Length; i++)
        {
            float x = this.AnchorElements2[i].localScale.x * 0.95f;
            this.AnchorElements2[i].localScale = new Vector3(x, x, x);
        }
        this.UpperElDistance = this.ScalePoints[4].InverseTransformPoint(this.ScalePoints[3].position).x;
    }

    public void Main()
    {
    }
}
