using UnityEngine;

public class obstacle : MonoBehaviour {
	Transform m_transform;
	// Use this for initialization
	void Start () {
		m_transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.gameState == 1){
			// Moves toward the player at 5 units per second and is removed past z = -7.8, behind
			// the player.
			m_transform.Translate(0,0,-5*Time.deltaTime);
			if(m_transform.position.z <= -7.8f)
				Destroy(this.gameObject);
		}
	}
	void FixedUpdate(){
	}
}
