using UnityEngine;
											  
public class pedalRotatation : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Forces this fixed world rotation every frame, whatever the parent does.
        transform.eulerAngles = new Vector3(-180, -90, 0);
	}
}
