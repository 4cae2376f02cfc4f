/*
 * Pulls a collectible toward the player once the player comes within a radius. A static registry
 * of enabled instances, filled in OnEnable and emptied in OnDisable, lets the static sceneLoaded
 * handler reset every magnet on a scene load. After each reset a one-second buffer blocks
 * FixedUpdate. Then, while magnet mode is on, it finds the player by tag, checks the distance each
 * step and starts a single chase coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MagnetScript : MonoBehaviour {

	static Dictionary<int, MagnetScript> enabledMagnets = new Dictionary<int, MagnetScript> ();

	private GameObject player;
	private Rigidbody2D rb;
	
	private float force = 3f;

	private float distance = 100f;

	private bool onScreen;

	private bool playerOnScene;

	private bool playerInRadius;

	private bool isChasing;

	private bool wait = true;

	static MagnetScript () {
		// The static constructor runs once for the type, so the scene handler is subscribed once
		// rather than per instance.
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	void OnEnable () {
		// Dictionary.Add throws on a duplicate key, so each instance must be removed in OnDisable
		// before it is enabled again.
		enabledMagnets.Add (GetInstanceID(), this);
		ResetMagnet();
		StartCoroutine(WaitBuffer());
	}
    void OnDisable () {
        enabledMagnets.Remove (GetInstanceID());
        ResetMagnet();
    }
	static void OnSceneLoaded (Scene scene, LoadSceneMode mode) {
		foreach (MagnetScript magnet in enabledMagnets.Values) {
			magnet.OnLevelFinishedLoading(scene, mode);
		}
	}
	void OnLevelFinishedLoading (Scene scene, LoadSceneMode mode) {
		ResetMagnet();
		StartCoroutine(WaitBuffer());
	}
	private void ResetMagnet() {
		onScreen =false;
		distance = 100f;
		playerInRadius = false;
		playerOnScene = false;
		isChasing =false;
		rb = GetComponent<Rigidbody2D>();
		rb.velocity = Vector2.zero;
		wait = true;
	}
	void FixedUpdate () {
		if (wait) {
			return;
		}
		if (!GameManager._instance._isMagnetOn){
			return;
		}
		if (!playerOnScene && GameManager._instance._gameRunning){
			FindPlayer();
		}
		if (playerInRadius) {
			if (!isChasing) {
				StartCoroutine(ChasePlayer());
			} else {
				return;
			}
		} else {
			CheckRadius();
		}
	}
	private void FindPlayer() 
	{
		player = GameObject.FindGameObjectWithTag("player");

		if (player == null){
			playerOnScene = false;
		} else {
			playerOnScene = true;
		}
	}
	void CheckRadius () { 
	
		if (!playerOnScene || player == null){
			return;
		}

		distance= Vector2.Distance(player.transform.position, transform.position);
		// The reach grows with the player's size, e.g. magnetRadius 2 and player scale 3 give 2 +
		// 1.5 = 3.5.
		playerInRadius = distance < (GlobalManager._instance.magnetRadius + player.transform.localScale.x/2f);	
	}
	IEnumerator ChasePlayer() {
		isChasing = true;
		float time = force;

		// The loop ends only when ResetMagnet clears isChasing. The iTween time starts at force
		// (3) and drops by 0.2 each frame.
		while(isChasing) {
			iTween.MoveUpdate(gameObject, player.transform.position, time);
			time -= 0.2f;
			yield return null;
		}
	}
	IEnumerator WaitBuffer() {
		yield return new WaitForSeconds(1f);
		wait= false;
	}
}
