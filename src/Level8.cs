using UnityEngine;
using UnityEngine.SceneManagement;
using RGSK;
public class Level8 : MonoBehaviour {
  public CinematicCamera ins;
  public Transform cam;
 // Called when the script instance is being loaded.
     void Awake() {
     }
     // Called when the object becomes enabled and active.
     void OnEnable(){

     }

  void Start () {
    // Runs once, after all Awake calls; ins and cam come from the Inspector.
    ins.CameraPositionsParent = cam;
  
  }
  


}
