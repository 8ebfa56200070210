/*
 * Slides the attached object along local X each frame, toward a shown or a hidden position
 * depending on whether the rewarded video is loaded and the connection is valid.
 */
using UnityEngine;

public class FreeSoulsBtn : MonoBehaviour 
{
	void Start () 
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
        UpdateStatusPositionX();
	}

    private void UpdateStatusPositionX()
    {
        float valueX = Singleton<CommercialController>.Instance.isInternetConnectionValid && Singleton<CommercialController>.Instance.isRewardedVideoAdvertisementLoaded ? 0.09780f : -0.1160f;
        
        Vector3 transformLocal = base.gameObject.transform.localPosition;
        // A factor of deltaTime * 2 eases toward the target; at a delta of 0.02, each frame closes
        // 4% of the remaining gap.
        float nextPositionX = Mathf.Lerp(transformLocal.x, valueX, Time.deltaTime * 2f);

        base.gameObject.transform.localPosition = new Vector3(nextPositionX, base.gameObject.transform.localPosition.y, base.gameObject.transform.localPosition.z);
    }
}
