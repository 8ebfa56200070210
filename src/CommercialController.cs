/*
 * Gates ad show requests behind a lazily created connectivity checker and tracks rewarded video
 * state through callback methods. Each show method first checks isInternetConnectionValid and the
 * matching loaded flag. The rewarded variants store either a completion callback or a token
 * request, and onRewardedVideoFinished later consumes it. onRewardedVideoShown,
 * onRewardedVideoFinished and onRewardedVideoClosed keep the in-progress flag up to date. Awake
 * calls InitInstance, and the AfterInitInstance override forwards to Initialize.
 */
using System;
using UnityEngine;

/// <summary>
/// Commercials controller.
/// </summary>
public class CommercialController : Singleton<CommercialController>
{
    const string AppKey = "YOUR_APPODEAL_APP_KEY";

    #region Constants

    #endregion

    #region Constructors

    #endregion

    #region Inspector Variables

    #endregion

    #region Member Variables
    /// <summary>
    /// Set to true when a rewarded video that was requested with a token finishes; this class only
    /// ever sets it to true.
    /// </summary>
    public bool videoToken = false;

    /// <summary>
    /// Records whether the pending rewarded video should set videoToken; it is cleared after each
    /// finished video.
    /// </summary>
    private bool mVideoTokenRquest = false;

    private bool mVideoAdvertisementInProgress = false;

    /// <summary>
    /// Holds a single pending listener; a new callback request replaces it, and the token overload
    /// clears it.
    /// </summary>
    private Action<bool> mVideoWatchedCallback;

    private GameObject mInternetReachabilityGameObject;
    private InternetReachabilityVerifier mInternetReachability;
    #endregion

    #region Nested Classes
    #endregion

    #region Properties

    public int lifetimeInterstitialsShows
    {
        get
        {
            // The count is persisted in PlayerPrefs and reads 0 until something has been stored.
            return PlayerPrefs.GetInt("LifetimeInterstitials", 0);
        }
        set
        {
            int lifetimeInterstitialsShows = PlayerPrefs.GetInt("LifetimeInterstitials", 0) + 1;
            PlayerPrefs.SetInt("LifetimeInterstitials", lifetimeInterstitialsShows);
        }
    }

    private InternetReachabilityVerifier internetReachability
    {
        get
        {
            // Unity's null comparison also treats a destroyed component as null, so a destroyed
            // verifier is replaced on the next read.
            if (mInternetReachability == null || mInternetReachability.gameObject == null)
            {
                mInternetReachabilityGameObject = CreateInternetReachabilityVerifier(out mInternetReachability);
            }
            return mInternetReachability;
        }
    }

    /// <summary>
    /// Reading this may create the verifier object; only the NetVerified status counts as
    /// connected, so pending or failed checks report false.
    /// </summary>
    public bool isInternetConnectionValid { get { return internetReachability.status == InternetReachabilityVerifier.Status.NetVerified; } }
    public bool isVideoAdvertisementInProgress { get { return mVideoAdvertisementInProgress; } }
    /// <summary>
    /// These are fixed values: only the rewarded check reports loaded, so the interstitial,
    /// skippable and banner show paths never pass their gate.
    /// </summary>
    public bool isRewardedVideoAdvertisementLoaded { get { return true; } }
    public bool isInterstitialAdvertisementLoaded { get { return false; } }
    public bool isSkippableVideoAdvertisementLoaded { get { return false; } }
    public bool isBannerAdvertisementLoaded { get { return false; } }

    #endregion

    #region Events

    #endregion

    #region Override MonoBehaviour Functions

    public override void AfterInitInstance()
    {
        Initialize();
    }

