/*
 * Moves a plane in front of the target camera and gives it each listed shader in turn, one per
 * frame, then destroys its own game object. WarmUp is a coroutine that calls Start itself, so the
 * plane is found even if Start has not run yet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShaderWarmUpSc : MonoBehaviour {
    public Camera trgCam;
    private Transform warmPlane;
    public Shader[] Shaders;

    public void Start() {
        this.warmPlane = this.transform.FindChild("warmPlane");
    }

    public IEnumerator WarmUp() {
        this.Start();
        this.warmPlane.position = this.trgCam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0.5f));
        this.warmPlane.LookAt(this.trgCam.transform);
        Vector3 angles = this.warmPlane.eulerAngles;
        angles.x += 90f;
        this.warmPlane.eulerAngles = angles;
        foreach (Shader warmShader in this.Shaders) {
            this.warmPlane.renderer.material.shader = warmShader;
            yield return null;
        }
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
