/*
 * Captures a screenshot through a camera render, stamps it with a scaled watermark, and handles
 * sharing and page-like reward flows. PreMakeScreenShoot renders the attached camera into a render
 * texture, and GetScreenshot later copies that texture into a readable Texture2D, so the render
 * must happen first. Like rewards broadcast an amount of 1, request popup 20 and fill the popup
 * texts shortly after. Share results are reported once through the stored ConfirmReturn callback.
 */
using UnityEngine;
using UnityEngine.UI;

using System;


public class DataSender : MonoBehaviour
{

    public Texture2D watermark;
    #region RateTheGame
    #endregion

    #region ShareTheGame

    public RenderTexture lastPreMakeRenderTex;


    #endregion

    public delegate void ConfirmReturn(bool isSucceed);
    /// <summary>
    /// Holds a single pending share callback, which is cleared after it fires.
    /// </summary>
    protected ConfirmReturn _confirmReturn;

    private string _text = string.Empty;

    private Camera _camera;
    [SerializeField]
    private RenderTexture renderTexure;
    [SerializeField]
    private Texture2D screenShot;

    private Button faceBookLikeBtn;
    private bool isStartRate;
    private bool isShareCheck;
    /// <summary>
    /// The number of seconds the app must stay away during the like flow for the like to count.
    /// </summary>
    private float timeToConfirmLike = 7;
    private DateTime dt;
    private bool isFaceBook;
    private bool isTwitter;
    private bool isScreenRendered;
    private bool isMakePreShoot;

    private void Awake()
    {
        _camera = GetComponent<Camera>();
    }
    void Start()
    {
        // Both buffers are sized to the screen so that GetScreenshot can read the full screen
        // rectangle from them.
        renderTexure = new RenderTexture(Screen.width, Screen.height, 24);
        screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		// A pending like attempt stored in prefs is consumed once: the flag is cleared, and the
		// reward is granted two seconds later.
		if(SPlayerPrefs.GetInt("TryFB",0) == 1)
		{
			SPlayerPrefs.SetInt("TryFB",0);
			Invoke("CallStartFBLike",2f);
		}
    }

    void CallStartFBLike()
    {
		// Both GameObject.Find lookups expect objects with these exact names in the scene; the
		// popup text is filled 0.05 s after the popup is requested.
		GameObject.Find("SceneControl").BroadcastMessage("AddGemsFromfaceBookLike", 1);
		SPlayerPrefs.SetInt("FaceBookLiked",1);
		GameObject.Find("PopupControl").BroadcastMessage("CallPopUp", 20);
		Invoke("ShowGiftSuccsedPopUp", 0.05F);
		Debug.Log("gems added for like");

    }

    public void ShareToTwitter(string text, ConfirmReturn confirmReturn = null)
    {
        _confirmReturn = confirmReturn;
        _text = text;
        isTwitter = true;
        SendTWMess();
    }

    public void PreMakeScreenShoot()
    {
        if (renderTexure == null)
            renderTexure = new RenderTexture(Screen.width, Screen.height, 24);
        if (screenShot == null)
            screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        isMakePreShoot = true;
        // The target is set back to null right after the single Render, so the camera returns to
        // drawing on screen.
        _camera.targetTexture = renderTexure;
        _camera.Render();
        _camera.targetTexture = null;
        lastPreMakeRenderTex = renderTexure;
    }

    #region RateTheGame

    void RateTheGame(string androidId, string iosID)
    {
    }
    #endregion

    #region FaceBookLike


    public void FaceBookLikePage(Button faceBookLikeBtn)
    {


    }

    void OnApplicationPause(bool focusStatus)
    {


        DateTime dtNew = DateTime.Now;
        TimeSpan timeSpan = dtNew - dt;

        // Unity passes false here when the app resumes, so the inner branch runs on return and
        // compares the time elapsed since dt.
        if (isShareCheck)
        {
            if (!focusStatus)
            {
                // Gaps of 0.1 s or less are ignored. Example: 8 s away meets the 7 s threshold and
                // grants the reward, while 3 s away shows the failure popup. Both outcomes clear
                // isStartRate, so each flow resolves once.
                if (timeSpan.TotalSeconds > 0.1F && isStartRate)
                {
					SPlayerPrefs.SetInt("TryFB",0);
                    if (timeSpan.TotalSeconds >= timeToConfirmLike)
                    {
                        isStartRate = false;

                        GameObject.Find("SceneControl").BroadcastMessage("AddGemsFromfaceBookLike", 1);
                        SPlayerPrefs.SetInt("FaceBookLiked", 1);
                        if (faceBookLikeBtn != null)
                            faceBookLikeBtn.gameObject.SetActive(false);

                        GameObject.Find("PopupControl").BroadcastMessage("CallPopUp", 20);
                        Invoke("ShowGiftSuccsedPopUp", 0.05F);

						Debug.Log("gems added for like");

	                }

                    else
                    {
                        isStartRate = false;

                        GameObject.Find("PopupControl").BroadcastMessage("CallPopUp", 20);
                        Invoke("ShowGiftFailedPopUp", 0.05F);

						Debug.Log("gems NOT added for like. NO LIKE");

                    }
                }
            }
        }
    }

