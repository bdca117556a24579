/*
 * Spins a rigidbody about X and Z once startMovingAround is set. The sign of each axis is picked
 * at random on Awake and picked again on every collision, except with "TableCollision"-tagged
 * objects.
 */
using UnityEngine;

public class NonConsumeables : MonoBehaviour, ISuckable {

	int dirX, dirZ;
	public bool startMovingAround = false;

	private void Awake() {
		dirX = Random.Range(0, 100) > 50 ? 1 : -1;
		dirZ = Random.Range(0, 100) > 50 ? 1 : -1;
	}

	void Update () {
		if (startMovingAround) {
			GetComponent<Rigidbody>().angularVelocity = new Vector3(1000 * dirX, 0, 1000 * dirZ);
		}
	}

	void OnCollisionEnter(Collision other) {
		if (other.gameObject.tag.Equals("TableCollision"))
			return;

		dirX = Random.Range(0, 100) > 50 ? 1 : -1;
		dirZ = Random.Range(0, 100) > 50 ? 1 : -1;
	}
}
