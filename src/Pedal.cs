/*
 * Each frame while the bike moves forward, spins this object about Z, faster with speed.
 */
using RGSK;
using UnityEngine;

public class Pedal : MonoBehaviour
{
	public Motorbike_Controller motor;

	private void Start()
	{
	}

	private void Update()
	{
		if (motor.currentSpeed > 0f)
		{
			transform.Rotate(0f, 0f, -(Time.deltaTime * motor.currentSpeed + 5f));
		}
	}
}
