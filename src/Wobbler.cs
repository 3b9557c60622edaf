/*
 * Tilts the object about its X axis like a damped spring when it moves along world z. Motion is
 * tracked only between EnableWobble and DisableWobble, and the swing state is exposed read-only
 * for display code.
 */
using UnityEngine;


public class Wobbler : MonoBehaviour {

	public float SpringForce = 1;
	public float SpringDamping = 0.1f;
	public float WobbelAngle = 50.0f;
	public float WobbelFactor = 3.0f;

	private float lastLeftRightPos;
	private float lastLeftRightVelocity;

	private float currentRotationAmplitude;
	private float currentRotationVelocity;

	private Quaternion baseRotation;

	private bool wobbleEnabled;

	public float WobbleAmplitude { get { return currentRotationAmplitude; } }
	public float WobbleVelocity { get { return currentRotationVelocity; } }


	void Start () {
		lastLeftRightPos = transform.position.z;
		lastLeftRightVelocity = 0;

		baseRotation = transform.rotation;
	}
	
	void Update () {
		if (wobbleEnabled && Time.deltaTime > 0) {
			// Velocity here is per frame, not per second; its change divided by deltaTime gives
			// the push, which WobbelFactor scales into swing speed.
			float leftRightVelocity = transform.position.z - lastLeftRightPos;
			float leftRightAccel = (leftRightVelocity - lastLeftRightVelocity) / Time.deltaTime;

			currentRotationVelocity += leftRightAccel * Time.deltaTime * WobbelFactor;

			currentRotationAmplitude += currentRotationVelocity * Time.deltaTime;
			// The amplitude is held in -1..1, so with WobbelAngle 50 the tilt never exceeds 50
			// degrees; an amplitude of 0.5 gives 25.
			currentRotationAmplitude = Mathf.Clamp(currentRotationAmplitude, -1, 1);
			currentRotationVelocity -= currentRotationAmplitude * SpringForce * Time.deltaTime;

			currentRotationVelocity -= currentRotationVelocity * SpringDamping * Time.deltaTime;

			transform.rotation = baseRotation * Quaternion.Euler(currentRotationAmplitude * WobbelAngle, 0, 0);

			lastLeftRightPos = transform.position.z;
			lastLeftRightVelocity = leftRightVelocity;
		}
	}

	public void EnableWobble () {
		wobbleEnabled = true;
		// Resetting the last position stops the first frame from reading the movement made while
		// disabled as a sudden jump.
		lastLeftRightPos = transform.position.z;
	}

	public void DisableWobble () {
		wobbleEnabled = false;
		// Zeroing all swing state and restoring the base rotation leaves the object upright and
		// still.
		lastLeftRightPos = 0;
		lastLeftRightVelocity = 0;
		currentRotationVelocity = 0;
		currentRotationAmplitude = 0;
		transform.rotation = baseRotation;
	}
}
