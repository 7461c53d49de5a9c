/*
 * Runs the car-selection menu. Each child of this object is one car, and only the current one is
 * active. Next and Prev cycle an index with wraparound. VehicleArrangements shows the chosen car,
 * animates its stat bars from its VehicleFeature and sets the lock, price and button UI from the
 * saved unlock flag. Buying is split into two steps: ChooseOrBuyVehicle opens a PopUpManager
 * purchase popup, and the popup's confirmation event later calls BuyCar, which charges and
 * unlocks. OnEnable rebuilds the list each time the menu is shown and jumps to the last played
 * car.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VehicleListManager : MonoBehaviour {

    public Text rightSideButtonText;
    public GameObject customizeButton;

    [Header("Speed & Acc & Drift Images")]
    public Image topSpeedImage;
    public Image accelerationImage;
    public Image driftImage;

    private Text topSpeedPercentageText;
    private Text accelerationPercentageText;
    private Text driftPercentageText;

    private GameObject vehicleCur;
    private MenuManager menuManager;

    private int vehicleCurIndex;
    private List<GameObject> vehicleList;
    private VehicleFeature vehicleCustom;

    private void Start()
    {
        // Subscribed once in Start. BuyCar then receives every popup confirmation and filters by
        // menu type.
        PopUpManager.Instance.OnConfirmationClicked += BuyCar;
    }

    void OnEnable()
    {
        // Each "Percentage" label is found under the grandparent of its fill image.
        topSpeedPercentageText = topSpeedImage.transform.parent.parent.Find("Percentage").GetComponent<Text>();
        accelerationPercentageText = accelerationImage.transform.parent.parent.Find("Percentage").GetComponent<Text>();
        driftPercentageText = driftImage.transform.parent.parent.Find("Percentage").GetComponent<Text>();
        vehicleCurIndex = 0;
        menuManager = GameObject.Find("MainMenuCanvasGroup").GetComponent<MenuManager>();

        vehicleList = new List<GameObject>();
        foreach(Transform child in transform){
            vehicleList.Add(child.gameObject);
        }

        // This needs at least one child. The saved index must also be below the child count, or
        // the list lookup in VehicleArrangements throws.
        vehicleList[vehicleCurIndex].SetActive(false);
        vehicleCurIndex = SaveManager.GetLastPlayedCar();
        VehicleArrangements();
    }

    public bool isVehicleLocked()
    {
        // Only a saved value of exactly 1 counts as unlocked. Any other stored value, including
        // the default, means locked.
        if (SaveManager.GetUnlockValue(vehicleCur.transform.name) == 1)
            return false;
        else
            return true;
    }

    private void SetVehicleQualifications()
    {
        menuManager.SetCoinsToUnlock(vehicleCustom.vehiclePrice);
        StartCoroutine(ShowVehicleQuality(.3f));
    }


    IEnumerator ShowVehicleQuality(float time)
    {
        float elapsedTime = 0;
        // Fills grow linearly from 0 over the given time. For example, speedValue 80, time 0.3 and
        // elapsed 0.15 give a fill of 0.4 and the text "% 40".
        while(elapsedTime < time)
        {
            topSpeedImage.fillAmount = Mathf.Lerp(0, vehicleCustom.speedValue / 100f, elapsedTime / time);
            accelerationImage.fillAmount = Mathf.Lerp(0, vehicleCustom.accelerationValue / 100f, elapsedTime / time);
            driftImage.fillAmount = Mathf.Lerp(0, vehicleCustom.driftValue / 100f, elapsedTime / time);

            // Whole percentages while animating, so an intermediate 57.3 shows as "57"; the exact
            // integer is written after the loop.
            topSpeedPercentageText.text = string.Format("% {0:0}", Mathf.Lerp(0, vehicleCustom.speedValue, elapsedTime / time));
            accelerationPercentageText.text = string.Format("% {0:0}", Mathf.Lerp(0, vehicleCustom.accelerationValue, elapsedTime / time));
            driftPercentageText.text = string.Format("% {0:0}", Mathf.Lerp(0, vehicleCustom.driftValue, elapsedTime / time));

            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // The loop stops before the ratio reaches 1, so the exact final values are set here.
        topSpeedImage.fillAmount = vehicleCustom.speedValue / 100f;
        accelerationImage.fillAmount = vehicleCustom.accelerationValue / 100f;
        driftImage.fillAmount = vehicleCustom.driftValue / 100f;

        topSpeedPercentageText.text = "% " + vehicleCustom.speedValue.ToString();
        accelerationPercentageText.text = "% " + vehicleCustom.accelerationValue.ToString();
        driftPercentageText.text = "% " + vehicleCustom.driftValue.ToString();
    }



    private void ShowItemLock(bool condition)
    {
        menuManager.ActivateTheLockItem(condition);
    }

    private void ShowModifyButton(bool condition)
    {
    }

    public void UnlockVehicle()
    {
        // The unlock flag is keyed by the car object's name, so each car child needs a unique
        // name.
        SaveManager.SaveUnlockValue(vehicleCur.transform.name, 1);
        ShowItemLock(false);
        GooglePlayServices.Instance.UnlockAchievement(4);
        SaveManager.IncreaseOwnedVehicleCount();
    }

    private void SetRightSideButtonText(bool condition)
    {
        if (condition)
            rightSideButtonText.text = "BUY";
        else
            rightSideButtonText.text = "NEXT";
    }

    public void NextVehicle()
    {
   
        AudioManager.Instance.playClickEffect();

        vehicleList[vehicleCurIndex].SetActive(false);

        // Wraps forward. With 5 cars, index 4 goes to 0.
        if (vehicleCurIndex == vehicleList.Count - 1)
            vehicleCurIndex = 0;
        else
            vehicleCurIndex++;

        VehicleArrangements();

    }
    public void PrevVehicle()
    {

        AudioManager.Instance.playClickEffect();                

        vehicleList[vehicleCurIndex].SetActive(false);

        // Wraps backward. With 5 cars, index 0 goes to 4.
        if (vehicleCurIndex == 0)
            vehicleCurIndex = vehicleList.Count - 1;
        else
            vehicleCurIndex--;

        VehicleArrangements();

    }

    public void VehicleArrangements()
    {

        vehicleCur = vehicleList[vehicleCurIndex];
        vehicleCur.SetActive(true);

        vehicleCustom = vehicleCur.GetComponent<VehicleFeature>();

        SetVehicleQualifications();
        // Each isVehicleLocked call reads the save again. The three calls agree because nothing
        // changes the flag in between.
        ShowItemLock(isVehicleLocked());
        ShowModifyButton(isVehicleLocked());
        SetRightSideButtonText(isVehicleLocked());
    }

    public string getCurrentVehicleName()
    {
        return vehicleCur.name;
    }

    public int getCurrentVehicleIndex()
    {
        return vehicleCurIndex;
    }

    /// <summary>
    /// Called for every popup confirmation; only MenuType.Vehicle means buy. The price is charged
    /// before the car is unlocked.
    /// </summary>
    public void BuyCar(int menuType)
    {
        if (menuType == (int)MenuType.Vehicle) //Buy
        {
            PopUpManager.Instance.Checkout(vehicleCustom.vehiclePrice);
            UnlockVehicle();
            GarnorexGoogleAnalytics.Instance.LogEvent("In-Game Store", "Vehicle Purchase", "Vehicle " + getCurrentVehicleIndex(), vehicleCustom.vehiclePrice);
            // After the unlock, this now sets "NEXT".
            SetRightSideButtonText(isVehicleLocked());
            ShowModifyButton(isVehicleLocked());
        }
    }
    public void ChooseOrBuyVehicle()
    {
        if (!isVehicleLocked())
        {
            // For an unlocked car, the chosen index goes to GameManager before the level menu
            // opens. For a locked car, only the popup opens, and the purchase finishes later in
            // BuyCar.
            GameManager.SetCarIndex(getCurrentVehicleIndex());
            menuManager.GoToLevelMenu();
        }
        else
        {
            PopUpManager.Instance.BuyAction(vehicleCustom.vehiclePrice, "Car");
        }

        AudioManager.Instance.playClickEffect();

    }
    public GameObject VehicleCur
    {
        get { return vehicleCur; }
        set { vehicleCur = value; }
    }
}
