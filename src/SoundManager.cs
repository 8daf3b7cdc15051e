/*
 * Awake loads each clip from Resources and attaches one non-looping AudioSource per effect plus
 * one looping music source to this GameObject. Each play method sets its source's volume from the
 * stored preference just before playing, so a changed setting applies from the next play. Other
 * scripts find this component through the GameObject named SoundManager.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	private AudioSource s_buttonclick,s_player_attack,s_player_jump,s_player_daming,
						s_player_insertmana,s_player_tuyetchieu1,s_player_tuyetchieu2,
						splayer_losehp,sgameover,sopps_die,sball_collider,sballopps_collider,m_gameplay;
	
	void Awake(){
		s_buttonclick=AddAudio("Sounds/button_click",false);
		s_player_attack=AddAudio("Sounds/player_attack",false);  
		s_player_jump=AddAudio("Sounds/player_jump",false);
		s_player_daming=AddAudio("Sounds/player_daming",false);
		s_player_insertmana=AddAudio("Sounds/player_insertmana",false);
		s_player_tuyetchieu1=AddAudio("Sounds/player_skillmaster1",false);
		s_player_tuyetchieu2=AddAudio("Sounds/player_skillmaster",false);
		splayer_losehp=AddAudio("Sounds/player_losehp",false);
		sgameover=AddAudio("Sounds/youlose",false);
		sopps_die=AddAudio("Sounds/monster_die",false);
		sball_collider=AddAudio("Sounds/player_ballcollider",false);
		sballopps_collider=AddAudio("Sounds/ballblack_bum",false);
		m_gameplay=AddAudio("Sounds/music_nen",true);
	}
	
	/// <summary>
	/// Each call adds a new AudioSource to this GameObject; with playOnAwake off nothing sounds
	/// until a play method runs.
	/// </summary>
	private AudioSource AddAudio(string pathsound,bool loop){
		AudioClip soundclip=(AudioClip)Resources.Load(pathsound);
		AudioSource audioSource=this.gameObject.AddComponent<AudioSource>();
		audioSource.clip=soundclip;
		audioSource.loop=loop;
		audioSource.playOnAwake=false;
		return audioSource;
	}
	
	public void play_sbuttonclick(){
		// Volume is read from the sound preference at every call rather than cached.
		s_buttonclick.volume=CSDL.getIPlayPref(CSDL.sound);
		s_buttonclick.Play();
	}
	public void play_s_player_attack(){
		s_player_attack.volume=CSDL.getIPlayPref(CSDL.sound);
		s_player_attack.Play();
	}
	public void play_s_player_jump(){
		s_player_jump.volume=CSDL.getIPlayPref(CSDL.sound);
		s_player_jump.Play();
	}
	public void play_s_player_daming(){
		s_player_daming.volume=CSDL.getIPlayPref(CSDL.sound);
		s_player_daming.Play();
	}
	//play on Update
	public void play_s_player_insertmana(){
		// The isPlaying check lets this be called every frame without restarting the clip, so it
		// plays through before starting again.
		s_player_insertmana.volume=CSDL.getIPlayPref(CSDL.sound);
		if(s_player_insertmana!=null){//play one sounds
			if(!s_player_insertmana.isPlaying)
				s_player_insertmana.Play();
		}
		
	}
	
	/// <summary>
	/// This method plays the skillmaster1 clip, while play_splayer_tuyetchieu2 plays the
	/// skillmaster clip.
	/// </summary>
	public void play_splayer_tuyetchieu1(){
		s_player_tuyetchieu1.volume=CSDL.getIPlayPref(CSDL.sound);
		s_player_tuyetchieu1.Play();
	}
	
	public void play_splayer_tuyetchieu2(){
		s_player_tuyetchieu2.volume=CSDL.getIPlayPref(CSDL.sound);
		s_player_tuyetchieu2.Play();
	}
	
	public void play_splayer_losehp(){
		splayer_losehp.volume=CSDL.getIPlayPref(CSDL.sound);
		splayer_losehp.Play();
	}
	
	public void play_syoulose(){
		sgameover.volume=CSDL.getIPlayPref(CSDL.sound);
		sgameover.Play();
	}
	
	public void play_soppdie(){
		sopps_die.volume=CSDL.getIPlayPref(CSDL.sound);
		sopps_die.Play();
	}
	
	public void play_sballcollider(){
		sball_collider.volume=CSDL.getIPlayPref(CSDL.sound);
		sball_collider.Play();
	}
	
	public void play_sballoppscollider(){
		sballopps_collider.volume=CSDL.getIPlayPref(CSDL.sound);
		sballopps_collider.Play();
	}
	
	public void play_mMusicnen(){
		// Music takes its volume from the music preference, not the sound preference used by the
		// effects.
		m_gameplay.volume=CSDL.getIPlayPref(CSDL.music);
		m_gameplay.Play();
	}
	
	public void stop_mMusicnen(){
		// Setting volume to zero and calling Play restarts the music silently from the beginning;
		// play_mMusicnen later restores the volume and restarts it again.
		m_gameplay.volume=0.0f;
		m_gameplay.Play();
	}
}
