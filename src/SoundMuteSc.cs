/*
 * Each frame, enables or disables the AudioSource on this object to match the global sound flag,
 * so the source mutes with the rest of the game's sound.
 */
using UnityEngine;

[System.Serializable]
public class SoundMuteSc : MonoBehaviour
{

    private AudioSource mySurce;

    public void Start()
    {
        // Taken once in Start; the object must carry an AudioSource, or Update fails on the null
        // reference.
        mySurce = transform.audio;
    }

    public void Update()
    {
        if ((mySurce.enabled && !Sound.SounActive))
        {
            mySurce.enabled = false;
        }
        if (((!mySurce.enabled && Sound.SounActive)))
        {
            mySurce.enabled = true;
        }
    }
}
