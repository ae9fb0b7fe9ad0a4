/*
 * Gives the object a slow random roll about its local z axis. Start picks an interval of 0.1–0.2 s
 * and a step of at most ±0.01 degrees. Update applies one step each time the interval elapses.
 */
using UnityEngine;

public class FaisceauMove : MonoBehaviour {

	private Transform myTransform;
	private Vector3 rotationAngle;

	private float dt;
	private float timeBefore;
	private float angleRotation;

	// Use this for initialization
	void Start () {
		rotationAngle = new Vector3 (0, 0, 0);
		myTransform = transform;

		timeBefore = Random.Range (0.1f, 0.2f);
		angleRotation = Random.Range (-0.01f, 0.01f);
	}
	
	// Update is called once per frame
	void Update () {
		dt += Time.deltaTime;
		if (dt > timeBefore) {
			dt = 0.0f;
			rotationAngle.z = angleRotation;
			myTransform.Rotate (rotationAngle);
		}
	}
}
