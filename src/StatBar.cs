using UnityEngine;
using UnityEngine.UI;

public class StatBar : MonoBehaviour {

	private Image image;
	public float value;
	public float speed;
	// Use this for initialization
	void Start () {
	
		// The Image must be on the same GameObject.
		image = GetComponent<Image> ();
	}
	
	// Update is called once per frame
	void Update () {
	
		// Grows by speed per second until the fill passes value, overshooting by at most one
		// frame's step. With value 0.7 and speed 0.5, this takes about 1.4 s.
		if (image.fillAmount <= value) {
			image.fillAmount += speed * Time.deltaTime;
		}
	}

	void OnDisable(){
		// Empties the bar so it refills when the object is enabled again.
		image.fillAmount = 0;
	}
}
