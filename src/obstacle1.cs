/*
 * Moves an obstacle up and down between heights 1.5 and 7.5 at vel units per second while it
 * slides toward -z at 5 per second. The obstacle is destroyed at z ≤ -7.8 and frozen outside play.
 */
using UnityEngine;

public class obstacle1 : MonoBehaviour {
	int direction;
	Transform m_transform;
	public float vel;
	// Use this for initialization
	void Start () {
		m_transform = transform;
		if(Random.Range (0,2) == 0)
			direction = 1;
		else
			direction = -1;
		// Set here, so any value given in the inspector is replaced at start.
		vel = 3.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.gameState == 1){
			// The direction flips on the frame after a bound is crossed, so y can pass 7.5 or 1.5
			// by up to one frame's step.
			if(direction > 0){
				if(m_transform.position.y < 7.5f){
					m_transform.position = new Vector3(m_transform.position.x, m_transform.position.y + vel*Time.deltaTime, m_transform.position.z);
				}else
					direction *= -1;
			}else{
				if(m_transform.position.y > 1.5f){
					m_transform.position = new Vector3(m_transform.position.x, m_transform.position.y - vel*Time.deltaTime, m_transform.position.z);
				}else
					direction *= -1;
			}
			m_transform.position = new Vector3(m_transform.position.x, m_transform.position.y, m_transform.position.z - 5*Time.deltaTime);
			if(m_transform.position.z <= -7.8f)
				Destroy(this.gameObject);
		}
	}
}
