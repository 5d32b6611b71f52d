/*
 * Types a message into this object's Text, then shows the game object and freezes time until this
 * object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission : MonoBehaviour 
{
	public static Mission instance;

	Text text;
	bool state;
	public GameObject game;

	private void Awake () 
	{
		// Only the first instance becomes the shared one.
		if (instance == null)
		{
			instance = this;
		}
	}

	void OnEnable() 
	{
		Invoke ("Del", 4f);
	}

	void Start () 
	{
		text = GetComponent<Text>();
	}
	
	public void fillText (string s) 
	{
		print (s);
		text.DOText(s, 2f).OnComplete(()=> {
			game.SetActive(true);
			Invoke ("del", 0.1f);
		});
	}

	void del ()
	{
		Time.timeScale = 0f;
	}

	void Update () 
	{
	}

	void OnDisable ()
	{
		text.text = string.Empty;
		// Undoes the pause set in del.
		Time.timeScale = 1f;
	}
 }
