/*
 * When enabled, slides three UI elements one after another to target positions, each over 0.2
 * seconds, chaining through completion callbacks.
 */
using DG.Tweening;
using UnityEngine;

public class PlayButton : MonoBehaviour
{
	public RectTransform[] arr;

	public RectTransform[] Pos;

	private void OnEnable()
	{
		arr[0].DOAnchorPos(Pos[0].anchoredPosition, 0.2f).SetEase(Ease.Flash).OnComplete(delegate
		{
			arr[1].DOAnchorPos(Pos[1].anchoredPosition, 0.2f).SetEase(Ease.Flash).OnComplete(delegate
			{
				arr[2].DOAnchorPos(Pos[2].anchoredPosition, 0.2f).SetEase(Ease.Flash);
			});
		});
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Pos entries 3 to 5 hold the start positions, so each enable replays the full slide-in.
	/// </summary>
	private void OnDisable()
	{
		arr[0].anchoredPosition = Pos[3].anchoredPosition;
		arr[1].anchoredPosition = Pos[4].anchoredPosition;
		arr[2].anchoredPosition = Pos[5].anchoredPosition;
	}
}
