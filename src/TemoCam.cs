/*
 * Sways the object's yaw back and forth: the target angle sweeps from -3 to 3 degrees and back
 * every 12 seconds, and the current yaw eases toward it each frame.
 */
using System;
using UnityEngine;

[Serializable]
public class TemoCam : MonoBehaviour
{
    public TemoCam()
    {
    }

    public void Update()
    {
        float y = -3 + Mathf.PingPong(Time.time, 6);
        Vector3 angles = transform.eulerAngles;
        angles.y = Mathf.LerpAngle(angles.y, y, Time.deltaTime);
        transform.eulerAngles = angles;
    }
}
