using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Level_Complete : MonoBehaviour {

	public RectTransform Complete;
	public RectTransform LBonus;
	public RectTransform TBonus;
	public RectTransform total;
	public RectTransform Home;
	public RectTransform restart;
	public Vector3[] vector;
	public float XRestart;
	public float X1;
	public float YHome;
	public float Y2;
	public float Speed;

	void OnEnable(){
		
		// vector[0] is the shown scale, so vector needs at least one element. Each piece starts
		// only when the previous one finishes.
		Complete.DOScale (vector [0],Speed).SetEase (Ease.InOutBack).OnComplete (delegate {
			delay ();
		});
	}
	void delay(){
		// Chain order: LBonus, TBonus, total, each taking Speed seconds, then restart slides to
		// YHome over 1 s.
		LBonus.DOScale (vector [0], Speed).SetEase (Ease.InOutBack).OnComplete(delegate{
			TBonus.DOScale (vector [0], Speed).SetEase (Ease.InOutBack).OnComplete (delegate {
				total.DOScale (vector [0], Speed).SetEase(Ease.InOutBack).OnComplete(delegate{
						restart.DOAnchorPosY(YHome,1);
					});
				});
			});

	}
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDisable(){
		// The show chain is stopped, then near-instant tweens put restart back at Y2 and every
		// piece at zero scale, so the next OnEnable animates in from hidden.
		Complete.DOKill ();
		LBonus.DOKill ();
		TBonus.DOKill ();
		total.DOKill ();
		restart.DOKill ();
		restart.DOAnchorPosY (Y2,0.001f);

		Complete.DOScale (new Vector3(0,0,0),0.001f).OnComplete (delegate {
			LBonus.DOScale (new Vector3(0,0,0),0.001f).SetEase (Ease.InOutBack).OnComplete(delegate{
				TBonus.DOScale (new Vector3(0,0,0),0.001f).SetEase (Ease.InOutBack).OnComplete (delegate {
					total.DOScale (new Vector3(0,0,0),0.001f).SetEase(Ease.InOutBack).OnComplete(delegate{

					});
				});
			});
		});

	}
}
