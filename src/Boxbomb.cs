using UnityEngine;

public class Boxbomb : MonoBehaviour
{
	private GameObject psExplosionBomb;
	private bool exploded;
	
	void Start(){
		psExplosionBomb = (GameObject)Resources.Load("ParticleSystems/PSExplosionBoxBomb");
	}
	
	void OnCollisionEnter(Collision coll){
		// Touching terrain never sets the box off; any other collision explodes it, once, though
		// the box stays until the end of the step.
		if(coll.gameObject.tag!="terrain"&&!exploded){
			exploded=true;
			// Everything within 10 units is pushed directly away from the box centre with an
			// impulse of 50.
			float radius=10.0f;
			Vector3 positionobject=transform.position;
			//kiểm tra xem các đối tượng nào xung quanh transform.position đồng thời tạo hợp lực
			Collider[] colliders=Physics.OverlapSphere(positionobject,radius);
			//Check xem colliders có đối tượng nào không
			foreach(Collider col in colliders){
				print("hit object"+col.gameObject.tag);
				if(col){
					//kiem tra box
					if(col.gameObject.tag=="boxtemp"){
						col.GetComponent<Rigidbody>().AddForce((col.transform.position-transform.position).normalized*50.0f,ForceMode.Impulse);
						col.GetComponent<Rigidbody>().AddTorque((col.transform.position-transform.position).normalized*50.0f,ForceMode.Impulse);
					}
					
					//truong he collider attack của player
					if(col.gameObject.tag=="colliderplayer"){
						// The hit collider is the player's attack collider, so the push and damage
						// go to the object tagged Player instead.
						GameObject playerobj=GameObject.FindGameObjectWithTag("Player");
						playerobj.GetComponent<Rigidbody>().AddForce((col.transform.position-transform.position).normalized*50.0f,ForceMode.Impulse);
						MyPlayerControl myplayer=playerobj.GetComponent<MyPlayerControl>();
						// The player loses twice the base rate from a box blast.
						myplayer.TruHP(Stt.rateHPPlayerLose*2.0f);
					}
					
					//truong hop monster benj bom no
					if(col.gameObject.tag=="monster_gozila"||col.gameObject.tag=="monster_wolf"){
						col.GetComponent<Rigidbody>().AddForce((col.transform.position-transform.position).normalized*50.0f,ForceMode.Impulse);
						// DontRequireReceiver lets a tagged object without monsterLoseHP skip the
						// message instead of logging an error.
						col.gameObject.SendMessage("monsterLoseHP",Stt.rateHPMonsterLose,SendMessageOptions.DontRequireReceiver);
					}
					
				}
			}
			//Destroy box bomb
			if(psExplosionBomb!=null&&gameObject!=null){
				Instantiate(psExplosionBomb,transform.position,Quaternion.identity);
				Destroy(gameObject);
			}
		}
	}
}
