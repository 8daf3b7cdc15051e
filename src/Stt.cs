using UnityEngine;

/// <summary>
/// Static game-wide state. The fields keep their values across scene loads until code changes them.
/// </summary>
public class Stt{
	public static int numberMonster_wolf;
	public static int numberMonster_dinosaur;
	
	public static bool gamerun;
	
	public static float rateHPMonsterLose=1.0f;
	public static float rateHPPlayerLose=1.0f;
	//toc do di chuyen cua quai
	public static float rateSpeedMoveMonter=1.0f;
	//toc do boss tan cong
	public static float rateSpeedMonsterAttack=1.0f;
	
	//level va child level
	public static int levelnumber =1;
	public static int levelchild_number=1;
	
}
