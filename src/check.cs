/*
 * Trigger zone that acts once, the first time an object tagged Player1 enters it. It hides the
 * finish object and the main camera, disables the player's PlayerControl and turns on the action
 * camera. Half a second later it enables OpponentControl on the same player. A particle collision
 * deactivates this whole object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
									   
public class check : MonoBehaviour 
{
    public GameObject cam;
    public GameObject actionCam;
    public GameObject obj;
    public GameObject finish;
    /// <summary>
    /// Set on the first Player1 entry, so later entries are ignored.
    /// </summary>
    bool state;
    // Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}

    void OnParticleCollision(GameObject other)
    {
        gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {
        print(other.gameObject.tag);
        if (other.gameObject.tag == "Player1" && state==false)
        {
            finish.SetActive(false);
            state = true;
            cam.SetActive(false);
            other.gameObject.GetComponentInParent<RGSK.PlayerControl>().enabled = false;
            actionCam.GetComponent<Camera>().enabled = true;
            // The collider's GameObject is passed along, so the delayed step finds OpponentControl
            // through the same parent chain as PlayerControl.
            StartCoroutine(delay(other.gameObject));
            
        }
    }



     IEnumerator delay(GameObject player)
    {
        yield return new WaitForSeconds(0.5f);
        player.GetComponentInParent<RGSK.OpponentControl>().enabled = true;
    }
}
