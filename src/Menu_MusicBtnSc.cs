/// <summary>
/// Turns music or sound effects on and off from a menu button and keeps a two-renderer icon
/// matching the setting. Start caches the Menu_BtnSc on the same object. In each Update, while that
/// button reports Active, it calls settime(false) on GameGui's TempPauseBtn and flips music when
/// thisMusic is set, or sound otherwise. It then shows rend[0] when that setting is on and rend[1]
/// when it is off.
/// </summary>
[System.Serializable]
public class Menu_MusicBtnSc : UnityEngine.MonoBehaviour
{
    private Menu_BtnSc myBtn;

    public bool thisMusic;

    public UnityEngine.Renderer[] rend;

    public Menu_MusicBtnSc()
    {
    }

    public void Start()
    {
        this.myBtn = (Menu_BtnSc)base.transform.GetComponent(typeof(Menu_BtnSc));
    }

    public void Update()
    {
        if (this.myBtn.Active)
        {
            ((TempPauseBtn)UnityEngine.GameObject.Find("GameGui").GetComponent(typeof(TempPauseBtn))).settime(false);
            if (this.thisMusic)
            {
                Sound.SwitchMusic();
            }
            else
            {
                Sound.SwitchSound();
            }
        }
        if (this.thisMusic)
        {
            // The renderers are only written when rend[0] disagrees with the current setting.
            if (Sound.MusicActive && !this.rend[0].enabled)
            {
                this.rend[0].enabled = true;
                this.rend[1].enabled = false;
            }
            if (!Sound.MusicActive && this.rend[0].enabled)
            {
                this.rend[0].enabled = false;
                this.rend[1].enabled = true;
            }
        }
        else
        {
            if (Sound.SounActive && !this.rend[0].enabled)
            {
                this.rend[0].enabled = true;
                this.rend[1].enabled = false;
            }
            if (!Sound.SounActive && this.rend[0].enabled)
            {
                this.rend[0].enabled = false;
                this.rend[1].enabled = true;
            }
        }
    }

    public void Main()
    {
    }
}
