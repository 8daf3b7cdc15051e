/*
 * Drives the in-game menus. It shows the monster-count panel, the level label and the win and lose
 * panels, and it handles pause and resume through Time.timeScale. The sound and music toggles read
 * and write the CSDL preferences, then reload the toggles from those values. Restart and next
 * level both reload the current scene; next level first raises the static Stt.levelnumber, which
 * keeps its value across the reload.
 */
using UnityEngine;

public class NGUIControl : MonoBehaviour
{
    public GameObject panelInformationMonsterNumber;

    public UILabel lblnumber_dinosaur;

    public UILabel lblnumber_wolf;

    public UILabel lblnumber_levelname;

    public UIToggle btnmusic;

    public UIToggle btnsound;

    public EasyJoystick easyJoyStick;

    public GameObject panel_gameover;

    public GameObject panel_wingame;

    private SoundManager soundmanager;

    private void Start()
    {
        this.soundmanager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
    }

    public void showpanelInformationMonsterNumber()
    {
        this.panelInformationMonsterNumber.SetActive(true);
        this.lblnumber_dinosaur.text = Stt.numberMonster_dinosaur + string.Empty;
        this.lblnumber_wolf.text = Stt.numberMonster_wolf + string.Empty;
        this.panelInformationMonsterNumber.GetComponent<TweenPosition>().PlayForward();
        // The panel tweens in now and tweens back out three seconds later through
        // hidepanelInformationMonsterNumber.
        Invoke("hidepanelInformationMonsterNumber", 3f);
    }

    public void changeLevel()
    {
        this.lblnumber_levelname.text = "Sesion " + Stt.levelnumber + "-" + Stt.levelchild_number;
    }

    public void button_pause()
    {
        // Pausing only happens when time runs at exactly normal speed, so a second press while
        // paused does nothing.
        if (Time.timeScale == 1f)
        {
            Time.timeScale = 0f;
            // The joystick is turned off so it takes no input while the game is paused.
            this.easyJoyStick.enable = false;
            this.soundmanager.play_sbuttonclick();
            this.soundmanager.stop_mMusicnen();
            // The toggles are refreshed from the stored preferences just before the pause menu is
            // shown.
            this.loadSoundAndMusic();
        }
    }

    private void loadSoundAndMusic()
    {
        // A stored value of 1 sets the toggle to false, and any other value sets it to true.
        if (CSDL.getIPlayPref(CSDL.sound) == 1)
        {
            this.btnsound.value = false;
        }
        else
        {
            this.btnsound.value = true;
        }
        if (CSDL.getIPlayPref(CSDL.music) == 1)
        {
            this.btnmusic.value = false;
        }
        else
        {
            this.btnmusic.value = true;
        }
    }

    public void button_resume()
    {
        // Resuming only happens from a full stop, which undoes button_pause.
        if (Time.timeScale == 0f)
        {
            Time.timeScale = 1f;
            this.easyJoyStick.enable = true;
            this.soundmanager.play_sbuttonclick();
            this.soundmanager.play_mMusicnen();
        }
    }

    public void toggle_musicchange()
    {
        // The stored value flips between 0 and 1, and the click sound only plays when it becomes
        // 1.
        if (CSDL.getIPlayPref(CSDL.music) == 0)
        {
            print("music on");
            CSDL.setIPlayPref(CSDL.music, 1);
            this.soundmanager.play_sbuttonclick();
        }
        else
        {
            print("music off");
            CSDL.setIPlayPref(CSDL.music, 0);
        }
        this.loadSoundAndMusic();
    }

    public void button_restart()
    {
        print("restart");
        Application.LoadLevel(Application.loadedLevel);
    }

    public void button_exit()
    {
        print("exit");
        Application.Quit();
    }

    public void button_nextlevel()
    {
        print("next level");
        // Stt.levelchild_number is left as it is; only the level number goes up before the same
        // scene reloads.
        Stt.levelnumber++;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void toggle_soundchange()
    {
        if (CSDL.getIPlayPref(CSDL.sound) == 0)
        {
            print("btnsound on");
            CSDL.setIPlayPref(CSDL.sound, 1);
            this.soundmanager.play_sbuttonclick();
        }
        else
        {
            print("btnsound off");
            CSDL.setIPlayPref(CSDL.sound, 0);
        }
        this.loadSoundAndMusic();
    }

    public void showlose()
    {
        this.easyJoyStick.enable = false;
        this.panel_gameover.SetActive(true);
        this.panel_gameover.GetComponent<TweenPosition>().PlayForward();
    }

    public void showwin()
    {
        this.easyJoyStick.enable = false;
        this.panel_wingame.SetActive(true);
        this.panel_wingame.GetComponent<TweenPosition>().PlayForward();
    }

    /// <summary>
    /// Called by the Invoke in showpanelInformationMonsterNumber; it plays the tween backward and
    /// leaves the panel active.
    /// </summary>
    private void hidepanelInformationMonsterNumber()
    {
        this.panelInformationMonsterNumber.GetComponent<TweenPosition>().PlayReverse();
    }
}
