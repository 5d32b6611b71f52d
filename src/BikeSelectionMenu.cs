/*
 * Runs a bike-selection screen. It shows one bike from Bike at a time, and the next and previous
 * buttons step through them. For each bike it decides whether to show its price tag and Buy
 * button, its locked notice, or Play. State is shared between BikeID here and the static
 * DataCentre values: ownership flags, unlocked levels, total cash and the chosen bike. Awake loads
 * those values before Start restores the saved choice. A purchase goes through a confirm panel,
 * then deducts cash and saves. A rewarded video adds 100 cash. Play saves the choice and loads the
 * GamePlay scene in the background behind a loading panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BikeSelectionMenu : MonoBehaviour
{
    public GameObject AllBikes;
    /// <summary>
    /// Bike models indexed by BikeID. Index 0 is handled with Play only. Indices 1 to 3 pair with
    /// prices and unlock at BikeID - 1, and with the flags Bike2Buy, Bike3Buy and Bike4Buy.
    /// </summary>
    public GameObject[] Bike;
    /// <summary>
    /// Locked notices, indexed like prices. selectBike hides unlock[i] for each i below
    /// prices.Length, so this array needs at least that many entries.
    /// </summary>
    public GameObject[] unlock;
    public int Bike1Price;
    public GameObject[] prices;
    public int Bike2Price;
    public int Bike3Price;
    public int Bike4Price;
    public GameObject TotalCashText;
    public GameObject PriceText;
    public GameObject PlayButton;
    public GameObject BuyButton;
    public GameObject UnlockLevelText;

    public GameObject next;
    public GameObject prev;

    public GameObject ConfirmationBuyPanel;

    public GameObject NoCashPanel;

    public GameObject NoAdsPanel;
    public GameObject MoreCashPanel;

    public GameObject LoadingPanel;

    public GameObject Unlockatlevel3;
    public GameObject Unlockatlevel5;
    public GameObject Unlockatlevel7;

    public GameObject UnlockImage;

    /// <summary>
    /// Index of the bike on screen. btnNext and btnPre keep it between 0 and Bike.Length - 1, and
    /// Start replaces the initial 1 with the saved DataCentre.BikeID.
    /// </summary>
    int BikeID = 1;

    private void Awake()
    {
        // Loading here, in Awake, means DataCentre.BikeID and the ownership flags are filled in
        // before Start passes them to selectBike.
        DataCentre.Load();
    }
    // Use this for initialization
    void Start()
    {
        BikeID = DataCentre.BikeID;
        selectBike(BikeID);
    }
    private void OnEnable()
    {

    }
    public void btnNext()
    {
        print("next");
        // Stops at the last index. With four bikes, presses take BikeID through 1, 2 and 3, and
        // any further press does nothing.
        if (BikeID < Bike.Length - 1)
        {

            BikeID += 1;
            selectBike(BikeID);
        }
    }

    public void btnPre()
    {
        print("back");
        if (BikeID > 0)
        {
            BikeID -= 1;
            print(BikeID);
            selectBike(BikeID);
        }
    }

    public void btnConfirmBuy()
    {
        AllBikes.SetActive(false);
        BuyButton.SetActive(false);
        ConfirmationBuyPanel.SetActive(true);
    }

    public void btnBuyNo()
    {
        AllBikes.SetActive(true);
        BuyButton.SetActive(true);
        ConfirmationBuyPanel.SetActive(false);
    }

    public void btnWatchVideoAd()
    {
        if (Singleton<AdsManager>.Instance.IsAdAvailable(AdsManager.AdType.REWARDED_VIDEO))
        {
            // Only a true result credits 100 cash and closes the overlay panels back to the bike
            // view. The new total is not saved here; it lasts only once a later Save runs, for
            // example in btnBuyYes or btnPlay.
            Singleton<AdsManager>.Instance.ShowAd(AdsManager.AdType.REWARDED_VIDEO, (bool result) =>
            {
                if (result == true)
                {
                    DataCentre.TotalCash = DataCentre.TotalCash + 100;
                    NoAdsPanel.SetActive(false);
                    AllBikes.SetActive(true);
                    ConfirmationBuyPanel.SetActive(false);
                    NoCashPanel.SetActive(false);
                    MoreCashPanel.SetActive(false);

                }
            }
            );

        }
        else
        {
            NoAdsPanel.SetActive(true);
        }
        // While the more-cash panel is hidden, every price tag and the Buy button are turned on
        // first.
        if (!MoreCashPanel.active)
        {
            for (int i = 0; i < prices.Length; i++)
            {
                prices[i].SetActive(true);
            }
            BuyButton.SetActive(true);
        }
        // Only the selected bike's own price tag and buttons show, as selectBike sets them.
        selectBike(BikeID);
    }

    public void btnNoAdsPanelHide()
    {
        NoAdsPanel.SetActive(false);
        AllBikes.SetActive(true);
        ConfirmationBuyPanel.SetActive(false);
        NoCashPanel.SetActive(false);
        MoreCashPanel.SetActive(false);
    }

    public void btnNoCashPanelHide()
    {
        NoCashPanel.SetActive(false);
        ConfirmationBuyPanel.SetActive(false);
        AllBikes.SetActive(true);
        selectBike(BikeID);
        BuyButton.SetActive(true);

        // Buy was switched on just above, so this branch always runs and Play ends hidden after
        // this method.
        if (BuyButton.active)
        {
            PlayButton.SetActive(false);
        }
    }

    public void btnMoreCashPanelShow()
    {
        MoreCashPanel.SetActive(true);
        AllBikes.SetActive(false);
    }

    public void btnMoreCashPanelHide()
    {
        MoreCashPanel.SetActive(false);
        AllBikes.SetActive(true);
    }

    /// <summary>
    /// Buys the bike on screen. BikeID 1, 2 or 3 selects Bike2Price with Bike2Buy, Bike3Price with
    /// Bike3Buy, or Bike4Price with Bike4Buy. With enough cash it sets the flag, subtracts the
    /// price, saves and closes the confirm panel; otherwise it opens NoCashPanel. Example: 1500
    /// cash and a price of 1000 leaves 500 cash and the flag set.
    /// </summary>
    public void btnBuyYes()
    {
        if (BikeID == 1)
        {

            // Because the test is >=, cash exactly equal to the price completes the purchase and
            // leaves 0.
            if (DataCentre.TotalCash >= Bike2Price)
            {
                DataCentre.Bike2Buy = true;
                DataCentre.TotalCash = DataCentre.TotalCash - Bike2Price;
                DataCentre.Save();
                AllBikes.SetActive(true);
                ConfirmationBuyPanel.SetActive(false);
            }
            else
            {
                NoCashPanel.SetActive(true);
            }
        }
        else if (BikeID == 2)
        {

            if (DataCentre.TotalCash >= Bike3Price)
            {
                DataCentre.Bike3Buy = true;
                DataCentre.TotalCash = DataCentre.TotalCash - Bike3Price;
               
                DataCentre.Save();
                AllBikes.SetActive(true);
                ConfirmationBuyPanel.SetActive(false);
            }
            else
            {
                NoCashPanel.SetActive(true);
            }
        }
        else if (BikeID == 3)
        {

            if (DataCentre.TotalCash >= Bike4Price)
            {
                DataCentre.Bike4Buy = true;
                DataCentre.TotalCash = DataCentre.TotalCash - Bike4Price;
                DataCentre.Save();
                AllBikes.SetActive(true);
                ConfirmationBuyPanel.SetActive(false);
            }
            else
            {
                NoCashPanel.SetActive(true);
            }
        }

        // Hides the price tag at index BikeID - 1 whether or not the purchase went through.
        prices[BikeID - 1].SetActive(false);
        // Play appears only if NoCashPanel is not active, so a failed purchase leaves Play hidden.
        if (!NoCashPanel.active)
            PlayButton.SetActive(true);

        // The bike on screen is stored as the selection in every case, including a failed
        // purchase, and saved.
        DataCentre.BikeID = BikeID;
        DataCentre.Save();
    }

    public void btnPlay()
    {
        AllBikes.SetActive(false);
        DataCentre.BikeID = BikeID;
        print(BikeID);
        DataCentre.Save();
        StartCoroutine(StartLevel());
    }

    /// <summary>
    /// Shows the loading panel, then waits on the background load of the GamePlay scene.
    /// </summary>
    IEnumerator StartLevel()
    {
        LoadingPanel.SetActive(true);

        yield return Application.LoadLevelAsync("GamePlay");
    }


    /// <summary>
    /// Redraws the screen for bike id. It hides every bike, price tag, locked notice and Buy, then
    /// shows only Bike[id]. For ids 1 to 3 that are not owned, it shows either the price and Buy,
    /// if the gating level is unlocked, or the locked notice. button() then turns Play on; it reads
    /// the BikeID field rather than id, and every caller passes BikeID.
    /// </summary>
    void selectBike(int id)
    {
        prev.SetActive(true);
        next.SetActive(true);


        // The arrows hide at the first and the last bike, the bounds that btnNext and btnPre check.
        if (id == 0)
        {
            prev.SetActive(false);
        }
        else if (id == Bike.Length - 1)
        {
            next.SetActive(false);
        }

        BuyButton.SetActive(false);
        for (int i = 0; i < Bike.Length; i++)
        {
            Bike[i].SetActive(false);
            // The guard keeps i inside prices, which is shorter than Bike when Bike[0] has no
            // price entry; unlock is indexed the same way.
            if (i < prices.Length)
            {
                prices[i].SetActive(false);
                unlock[i].SetActive(false);
            }
        }
        print(id);
        Bike[id].SetActive(true);

        if (id > 0)
        {
            // Bike 1 is gated by UnlockLevels[3], and bikes 2 and 3 below are both gated by
            // UnlockLevels[6]. Example: with Bike2Buy false and UnlockLevels[3] true, id 1 shows
            // prices[0] and Buy; with UnlockLevels[3] false it shows unlock[0] and hides both
            // buttons.
            if (DataCentre.Bike2Buy == false && DataCentre.UnlockLevels[3] == true && id == 1)
            {
                prices[0].SetActive(true);
                PlayButton.SetActive(false);
                BuyButton.SetActive(true);
            }
            else if (DataCentre.Bike2Buy == false && DataCentre.UnlockLevels[3] == false && id == 1)
            {
                unlock[0].SetActive(true);
                PlayButton.SetActive(false);
                BuyButton.SetActive(false);
            }
            if (DataCentre.Bike3Buy == false && DataCentre.UnlockLevels[6] == true && id == 2)
            {
                print(DataCentre.Bike3Buy);
                prices[1].SetActive(true);
                PlayButton.SetActive(false);
                BuyButton.SetActive(true);
            }
            else if (DataCentre.Bike3Buy == false && DataCentre.UnlockLevels[6] == false && id == 2)
            {
                print(DataCentre.Bike3Buy);
                unlock[1].SetActive(true);
                PlayButton.SetActive(false);
                BuyButton.SetActive(false);
            }
            if (DataCentre.Bike4Buy == false && DataCentre.UnlockLevels[6] == true && id == 3)
            {
                prices[2].SetActive(true);
                PlayButton.SetActive(false);
                BuyButton.SetActive(true);
            }
            else if (DataCentre.Bike4Buy == false && DataCentre.UnlockLevels[6] == false && id == 3)
            {
                unlock[2].SetActive(true);
                PlayButton.SetActive(false);
                BuyButton.SetActive(false);
            }


        }
        button();
    }
    void fal()
    {
        BuyButton.SetActive(false);
        PlayButton.SetActive(false);
    }
    /// <summary>
    /// Turns Play on for bike 0, where it also hides Buy, and for bikes 1 to 3 once their flag is
    /// set. It never turns Play off, so the hiding that selectBike did for unowned bikes stays in
    /// place.
    /// </summary>
    void button()
    {
        if (BikeID == 0)
        {
            PlayButton.SetActive(true);
            BuyButton.SetActive(false);
        }
        if (DataCentre.Bike2Buy == true && BikeID == 1)
        {
            PlayButton.SetActive(true);
        }
        if (DataCentre.Bike3Buy == true && BikeID == 2)
        {
            PlayButton.SetActive(true);
        }
        if (DataCentre.Bike4Buy == true && BikeID == 3)
        {
            PlayButton.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Rewrites the cash label every frame, so the video credit and purchase debits appear
        // without a separate redraw.
        TotalCashText.GetComponent<Text>().text = DataCentre.TotalCash.ToString();
    }
}
