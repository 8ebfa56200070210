/*
 * Any collider entering this trigger makes the generator control switch the skybox to the
 * configured change type. The generator is looked up by scene object name on every entry.
 */
using System;
using UnityEngine;

[Serializable]
public class SkyboxChanger : MonoBehaviour
{
    public skyboxChangeType ChangeType;

    public SkyboxChanger()
    {
    }

    public void OnTriggerEnter(Collider other)
    {
        ((Core_GeneratorSc) GameObject.Find("GeneratorControl").GetComponent(typeof (Core_GeneratorSc))).ChangeSkybox(this.ChangeType);
    }
}
