/*
 * Reports game over to the game manager each time it's enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaceFail : MonoBehaviour
{
	public Text text;

	private void Start()
	{
	}

	private void OnEnable()
	{
		GameManager.Instance.GameOver();
	}

	private void Update()
	{
	}
}
