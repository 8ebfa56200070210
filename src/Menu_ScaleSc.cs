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

    private float LowerElDistance;

    private float UpperElDistance;

    private float SliderElDistence;

    private float BackPlateFix;

    public Menu_ScaleSc()
    {
    }

    /// <summary>
    /// Pins anchors to screen edges, then shrinks element groups until reference points stop
    /// overlapping, so the layout fits any aspect ratio.
    /// </summary>
    public void Start()
    {
        this.AnchorElements[1].position = base.camera.ViewportToWorldPoint(new Vector3(0f, 0f, 2f));
        this.AnchorElements[2].position = base.camera.ViewportToWorldPoint(new Vector3(1f, 0f, 0.8f));
        this.AnchorElements2[0].position = base.camera.ViewportToWorldPoint(new Vector3(1f, 1f, 2f));
        this.AnchorElements2[1].position = base.camera.ViewportToWorldPoint(new Vector3(0f, 1f, 2f));
        this.AnchorElements3[0].position = base.camera.ViewportToWorldPoint(new Vector3(0.5f, 0.14f, 1f));
        Vector3 vector = this.ScalePoints[0].InverseTransformPoint(this.ScalePoints[1].position);
        this.LowerElDistance = vector.x;
        Vector3 vector2 = this.ScalePoints[4].InverseTransformPoint(this.ScalePoints[3].position);
        this.UpperElDistance = vector2.x;
        // Each step shrinks AnchorElements2 by 5% and measures again; if scaling never brings the
        // distance to zero or below, this loop never ends. Upper group must be finished first
        // because ScalePoints[3] is used for the lower slider fit.
        while (this.UpperElDistance > 0f)
        {
            this.UpdateScale2();
        }
        // Each step scales AnchorElements by 0.975, stopping once ScalePoints[1] is no longer to
        // the right of ScalePoints[0] in its local space.
        while (this.LowerElDistance > 0f)
        {
            this.UpdateScale();
        }
        Vector3 position = this.ScalePoints[6].position;
        float y = position.y;
        Vector3 position2 = this.AnchorElements[0].position;
        position2.y = y;
        this.AnchorElements[0].position = position2;
        Vector3 position4 = this.ScalePoints[5].position;
        float y2 = position4.y;
        Vector3 position5 = this.AnchorElements3[0].position;
        position5.y = y2;
        this.AnchorElements3[0].position = position5;
        // Slider scale has to be settled before UpdateSliderMat reads SlideMiddlePoint and the
        // slider top.
        this.UpdateSliderScale();
        this.UpdateSliderMat();
        this.AnchorElements3[1].position = base.camera.ViewportToWorldPoint(new Vector3(1f, 0f, 0.9f));
        Vector3 position6 = this.ScalePoints[2].position;
        float num = position6.y - 0.05f;
        Vector3 position7 = this.AnchorElements3[1].position;
        position7.y = num;
        this.AnchorElements3[1].position = position7;
        float x = base.camera.ViewportToWorldPoint(new Vector3(0f, 0f, 0.9f)).x;
        Vector3 position8 = this.AnchorElements3[2].position;
        position8.x = x;
        this.AnchorElements3[2].position = position8;
        float x2 = base.camera.ViewportToWorldPoint(new Vector3(0.975f, 0f, 0.9f)).x;
        Vector3 position9 = this.AnchorElements3[3].position;
        position9.x = x2;
        this.AnchorElements3[3].position = position9;
        this.CharBtns[0].position = base.camera.ViewportToWorldPoint(new Vector3(0f, 0.5f, 2f));
        this.CharBtns[1].position = base.camera.ViewportToWorldPoint(new Vector3(1f, 0.5f, 2f));
    }

    public void UpdateSliderMat()
    {
        Vector3 position = this.SlideMiddlePoint.position;
        this.SliderMat.SetFloat("_MiddlePos", -position.y + 0.05f);
        Vector3 position2 = this.SlideMiddlePoint.position;
        this.SliderMat2.SetFloat("_MiddlePos", -position2.y);
        Vector3 position3 = this.SlideMiddlePoint.position;
        this.SliderMat3.SetFloat("_MiddlePos", -position3.y + 0.05f);
        Vector3 position4 = this.AnchorElements3[0].position;
        float y = position4.y;
        Vector3 position5 = this.SlideMiddlePoint.position;
        float num = y - position5.y;
        Vector3 position6 = this.SlideMiddlePoint.position;
        // Passes the slider's world vertical range to the submenu and the shader clip values; the
        // 0.05 and 0.1 offsets and the 0.85 and 0.9 factors differ per material.
        this.SlideMenu.ArrayBounds = new Vector2(-position6.y, num);
        this.SliderMat.SetFloat("_Higth", num + 0.1f);
        this.SliderMat2.SetFloat("_Higth", num * 0.85f);
        this.SliderMat3.SetFloat("_Higth", num * 0.9f);
    }

    public void UpdateSliderScale()
    {
        Vector3 position = this.ScalePoints[3].position;
        float y = position.y;
        Vector3 position2 = this.ScalePoints[2].position;
        this.SliderElDistence = y - position2.y;
        // Rescales by 0.05% per step until the two points are within 0.01 world units vertically;
        // the tolerance must stay larger than one step's movement or it can oscillate forever.
        while (Mathf.Abs(this.SliderElDistence) > 0.01f)
        {
            Vector3 localScale = this.AnchorElements3[0].localScale;
            float x = localScale.x;
            x = ((this.SliderElDistence > 0f) ? (x * 1.0005f) : (x * 0.9995f));
            this.AnchorElements3[0].localScale = new Vector3(x, x, x);
            Vector3 position3 = this.ScalePoints[3].position;
            float y2 = position3.y;
            Vector3 position4 = this.ScalePoints[2].position;
            this.SliderElDistence = y2 - position4.y;
        }
        Vector3 position5 = this.AnchorElements3[0].position;
        float y3 = position5.y;
        Vector3 position6 = this.ScalePoints[2].position;
        // Middle point ends up halfway between the slider anchor and ScalePoints[2], e.g. y values
        // 1.0 and 0.2 give 0.6.
        float num = (y3 + position6.y) * 0.5f;
        Vector3 position7 = this.SlideMiddlePoint.position;
        position7.y = num;
        this.SlideMiddlePoint.position = position7;
    }

    public void UpdateScale()
    {
        for (int i = 0; i < this.AnchorElements.Length; i++)
        {
            Vector3 localScale = this.AnchorElements[i].localScale;
            float x = localScale.x;
            x *= 0.975f;
            this.AnchorElements[i].localScale = new Vector3(x, x, x);
        }
        // BackPlateFix only accumulates here, dropping 0.0075 per shrink step.
        this.BackPlateFix -= 0.0075f;
        Vector3 vector = this.ScalePoints[0].InverseTransformPoint(this.ScalePoints[1].position);
        this.LowerElDistance = vector.x;
    }

    public void UpdateScale2()
    {
        for (int i = 0; i < this.AnchorElements2.Length; i++)
        {
            Vector3 localScale = this.AnchorElements2[i].localScale;
            float x = localScale.x;
            x *= 0.95f;
            this.AnchorElements2[i].localScale = new Vector3(x, x, x);
        }
        Vector3 vector = this.ScalePoints[4].InverseTransformPoint(this.ScalePoints[3].position);
        this.UpperElDistance = vector.x;
    }

    public void Main()
    {
    }
}
