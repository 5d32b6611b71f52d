/*
 * Slides a settings menu of three panels open or closed when Rotate is called, playing a sound
 * each time. The shared MainMenuController.state flag chooses the direction and is flipped only
 * once the last tween finishes. arr needs at least three entries and values at least four.
 */
using UnityEngine;
using DG.Tweening;

public class Setting_Animation : MonoBehaviour {

	public RectTransform rect;
	public GameObject PlayButton;
	public GameObject SettingCloseButton;
	public GameObject SettingButton;

	public RectTransform[] arr;
	public RectTransform[] DesPos;

	public RectTransform Obj;

	public float[] values;

	public AudioSource aud;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Rotate(){

		aud.Play ();

		// When closed, all three panels move to values[0], then arr[1] and arr[2] to values[1],
		// then arr[2] to values[2]. That is three 0.5-second steps, 1.5 seconds in all.
		if(MainMenuController.state==false){

			arr[0].DOAnchorPosX(values[0], 0.5f);
			arr[1].DOAnchorPosX(values[0], 0.5f);
			arr [2].DOAnchorPosX (values [0], 0.5f).OnComplete (delegate {
				arr [1].DOAnchorPosX (values [1], 0.5f);
				arr [2].DOAnchorPosX (values [1], 0.5f).OnComplete (delegate {
					arr [2].DOAnchorPosX (values [2], 0.5f).OnComplete (delegate {
						MainMenuController.state = true;
					});
				});
			});

		}
		else{
			// Closing runs the same steps in reverse and ends with all three panels at values[3]
			// rather than values[0].
			arr [2].DOAnchorPosX (values [1], 0.5f).OnComplete (delegate {
				arr [1].DOAnchorPosX (values [0], 0.5f);
				arr [2].DOAnchorPosX (values [0], 0.5f).OnComplete (delegate {
					arr[0].DOAnchorPosX(values[3], 0.5f);
					arr[1].DOAnchorPosX(values[3], 0.5f);
					arr [2].DOAnchorPosX (values [3], 0.5f).OnComplete (delegate {
						MainMenuController.state = false;
					});
				});
			});
		}

	}
}
