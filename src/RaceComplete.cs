/*
 * When shown, reports the finished level to the game manager; on level 10 it also swaps which
 * buttons are visible.
 */
using UnityEngine;

public class RaceComplete : MonoBehaviour
{
	public GameObject game;

	public GameObject home;

	public GameObject home1;

	public GameObject restart;

	public GameObject restart1;

	private void OnEnable()
	{
		GameManager.Instance.LevelCompleted();
		if (DataCentre.CurrentLevel == 10)
		{
			game.SetActive(false);
			home.SetActive(true);
			home1.SetActive(false);
			restart.SetActive(false);
			restart1.SetActive(true);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
