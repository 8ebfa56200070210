/*
 * Shows or hides a promotional button based on a stored per-bundle flag and the country check,
 * polling once per second. Hiding disables the image and button, stops the particles and moves the
 * offerwall mesh to a fixed depth. Showing again re-enables them and restarts both the particles
 * and the animation.
 */
using UnityEngine;
using UnityEngine.UI;
public class CrossPromoBtn : MonoBehaviour
{
    private Animation myAnimation;
    public CountryTest countryTest;
    public MeshRenderer offerwallMeshRenderer;
    public BoxCollider offerwallBoxCollider;
    private Image cI;
    private Button cb;
    private ParticleSystem cPS;
    private string bundle = "com.torritix.spiritrunonline";
    bool isShow = true;
    void Awake()
    {
        Invoke("ShowWithDelay", 1f);

        cI = gameObject.GetComponent<Image>();
        cb = gameObject.GetComponent<Button>();
        cPS = gameObject.GetComponentInChildren<ParticleSystem>();

        myAnimation = GetComponent<Animation>();

        // A stored value of 1 under the cp-prefixed key hides the button before the first poll;
        // isShow stays true, so the first Check hides it again and records the hidden state.
        if (PlayerPrefs.GetInt("cp" + bundle) == 1)
        {
            cI.enabled = false;
            cb.enabled = false;
            cPS.Stop();

            offerwallMeshRenderer.transform.localPosition = new Vector3(offerwallMeshRenderer.transform.localPosition.x, offerwallMeshRenderer.transform.localPosition.y, -0.2825f);
        }

        InvokeRepeating("Check", 1f, 1f);
    }

    void ShowWithDelay()
    {
        myAnimation.Play(PlayMode.StopAll);
    }

    void Check()
    {
        if (PlayerPrefs.GetInt("cp" + bundle, 0) == 1 || !countryTest.isCountryAwailable)
        {
            cI.enabled = false;
            cb.enabled = false;
            cPS.Stop();

            offerwallMeshRenderer.transform.localPosition = new Vector3(offerwallMeshRenderer.transform.localPosition.x, offerwallMeshRenderer.transform.localPosition.y, -0.2825f);

            isShow = false;
        }
        else
        {
            // isShow limits the re-show to a hidden-to-visible transition, so the animation is not
            // restarted every second.
            if (isShow == false)
            {
                isShow = true;
                cI.enabled = true;
                cb.enabled = true;
                cPS.Play();

                myAnimation.enabled = true;
                myAnimation.Play(PlayMode.StopAll);
            }
        }
    }
}
