/// <summary>
/// Each frame, mirrors a global music or sound flag onto the rend object and toggles that flag on
/// click. thisMusic picks the flag: when it is on, rend is hidden, when it is off, rend is shown,
/// and SetActive is called only when the state differs. SetMusicOrSouond plays the click, calls
/// settime(false) on GameGui's TempPauseBtn, and then switches the chosen flag, which Update shows
/// on the next frame.
/// </summary>
public class MusicAndSound : UnityEngine.MonoBehaviour
{
    public bool thisMusic;

    public UnityEngine.GameObject rend;

    public void Start()
    {
    }

    public void Update()
    {
        if (this.thisMusic)
        {
            if (Sound.MusicActive && this.rend.activeInHierarchy)
            {
                this.rend.SetActive(false);
            }
            if (!Sound.MusicActive && !this.rend.activeInHierarchy)
            {
                this.rend.SetActive(true);
            }
        }
        else
        {
            if (Sound.SounActive && this.rend.activeInHierarchy)
            {
                this.rend.SetActive(false);
            }
            if (!Sound.SounActive && !this.rend.activeInHierarchy)
            {
                this.rend.SetActive(true);
            }
        }
    }

    public void SetMusicOrSouond()
    {
        Sound.PlayBtnClick();
        TempPauseBtn tempPauseBtn = (TempPauseBtn)UnityEngine.GameObject.Find("GameGui").GetComponent(typeof(TempPauseBtn));
        tempPauseBtn.settime(false);
        if (this.thisMusic)
        {
            Sound.SwitchMusic();
        }
        else
        {
            Sound.SwitchSound();
        }
    }
}
