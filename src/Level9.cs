/*
 * Runs a level's intro and score display. Start writes total into Point, then a one-second Invoke
 * shows the panel, and half a second later delay1 sends statement to Mission and shows the
 * controls. Every frame Achieved mirrors the shared Points.counter, and OnDisable zeroes that
 * counter for the next level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Level9 : MonoBehaviour {

	public GameObject controls;
	public GameObject[] zombies;
	public GameObject panel;
	public Image image;
	public int total;
	public  int count;
	public Text Point;
	public Text Achieved;
	public static Level9 instance;
	public string statement;
	public  string statement2;
	public string statement3;
	public GameObject punch;
	public GameObject kick;
	public EventSystem events;

	 bool state;
	 bool state2;
	 bool state3;
	 bool isComplete;


	void OnEnable(){

		if (instance == null) {
			instance = this;
		}

	}
	// Use this for initialization
	void Start () {

		Point.text= total.ToString ();

		// Invoke is called by method name, so renaming delay or delay1 breaks this timed chain
		// without a compile error.
		Invoke ("delay", 1);

	}
	void delay(){
		panel.SetActive (true);
		Invoke ("delay1", 0.5f);


	}
	void delay1(){
		Mission.instance.fillText (statement);
		controls.SetActive (true);
	}
	// Update is called once per frame
	void Update () {

		Achieved.text = Points.counter.ToString ();

	}


	void OnDisable(){
		// Points.counter is static, so without this reset the next scene's score would start from
		// this level's total.
		Points.counter = 0;
	}
}
