using UnityEngine;

/// <summary>
/// Stored settings: an int in PlayerPrefs under each key.
/// </summary>
public class CSDL{
	public const string sound="sound";
	public const string music="music";
	
	/// <summary>
	/// A key with no value yet gets 1, so a first start has sound and music on; a stored value is kept.
	/// </summary>
	public static void initKey(){
		if(!PlayerPrefs.HasKey(sound))
			PlayerPrefs.SetInt(sound,1);
		if(!PlayerPrefs.HasKey(music))
			PlayerPrefs.SetInt(music,1);
		PlayerPrefs.Save();
	}
	
	public static int getIPlayPref(string key){
		return PlayerPrefs.GetInt(key);
	}
	
	public static void setIPlayPref(string key,int value){
		PlayerPrefs.SetInt(key,value);
		PlayerPrefs.Save();
	}
}
