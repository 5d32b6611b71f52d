using UnityEngine;

public class Rotater : MonoBehaviour {

	public float value;
	public float speed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Spins about Z at speed degrees per second, independent of frame rate.
		transform.Rotate (0, 0, Time.deltaTime*speed);
	}
}
