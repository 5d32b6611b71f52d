using UnityEngine;
public class pedalcheck : MonoBehaviour 
{
    Vector3 vect;

    // Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Clears world Z rotation every frame and keeps X and Y.
        vect = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
        transform.eulerAngles = vect;
	}
}
