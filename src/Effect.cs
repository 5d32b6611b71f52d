/*
 * Spawns prefab copies at anchor objects in the scene, keeps each latest copy in a private field
 * so a matching method can destroy it later, and zeroes the fill of two static UI images. Calling
 * a spawn method again before its teardown overwrites the field, so only the newest copy gets
 * destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Effect : MonoBehaviour
{
    public GameObject effect;

    public GameObject throweffect;

    public GameObject hand;

    public GameObject head;

    public GameObject pantherEffect;

    public GameObject panther;

    public GameObject pantherPosition;

    public GameObject effectPos;

    public GameObject pantherEffectpos;

    GameObject tempThrowEffect;


    GameObject tempPanther;


    GameObject tempEffect;

    GameObject tempPantherEffect;

    public Image[] image;

    public Image[] image1;


    /// <summary>
    /// These static images must be assigned elsewhere before imageReset or PantherImage runs.
    /// </summary>
    public static Image pantherImg;

    public static Image BigImg;

    public float time;

    public static Effect instance;


    void Start()
    {
        
    }

    void Awake()
    {
        // Only the first Effect to wake is registered. Later ones leave instance unchanged.
        if (instance == null)
        {
            instance = this;
        }
    }

    void Update()
    {
        
    }

    public void effectStart()
    {
        // Takes its orientation from head, unlike the panther spawns, which use
        // Quaternion.identity.
        tempEffect = Instantiate(effect, effectPos.transform.position, head.transform.rotation);
        tempEffect.transform.Rotate(Vector3.right * 0);
    }

    void parOff()
    {
        Destroy(tempEffect);
    }

    void imageReset()
    {
        BigImg.fillAmount = 0;
    }

    public void ThroweffectStart()
    {
        tempThrowEffect = Instantiate(throweffect, hand.transform.position, head.transform.rotation);
    }

    void PantherImage()
    {
        pantherImg.fillAmount = 0;
    }

    void ThroweffectEnd()
    {
        Destroy(tempThrowEffect);
    }

    public void callPanther()
    {
        tempPantherEffect = Instantiate(pantherEffect, pantherEffectpos.transform.position, Quaternion.identity);
    }

    public void BlackPanther()
    {
        tempPanther = Instantiate(panther, pantherPosition.transform.position, Quaternion.identity);
    }

    void OffPanther()
    {
        Destroy(tempPantherEffect);
    }



    void OnDestroy()
    {
        // Unity requires this tag to be defined in the project's tag list.
        gameObject.tag = "Murda";
    }

}
