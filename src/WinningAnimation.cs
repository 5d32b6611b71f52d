/*
 * Hides Current and shows winning the first time this object's trigger meets a Finish-tagged
 * collider while RaceManager.instance.pos is below 4. After that first Finish contact, state keeps
 * later contacts from doing anything.
 */
using RGSK;
using UnityEngine;
using UnityEngine.UI;

public class WinningAnimation : MonoBehaviour
{
    public GameObject Current;
    public GameObject winning;
    bool state;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Finish" && state == false)
        {
            state = true;
            if (RaceManager.instance.pos < 4)
            {
                Current.SetActive(false);
                winning.SetActive(true);
            }
        }
    }
}
