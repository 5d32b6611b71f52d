// Stand-in for the RGSK racing kit and the GameAnalytics SDK: the members the game's scripts read
// and set. No physics, no AI, no analytics service.
using UnityEngine;

namespace RGSK
{
    public class RaceManager : MonoBehaviour
    {
        public static RaceManager instance;
        /// <summary>The player's place in the race.</summary>
        public int pos = 1;
        public GameObject playerCar;
        bool shown;

        void Awake() => instance = this;

        void Update()
        {
            // The player's vehicle is brought out at the race's first frame.
            if (!shown && playerCar != null)
            {
                shown = true;
                playerCar.SetActive(true);
            }
        }
    }

    public class CinematicCamera : MonoBehaviour
    {
        public Transform CameraPositionsParent;
    }

    public class PlayerControl : MonoBehaviour
    {
        public enum MobileSteerType { TouchSteer, TiltToSteer }
        public MobileSteerType mobileSteerType;
    }

    public class OpponentControl : MonoBehaviour { }

    public class Motorbike_Controller : MonoBehaviour
    {
        public float currentSpeed;
    }
}

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }
}
