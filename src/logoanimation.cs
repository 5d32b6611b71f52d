using UnityEngine;
using DG.Tweening;
public class logoanimation : MonoBehaviour 
{
    public RectTransform rect;
    public float IN, OUT,time;

	// Use this for initialization
	void Start () 
    {
	}

    /// <summary>
    /// Bounces in to IN each time the object is enabled. The near-instant move to OUT on disable
    /// resets it for the next slide.
    /// </summary>
    void OnEnable()
    {
        rect.DOAnchorPosX(IN, time).SetEase(Ease.OutBounce);
        
    }
	// Update is called once per frame
	void Update () 
    {
	    
	}
    void OnDisable()
    {
        rect.DOAnchorPosX(OUT, 0.002f).SetEase(Ease.InBounce);
    }
}
