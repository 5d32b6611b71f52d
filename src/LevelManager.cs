/*
 * Starts the chosen level when the scene loads by activating one level object and giving RGSK's
 * RaceManager the bike to race. With check set, the level and bike come from this object's fields;
 * otherwise they come from DataCentre.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour 
{
    public GameObject[] Levels;
    public GameObject[] controls;
    public Transform[] positions;
    public GameObject panther;
    public bool check;
    public int level;
    public GameObject [] bikes;
    public int bikeno;

    void Awake()
    {
    }
    void OnEnable()
    {
    }
    void Delay()
    {
    }

	// Use this for initialization
	void Start () 
    {
        // Level numbers start at 1 and bike numbers at 0, so level 3 activates Levels[2] and bike
        // 0 is bikes[0].
        if (check)
        {
            DataCentre.CurrentLevel = level;
            Levels[level - 1].SetActive(true);
            RGSK.RaceManager.instance.playerCar = bikes[bikeno];
        }
        else
        {
            print(DataCentre.BikeID);
            Levels[DataCentre.CurrentLevel - 1].SetActive(true);
            RGSK.RaceManager.instance.playerCar = bikes[DataCentre.BikeID];
        }
	}
	
}
