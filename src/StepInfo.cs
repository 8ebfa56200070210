/*
 * Holds one recorded step: a world position and a rotation value.
 */
using UnityEngine;

[System.Serializable]
public class StepInfo
{

    public Vector3 position;
    public float rotation = new float();
}
