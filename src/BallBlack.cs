/*
 * Launches a ball toward the Player-tagged object when it spawns, then destroys it five seconds
 * later or on its first hit with something not tagged terrain.
 */
using UnityEngine;

public class BallBlack : MonoBehaviour
{
    private GameObject player;

    private GameObject psExplosionBallBlack;

    private SoundManager soundmanager;

    private void Start()
    {
        this.player = GameObject.FindGameObjectWithTag("Player");
        this.soundmanager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        this.psExplosionBallBlack = (GameObject)Resources.Load("ParticleSystems/PSExplosionBallBlack");
        if (this.player != null)
        {
            // The direction is normalized, so the push is 500 times Stt.rateSpeedMonsterAttack at
            // any distance; a rate of 2 gives 1000.
            GetComponent<Rigidbody>().AddForceAtPosition((this.player.transform.position - transform.position).normalized * 500f * Stt.rateSpeedMonsterAttack, this.player.transform.position);
        }
        Destroy(gameObject, 5f);
    }

    private void FixedUpdate()
    {
    }

    private void OnCollisionEnter(Collision coll)
    {
        // Terrain contacts are ignored, so the ball can roll along the ground.
        if (coll.gameObject.tag != "terrain")
        {
            Instantiate(this.psExplosionBallBlack, transform.position, Quaternion.identity);
            this.soundmanager.play_sballoppscollider();
            Destroy(gameObject);
        }
    }
}
