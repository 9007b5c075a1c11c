/*
 * Controls the player during play: a touch sets the upward speed, hitting an obstacle or the dead
 * board ends the game, and passing a score line adds a point. Sounds play only when the stored
 * "se" value is 0.
 */
using UnityEngine;

public class control : MonoBehaviour {
	public GameObject se_jump;
	public GameObject se_hit;
	public GameObject se_getScore;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.gameState == 1){
			if(Input.touchCount > 0){
				float ratio = Screen.height/ 1280.0f;
				if(Input.GetMouseButtonDown(0)){
					// A touch is ignored only when both its x and y fall inside the top-right
					// 160-unit square used by the pause button.
					if(Input.GetTouch (0).position.x < Screen.width-160*ratio || Input.GetTouch(0).position.y < Screen.height-160*ratio){
						if(PlayerPrefs.GetInt ("se") == 0)
							se_jump.GetComponent<AudioSource>().Play();
						int velocity = 5;
						Vector3 vel = GetComponent<Rigidbody>().velocity;
						vel.y = velocity;
						// Only the vertical speed is replaced; the x and z speeds are kept.
						GetComponent<Rigidbody>().velocity = vel;
					}
				}
			}
		}
		else if(GameManager.gameState == 2){
			
		}
	}
	void FixedUpdate(){
		if(GameManager.gameState == 1){
			
		}
	}
	void OnGUI(){
		
	}
	void OnCollisionEnter(Collision coll){
		if(coll.gameObject.tag == "obstacle" || coll.gameObject.tag == "deadBoard"){
			// The hit sound plays only on the collision that ends play, because gameState is
			// already 3 for any later contact.
			if(GameManager.gameState == 1 && PlayerPrefs.GetInt ("se") == 0)
				se_hit.GetComponent<AudioSource>().Play();
			GameManager.gameState = 3;
		}
	}
	void OnTriggerEnter(Collider obj){
		if(obj.gameObject.tag == "score line"){
			if(PlayerPrefs.GetInt ("se") == 0)
				se_getScore.GetComponent<AudioSource>().Play();
			GameManager.score += 1;
		}
	}
}