    void ShowGiftSuccsedPopUp()
    {

        // If no popup instance with this name exists yet, the texts are left as they are.
        if (GameObject.Find("PopUpMesh_CustomGiftGem(Clone)"))
        {
            GameObject.Find("PopUpMesh_CustomGiftGem(Clone)").transform.FindChild("Pop_Text").GetComponent<TextMesh>().text = Singleton<LocalizationController>.Instance.GetStr("FACEBOOK_PAGE_WAS_LIKED");
            GameObject.Find("PopUpMesh_CustomGiftGem(Clone)").transform.FindChild("Pop_Text2").GetComponent<TextMesh>().text = Singleton<LocalizationController>.Instance.GetStr("1_GEMS");
        }
    }

    void ShowGiftFailedPopUp()
    {

        if (GameObject.Find("PopUpMesh_CustomGiftGem(Clone)"))
        {
            GameObject.Find("PopUpMesh_CustomGiftGem(Clone)").transform.FindChild("Pop_Text").GetComponent<TextMesh>().text = Singleton<LocalizationController>.Instance.GetStr("FACEBOOK_PAGE_FAILED");
            GameObject.Find("PopUpMesh_CustomGiftGem(Clone)").transform.FindChild("Pop_Text2").GetComponent<TextMesh>().text = Singleton<LocalizationController>.Instance.GetStr("0_GEMS");
        }
    }
    #endregion

    void SendTWMess()
    {
    }

    /// <summary>
    /// Each share outcome invokes the callback at most once and then drops it.
    /// </summary>
    void ShareCancelEvent()
    {
        if (_confirmReturn != null)
        {
            _confirmReturn(false);
            _confirmReturn = null;
        }
    }

    void ShareSucseesEvent(string type)
    {
        if (_confirmReturn != null)
        {
            _confirmReturn(true);
            _confirmReturn = null;
        }
    }

    public string ScreenShotName()
    {
        return System.IO.Path.Combine(Application.persistentDataPath, "screen.png");
    }

    public Texture2D GetScreenshot()
    {
        #region
        RenderTexture.active = renderTexure;
        // ReadPixels copies from RenderTexture.active, so the render texture must be active here
        // and already hold the frame from PreMakeScreenShoot.
        screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenShot.Apply();
        Camera.main.targetTexture = null;
        RenderTexture.active = null;
        #endregion


        if (watermark != null)
        {
            var mark = (Texture2D)Texture2D.Instantiate(watermark);
            var scale = 1.0f;
            if (Screen.width > Screen.height) {
                // The scale fits the watermark inside the screen, and the copy is then shrunk by
                // 3.5 in landscape or 2.75 otherwise. Example: a 1920x1080 screen with a 512x256
                // mark gives scale min(3.75, 4.22)=3.75 and a 548x274 copy.
                scale = Mathf.Min((float)Screen.width / (float)watermark.width, (float)Screen.height / (float)watermark.height);
                TextureScale.Bilinear(mark, (int)(watermark.width * scale / 3.5f), (int)(watermark.height * scale / 3.5f));
            }
            else {
                scale = Mathf.Min((float)Screen.width / (float)watermark.width, (float)Screen.height / (float)watermark.height);
                TextureScale.Bilinear(mark, (int)(watermark.width * scale / 2.75f), (int)(watermark.height * scale / 2.75f));
            }

            // Continuing the same example: x = max(960+55, 1920-548) = 1372 and y = min(594+274,
            // 1080-274) = 806.
            var placement = new Vector2(Mathf.Max(screenShot.width / 2f + 55, screenShot.width - mark.width), 
                Mathf.Min(screenShot.height / 2f * 1.1f + mark.height, screenShot.height - mark.height));

            for (int x = 0; x < mark.width; x++)
            {
                for (int y = 0; y < mark.height; y++)
                {
                    var color = mark.GetPixel(x, y);
                    var shotColor = screenShot.GetPixel(x + (int)placement.x, y + (int)placement.y);

                    // Fully transparent pixels are skipped; other pixels have their alpha reduced
                    // to 85% and are blended over the screenshot color using that alpha.
                    if (color.a != 0)
                    {
                        color.a *= 0.85f;
                        color.r = color.r * color.a + shotColor.r * (1.0f - color.a);
                        color.g = color.g * color.a + shotColor.g * (1.0f - color.a);
                        color.b = color.b * color.a + shotColor.b * (1.0f - color.a);

                        screenShot.SetPixel(x + (int)placement.x, y + (int)placement.y, color);
                    }
                }
            }

            // Apply uploads the edited pixels; without it the texture would still show the
            // unmarked image when rendered.
            screenShot.Apply();
        }

        return screenShot;
    }
}
