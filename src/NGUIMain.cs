/*
 * Main-menu controller that sets up the CSDL keys, starts the music, and loads scene 1.
 */
using UnityEngine;

public class NGUIMain : MonoBehaviour
{
    private SoundManager soundmanager;

    private void Awake()
    {
        // Runs in Awake, before any Start method can read the preferences.
        CSDL.initKey();
    }

    private void Start()
    {
        this.soundmanager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        this.soundmanager.play_mMusicnen();
    }

    public void button_playgame()
    {
        Application.LoadLevelAsync(1);
    }
}
