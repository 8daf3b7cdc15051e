using UnityEngine;

/// <summary>
/// The player's HP, on the object tagged Player.
/// </summary>
public class MyPlayerControl : MonoBehaviour
{
	public float maxhp=100.0f;
	private float current_hp;
	private float fixHPlose=10.0f;
	
	SoundManager soundmanager;
	NGUIControl nguicontrol;
	
	void Start ()
	{
		soundmanager=GameObject.Find("SoundManager").GetComponent<SoundManager>();
		nguicontrol=GameObject.Find("NGUIControl").GetComponent<NGUIControl>();
		current_hp=maxhp;
	}
	
	public void TruHP(float hplose){
		// Each hit costs 10 × rate, so a box blast at rate 1 costs 20.
		current_hp-=fixHPlose*hplose;
		soundmanager.play_splayer_losehp();
		if(current_hp<=0){
			//game over
			Stt.gamerun=false;
			soundmanager.play_syoulose();
			nguicontrol.showlose();
		}
	}
}
