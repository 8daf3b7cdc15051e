using UnityEngine;

/// <summary>
/// On the level's object named "GeneralScripts": starts the level and checks for the win.
/// </summary>
public class GeneralScripts : MonoBehaviour
{
	NGUIControl nguicontrol;
	
	void Start ()
	{
		nguicontrol=GameObject.Find("NGUIControl").GetComponent<NGUIControl>();
		Stt.numberMonster_dinosaur=GameObject.FindGameObjectsWithTag("monster_gozila").Length;
		Stt.numberMonster_wolf=GameObject.FindGameObjectsWithTag("monster_wolf").Length;
		Stt.gamerun=true;
		// A restart from the pause menu loads the level at time scale 0.
		Time.timeScale=1.0f;
		nguicontrol.changeLevel();
		nguicontrol.showpanelInformationMonsterNumber();
	}
	
	/// <summary>
	/// Called by a dying monster after its counter went down.
	/// </summary>
	public void checkWin(){
		if(Stt.numberMonster_dinosaur<=0&&Stt.numberMonster_wolf<=0){
			Stt.gamerun=false;
			nguicontrol.showwin();
		}
	}
}
