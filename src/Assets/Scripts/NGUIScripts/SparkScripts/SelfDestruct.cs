/*
 * Destroys its GameObject once timeTillDeath seconds of frame time have passed.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour
{
	public float timeTillDeath = 5.0f;

	void Update() {
		timeTillDeath -= Time.deltaTime;
		if(timeTillDeath <= 0.0f) {
			Destroy(gameObject);
		}
	}
}
