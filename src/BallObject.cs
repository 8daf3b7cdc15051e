/*
 * On its first collision, spawns the fire particle prefab at the first contact point, plays the
 * ball-collision sound and destroys the ball.
 */
using UnityEngine;

public class BallObject : MonoBehaviour
{
	GameObject psfirebum;
	SoundManager soundmanager;
	// Use this for initialization
	void Start ()
	{
		psfirebum = (GameObject)Resources.Load("ParticleSystems/PSBallFire");
		soundmanager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
	}
	
	void OnCollisionEnter(Collision collision){
		Vector3 poscollider = collision.contacts[0].point;
		Instantiate(psfirebum,poscollider,Quaternion.identity);
		soundmanager.play_sballcollider();
		Destroy(gameObject);
	}
}
