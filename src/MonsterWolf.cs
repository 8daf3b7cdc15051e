/*
 * Drives a wolf monster that wanders random checkpoints within one map quadrant, faces and
 * repeatedly spawns the white ball prefab at a nearby player, and is destroyed when its HP runs
 * out. Start multiplies max HP by Stt.levelnumber and chooses the first checkpoint, so the
 * quadrant from setPosMap takes effect at Start only if set earlier, and otherwise at the next
 * checkpoint. Nothing moves or attacks while Stt.gamerun is false. Hits arrive from
 * ballfire-tagged collisions or from other scripts calling monsterLoseHP.
 */
using System;
using UnityEngine;
using EnergyBarToolkit;

public class MonsterWolf : MonoBehaviour
{
	public float speed=30.0f;
	
	public float maxhp=200.0f;
	private float current_hp;
	/// <summary>
	/// Each hit subtracts 50 times the rate; at level 1 and rate 1 the 200 HP wolf needs four hits.
	/// </summary>
	private float fixhplose=50.0f;
	private EnergyBar hpbar;
	private EnergyBarRenderer hpBarOpption;
	
	private GameObject psExposionMonster;
	private GameObject ballWhite;
	private GameObject player;
	private Animation myanimation;
	
	GeneralScripts generalscripts;
	SoundManager soundmanager;
	public enum enummapPos {bottomleft=0,bottomright=1,topright=2,topleft=3};
	public enummapPos mapPos;
	private Vector3 posCheckPoint=new Vector3();
	
	// Use this for initialization
	void Start ()
	{
		generalscripts=GameObject.Find("GeneralScripts").GetComponent<GeneralScripts>();
		psExposionMonster=(GameObject)Resources.Load("ParticleSystems/PSExplosionMonster");
		ballWhite=(GameObject)Resources.Load("Prefabs/BallWhite");
		player=GameObject.FindGameObjectWithTag("Player");
		soundmanager=GameObject.Find("SoundManager").GetComponent<SoundManager>();
		hpbar=GetComponentInChildren<EnergyBar>();
		hpBarOpption=GetComponentInChildren<EnergyBarRenderer>();
		myanimation=GetComponentInChildren<Animation>();
		
		//init hp
		maxhp*=Stt.levelnumber;
		// maxhp is already scaled by level here, so a level 2 wolf starts at 400 of 400.
		current_hp=maxhp;
		//check monster move pos
		randomMoveMonster();
	}
	
	void OnCollisionEnter(Collision coll){
		if(coll.gameObject.tag=="ballfire"){
			print ("monster hp lose");
			monsterLoseHP(Stt.rateHPMonsterLose);
		}
	}
	
	void FixedUpdate(){
		if(!Stt.gamerun)
			return;
		// Squared distance 500 is roughly 22.4 units, measured in all three axes.
		if((transform.position-player.transform.position).sqrMagnitude <=500){
			//attack player
			myanimation.Stop();
			// Using the wolf's own height keeps it upright while it turns toward the player.
			Vector3 newTarget=new Vector3(player.transform.position.x,transform.position.y,player.transform.position.z);
			transform.LookAt(newTarget);
			//Call attack player
			if(!IsInvoking("invokeShootBallBlack"))
				InvokeRepeating("invokeShootBallBlack", 2.0f, 3.0f);
			
		}else{
			//cancle attack
			myanimation.CrossFade("run");
			// Cancelling before the first 2 second delay ends means no ball is spawned; while in
			// range a ball follows every 3 seconds.
			if(IsInvoking("invokeShootBallBlack"))
				CancelInvoke("invokeShootBallBlack");
			//move
			if((transform.position-posCheckPoint).sqrMagnitude<=50){
				// Within about 7.1 units of the checkpoint a new one is chosen and the wolf does
				// not move this step.
				randomMoveMonster();
			}else{
				Debug.DrawLine(transform.position,posCheckPoint);
				transform.LookAt(posCheckPoint);
				// At speed 30 and rate 1 the wolf covers 0.3 units per physics step, 15 units per
				// second at the default 0.02 second step.
				transform.Translate(Vector3.forward*0.01f*speed*Stt.rateSpeedMoveMonter,Space.Self);
			}
		}
	}
	
	/// <summary>
	/// With 200 max HP, one hit at rate 1 leaves 150 and sets the bar to 0.75.
	/// </summary>
	public void monsterLoseHP(float hplose){
		// A dying wolf stays until the end of the step, so a later hit in that step is ignored.
		if(current_hp<=0)
			return;
		current_hp-=fixhplose*hplose;
		if(current_hp<=0){
			//boss die
			monsterDie();
		}else{
			//monster lose hp
			hpbar.SetValueF(current_hp/maxhp);
		}
	}
	
	void monsterDie(){
		// The wolf count is lowered first so checkWin counts this death.
		Stt.numberMonster_wolf--;
		//kiem tra chien thang
		generalscripts.checkWin();
		//create bang hoa explosion
		Instantiate(psExposionMonster,transform.position,Quaternion.identity);
		//sound monsterdie
		soundmanager.play_soppdie();
		//destroy monster
		Destroy(gameObject);
	}
	
	void invokeShootBallBlack(){
		// Spawns the white ball prefab at the wolf's position with no rotation.
		Instantiate(ballWhite,transform.position,Quaternion.identity);
	}
	
	/// <summary>
	/// Numbers 1 to 4 select quadrants; anything else keeps the current mapPos.
	/// </summary>
	public void setPosMap(int pos){
		switch(pos){
			case 1:mapPos=enummapPos.bottomleft;break;
			case 2:mapPos=enummapPos.bottomright;break;
			case 3:mapPos=enummapPos.topright;break;
			case 4:mapPos=enummapPos.topleft;break;
		}
	}
	
	/// <summary>
	/// Random.Range on integers excludes the top value: x in 10–389 or 410–789, z in 10–229 or
	/// 250–469, y kept at the current height.
	/// </summary>
	void randomMoveMonster(){
		switch(mapPos){
			case enummapPos.bottomleft: posCheckPoint=new Vector3(UnityEngine.Random.Range(10,390),
																	transform.position.y,
																	UnityEngine.Random.Range(10,230));
																	break;
			case enummapPos.bottomright: posCheckPoint=new Vector3(UnityEngine.Random.Range(410,790),
																	transform.position.y,
																	UnityEngine.Random.Range(10,230));
																	break;
			case enummapPos.topright:posCheckPoint=new Vector3(UnityEngine.Random.Range(410,790),
																	transform.position.y,
																	UnityEngine.Random.Range(250,470));
																	break;
			case enummapPos.topleft:posCheckPoint=new Vector3(UnityEngine.Random.Range(10,390),
																	transform.position.y,
																	UnityEngine.Random.Range(250,470));
																	break;
		}
	}
		
}