    void Awake()
    {
        InitInstance();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    public void Initialize()
    {
    }

    public void RequestAdvertisements()
    {
    }

    /// <summary>
    /// Clears any stored callback so that a token-style show does not also fire an older listener;
    /// nothing is recorded when offline.
    /// </summary>
    public void ShowRewardedVideoAdvertisement(bool iCreateToken = false)
    {
        if (isInternetConnectionValid && isRewardedVideoAdvertisementLoaded)
        {
            mVideoWatchedCallback = null;
            mVideoTokenRquest = iCreateToken;
        }
    }

    /// <summary>
    /// Replaces any previous listener; when offline nothing is stored, and the callback is not
    /// invoked by this class.
    /// </summary>
    public void ShowRewardedVideoAdvertisement(Action<bool> iVideoWatchedCallback)
    {
        if (isInternetConnectionValid && isRewardedVideoAdvertisementLoaded)
        {
            mVideoWatchedCallback = iVideoWatchedCallback;
        }
    }

    public void ShowBannerAdvertisement(bool iDisplayAtTop = true)
    {
        if (isInternetConnectionValid && isBannerAdvertisementLoaded)
        {
        }
    }

    public void HideBannerAdvertisement()
    {
    }

    /// <summary>
    /// The interstitial takes precedence; the skippable video is tried only when no interstitial is
    /// loaded.
    /// </summary>
    public void ShowInterstitialOrSkippableAdvertisement()
    {
        if (isInternetConnectionValid)
        {
            if (isInterstitialAdvertisementLoaded)
                ShowInterstitialAdvertisement();
            else if (isSkippableVideoAdvertisementLoaded)
                ShowSkippableVideoAdvertisement();
        }
    }
    #endregion

    #region Callbacks

    public void onInterstitialLoaded()
    {
    }

    public void onInterstitialFailedToLoad()
    {
        Debug.LogError("Appodeal InterstitialAd loading failed.");
    }

    public void onInterstitialShown()
    {
    }

    public void onInterstitialClosed()
    {
    }

    public void onInterstitialClicked()
    {
    }

    private void OutInternetReachabilityStatusChanged(InternetReachabilityVerifier.Status iNewStatus)
    {
    }

    public void onRewardedVideoLoaded()
    {
    }
    public void onRewardedVideoFailedToLoad()
    {
    }


    public void onRewardedVideoShown()
    {
        mVideoAdvertisementInProgress = true;
    }

    /// <summary>
    /// Fires and clears the callback so it runs at most once per request, then applies and resets
    /// the token request. Example: ShowRewardedVideoAdvertisement(true) followed by this callback
    /// sets videoToken to true; a later finish without a new request leaves it unchanged.
    /// </summary>
    public void onRewardedVideoFinished(int amount, string name)
    {
        mVideoAdvertisementInProgress = false;

        if (mVideoWatchedCallback != null)
        {
            mVideoWatchedCallback(true);
            mVideoWatchedCallback = null;
        }

        if (mVideoTokenRquest)
            videoToken = true;

        mVideoTokenRquest = false; 
    }

    /// <summary>
    /// Closing also ends the in-progress state, including for videos closed without finishing;
    /// neither the callback nor the token request is cleared here.
    /// </summary>
    public void onRewardedVideoClosed()
    {
        
        mVideoAdvertisementInProgress = false;
    }
    #endregion

    #region Private Methods

    public void ShowInterstitialAdvertisement()
    {
        if (isInternetConnectionValid && isInterstitialAdvertisementLoaded)
        {
        }
    }

    private void ShowSkippableVideoAdvertisement()
    {
        if (isInternetConnectionValid && isSkippableVideoAdvertisementLoaded)
        {
        }
    }

    private GameObject CreateInternetReachabilityVerifier(out InternetReachabilityVerifier outInternetReachabilityVerifier)
    {
        // DontDestroyOnLoad keeps the verifier alive across scene loads, and the status delegate
        // routes changes to OutInternetReachabilityStatusChanged.
        GameObject internetReachabilityGameObject = new GameObject("Fyber Internet Reachability Verifier");
        DontDestroyOnLoad(internetReachabilityGameObject);
        outInternetReachabilityVerifier = internetReachabilityGameObject.AddComponent<InternetReachabilityVerifier>();
        outInternetReachabilityVerifier.statusChangedDelegate += new InternetReachabilityVerifier.StatusChangedDelegate(OutInternetReachabilityStatusChanged);
        return internetReachabilityGameObject;
    }

    #endregion
}
