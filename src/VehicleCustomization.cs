/*
 * Drives the vehicle customization screen. On enable it reads the current vehicle's saved option
 * for each of six slots, builds a row of option buttons for one category and switches to that
 * category's camera. Clicking a button previews the option on the vehicle through VehicleFeature
 * and puts its price into a per-slot basket. The basket total, plus the vehicle price while the
 * vehicle is still locked, decides whether the right-side button reads BUY or SAVE. Checkout
 * either opens a purchase pop-up, whose confirmation event comes back to BuyCustomizationItem, or
 * saves the unlocked selections and leaves. Going back reloads the saved options instead. Slot
 * numbers, enum values, camera children and basket entries all share one index order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class VehicleCustomization : MonoBehaviour
{
    #region CustomizationState Class

    /// <summary>
    /// The values double as integer slot numbers 0 to 5 for the basket, the selection array, the
    /// save keys and VehicleFeature.LoadPreviousCustomizationItem, so their order must match its
    /// switch cases: body color, hood decal, door decal, wheel, rim color, caliper color.
    /// </summary>
    private enum CustomizationState
    {
        COLOR,
        HOODDECAL,
        DOORDECAL,
        RIM,
        RIMCOLOR,
        CALIPERCOLOR
    };

    #endregion

    #region Public Component Values

    public GameObject customizationElementContainer;
    public VehicleListManager vehicleListManager;
    public Text rightSideButtonText;

    // Button prefabs
    [Header("Button Prefabs")]
    public Transform colorButton;
    public Transform rimButton;
    public Transform decalButton;
    public Transform rimColorButton;
    public Transform caliperColorButton;

    #endregion

    #region Private Data Members

    // Pop-Ups
    [Header("Pop-Ups")]
    private List<GameObject> cameraList;
    private Text shoppingCartPriceText;
    /// <summary>
    /// Holds one price per slot, so choosing another option in the same slot overwrites that entry
    /// instead of adding to it; an option that is already unlocked costs 0.
    /// </summary>
    private int[] basketPrices;


    /// <summary>
    /// WaitForRectangle keeps this true for about one second after a list rebuild, and
    /// WaitForMainNumarator polls it to know when to turn vertical scrolling off again.
    /// </summary>
    private bool rectIsMoving;
    private GridLayoutGroup gridLayoutGroup;
    private RectTransform customizationListContainer;

    /// <summary>
    /// Holds the option index currently shown on the vehicle for each slot; it starts as the saved
    /// selection and changes with every preview click.
    /// </summary>
    private int[] selectedItemIndexes;

    private Rotate rotateClass;
    /// <summary>
    /// Holds the vehicle's price while the vehicle is still locked, otherwise 0; it is added to the
    /// basket total, so confirming the basket on a locked vehicle buys the vehicle as well.
    /// </summary>
    private int vehiclePriceForCust;

    private GameObject vehicle;
    private VehicleFeature vehicleFeature;

    private MenuManager menuManager;

    private CustomizationState customizationState;
    #endregion

    #region Mono Methods

    /// <summary>
    /// Finds scene objects by fixed paths, so renaming MenuCanvas/MainMenuCanvasGroup,
    /// ShoppingCart/Price, Plane or Cameras breaks it. Camera i is the i-th child of Cameras and
    /// serves slot i.
    /// </summary>
    private void Awake()
    {
        vehiclePriceForCust = 0;

        customizationListContainer = customizationElementContainer.GetComponent<RectTransform>();
        gridLayoutGroup = customizationElementContainer.GetComponent<GridLayoutGroup>();

        menuManager = GameObject.Find("MenuCanvas/MainMenuCanvasGroup").GetComponent<MenuManager>();
        shoppingCartPriceText = transform.Find("ShoppingCart/Price").GetComponent<Text>();
        rotateClass = GameObject.Find("Plane").GetComponent<Rotate>();

        cameraList = new List<GameObject>();
        Transform cameraContainer = GameObject.Find("Cameras").transform;
        for (int i = 0; i < cameraContainer.childCount; i++)
        {
            cameraList.Add(cameraContainer.GetChild(i).gameObject);
        }

        rectIsMoving = false;

        customizationState = CustomizationState.COLOR;
        basketPrices = new int[6];
        selectedItemIndexes = new int[6];

        // The handler is subscribed once here rather than in OnEnable, so it stays registered
        // while the screen is hidden; it filters on the menu type itself.
        PopUpManager.Instance.OnConfirmationClicked += BuyCustomizationItem;
    }

    private void OnEnable()
    {
        // Without a current vehicle nothing is set up, and vehicleFeature keeps whatever value it
        // had before.
        if (vehicleListManager.VehicleCur == null)
        {
            return;
        }

        vehicle = vehicleListManager.VehicleCur;
        vehicleFeature = vehicle.GetComponent<VehicleFeature>();

        // Reloading the saved indexes each time the screen opens discards any unbought previews
        // left from an earlier visit.
        for (int i = 0; i < selectedItemIndexes.Length; i++)
        {
            selectedItemIndexes[i] = SaveManager.GetCustomizationItem(vehicle.name, i);
            basketPrices[i] = 0;
        }

        // This first label depends only on the body color slot; CalculateShoppingBasket at the end
        // sets it again from the full total.
        if (isCustomizationItemUnlocked(SaveManager.GetCustomizationItem(vehicle.name, 0), CustomizationState.COLOR))
        {
            SetRightSideButtonText(false);
        }
        else
        {
            SetRightSideButtonText(true);
        }

        // Switches to the color camera at once; the call on the next line also schedules the same
        // switch after 0.3 seconds.
        ChangeCameraAngle(0);

        CreateCustomizationButtons(GetCustomizationState(0), true);

        // For example, a locked vehicle priced 5000 opens with a basket total of 5000 and the BUY
        // label before any option is picked.
        if (vehicleListManager.isVehicleLocked())
        {
            vehiclePriceForCust = vehicleFeature.vehiclePrice;
            PopUpManager.Instance.SetVehicleNameForPopUp("Vehicle " + vehicleListManager.getCurrentVehicleIndex());
        }
        else
        {
            vehiclePriceForCust = 0;
        }

        CalculateShoppingBasket();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Destroy takes effect only at the end of the frame, so the old buttons are still children
    /// while the new ones are being added.
    /// </summary>
    private void DeleteContainerContents()
    {
        foreach (Transform child in customizationElementContainer.transform)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Public entry for the category tabs; state is a slot number from 0 to 5, and any other value
    /// falls back to the color category.
    /// </summary>
    public void CreateCustomizationButtonsFromInt(int state)
    {
        Fader.Instance.CrossFadeAnim();
        CreateCustomizationButtons(GetCustomizationState(state), false);
    }

    /// <summary>
    /// Besides mapping the number to a category, this starts ChangeCamera with the same number, so
    /// every call also switches the camera after a 0.3 second delay.
    /// </summary>
    private CustomizationState GetCustomizationState(int index)
    {
        StartCoroutine(ChangeCamera(index));
        switch (index)
        {
            case 0:
                return CustomizationState.COLOR;
            case 1:
                return CustomizationState.HOODDECAL;
            case 2:
                return CustomizationState.DOORDECAL;
            case 3:
                return CustomizationState.RIM;
            case 4:
                return CustomizationState.RIMCOLOR;
            case 5:
                return CustomizationState.CALIPERCOLOR;
            default:
                return CustomizationState.COLOR;
        }
    }

    // Mobile bug fix
    private IEnumerator ChangeCamera(int cameraNumber)
    {
        yield return new WaitForSeconds(0.3f);
        ChangeCameraAngle(cameraNumber);
    }

    // Change the camera angle whenever the player switches between color customization, rim customization etc.
    private void ChangeCameraAngle(int index)
    {
        // Returning early when the target camera is already active keeps repeated calls from
        // touching the other cameras or the rotate lock.
        if (cameraList[index].activeSelf)
        {
            return;
        }

        for (int i = 0; i < cameraList.Count; i++)
        {
            if (index != i)
            {
                cameraList[i].SetActive(false);
            }
            else
            {
                cameraList[i].SetActive(true);

                // Only the first camera, the color view, lets the player rotate the vehicle; every
                // other camera angle locks rotation.
                if (i == 0)
                {
                    rotateClass.IsRotateLocked = false;
                }
                else
                {
                    rotateClass.IsRotateLocked = true;
                }
            }
        }
    }

    private void TurnOffCameras()
    {
        for (int i = 0; i < cameraList.Count; i++)
        {
            cameraList[i].SetActive(false);
            rotateClass.IsRotateLocked = false;
        }
    }

    /// <summary>
    /// Sets customizationState and plays the category's sound; the color category skips the sound
    /// on the first build from OnEnable. It then replaces all buttons with one per option and
    /// resizes the container to fit them.
    /// </summary>
    private void CreateCustomizationButtons(CustomizationState state, bool isStart)
    {
        int buttonCount = 0;
        Transform buttonPrefab = null;
        switch (state)
        {
            case CustomizationState.COLOR:
                {
                    customizationState = CustomizationState.COLOR;
                    buttonCount = vehicleFeature.VehicleColorList.Count;
                    buttonPrefab = colorButton;

                    if (!isStart)
                        AudioManager.Instance.playPaint();
                    break;
                }

            case CustomizationState.HOODDECAL:
                {
                    customizationState = CustomizationState.HOODDECAL;
                    buttonCount = vehicleFeature.VehicleHoodDecalList.Count;
                    buttonPrefab = decalButton;

                    AudioManager.Instance.playDecalInstall();

                    break;
                }

            case CustomizationState.DOORDECAL:
                {
                    customizationState = CustomizationState.DOORDECAL;
                    buttonCount = vehicleFeature.VehicleDoorDecalList.Count;
                    buttonPrefab = decalButton;

                    AudioManager.Instance.playDecalInstall();

                    break;
                }

            case CustomizationState.RIM:
                {
                    customizationState = CustomizationState.RIM;
                    buttonCount = vehicleFeature.VehicleWheelOptionList.Count;
                    buttonPrefab = rimButton;

                    AudioManager.Instance.playWheelChange();

                    break;
                }

            case CustomizationState.RIMCOLOR:
                {
                    customizationState = CustomizationState.RIMCOLOR;
                    buttonCount = vehicleFeature.RimColorList.Count;
                    buttonPrefab = colorButton;

                    AudioManager.Instance.playPaint();

                    break;
                }

            case CustomizationState.CALIPERCOLOR:
                {
                    customizationState = CustomizationState.CALIPERCOLOR;
                    buttonCount = vehicleFeature.CaliperColorList.Count;
                    buttonPrefab = colorButton;

                    AudioManager.Instance.playPaint();

                    break;
                }
        }

        DeleteContainerContents();

        // The cell size is reset on every build, so the sizing math below always works with a cell
        // 170 wide.
        gridLayoutGroup.cellSize = new Vector2(170.0f, 120.0f);

        for (int i = 0; i < buttonCount; i++)
        {
            Transform buttonTransform = Instantiate(buttonPrefab, new Vector2(0, 0), Quaternion.identity) as Transform;
            buttonTransform.SetParent(customizationElementContainer.transform, false);

            Button button = buttonTransform.GetComponent<Button>();
            // The option index is stored on the button's CustomizationIndex component and read
            // back when the button is clicked, instead of capturing the loop variable i.
            button.GetComponent<CustomizationIndex>().index = i;
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                // state is the method parameter captured by the closure; a click first previews
                // the option and then prices it against the current category.
                PreviewCustomizationItem((int)state, button.GetComponent<CustomizationIndex>().index);
                SetCustomizationPrice(button.GetComponent<CustomizationIndex>().index, customizationState);
                AudioManager.Instance.playClickEffect();
            });
            ButtonSettings(ref button, i, customizationState);
        }


        // This is the width of n cells with n-1 gaps between them; with 4 buttons and a spacing of
        // 10 it is 4 * (170 + 10) - 10 = 710.
        float contentSize = buttonCount * (gridLayoutGroup.cellSize.x + gridLayoutGroup.spacing.x) - gridLayoutGroup.spacing.x;
        customizationListContainer.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, contentSize);
        // The anchored y becomes minus half that width, -355 in the example above; the second term
        // is always zero.
        customizationListContainer.anchoredPosition = new Vector2(0.0f, -contentSize * 0.5f + 0 * (gridLayoutGroup.cellSize.x + gridLayoutGroup.spacing.x));
        // Restarting the coroutine by name cancels a running scroll-lock coroutine, so quick tab
        // switches don't stack up.
        StopCoroutine("WaitForMainNumarator");
        StartCoroutine("WaitForMainNumarator");
    }

    /// <summary>
    /// Fills the button's image with the option's color or sprite. A locked option shows its price,
    /// for example 1500 formatted as 1,500 with the culture's group separator. An unlocked option
    /// hides the coin holder.
    /// </summary>
    private void ButtonSettings(ref Button button, int index, CustomizationState state)
    {
        switch (state)
        {
            case CustomizationState.COLOR:
                button.transform.Find("ImageContainer").GetComponent<Image>().color = vehicleFeature.VehicleColorList[index].color;
                if (!isCustomizationItemUnlocked(index, state))
                {
                    button.transform.FindChild("CoinTextImageHolder/CostText").GetComponent<Text>().text = string.Format("{0:0,0}", vehicleFeature.VehicleColorList[index].price);
                }
                else
                {
                    button.transform.FindChild("CoinTextImageHolder").gameObject.SetActive(false);
                }
                break;

            case CustomizationState.HOODDECAL:
                button.transform.FindChild("ImageContainer/DecalImage").GetComponent<Image>().sprite = vehicleFeature.VehicleHoodDecalList[index].vehicleDecalSprite;
                if (!isCustomizationItemUnlocked(index, state))
                {
                    button.transform.FindChild("CoinTextImageHolder/CostText").GetComponent<Text>().text = string.Format("{0:0,0}", vehicleFeature.VehicleHoodDecalList[index].vehicleDecalPrice);
                }
                else
                {
                    button.transform.FindChild("CoinTextImageHolder").gameObject.SetActive(false);
                }
                break;

            case CustomizationState.DOORDECAL:
                button.transform.FindChild("ImageContainer/DecalImage").GetComponent<Image>().sprite = vehicleFeature.VehicleDoorDecalList[index].vehicleDecalSprite;
                if (!isCustomizationItemUnlocked(index, state))
                {
                    button.transform.FindChild("CoinTextImageHolder/CostText").GetComponent<Text>().text = string.Format("{0:0,0}", vehicleFeature.VehicleDoorDecalList[index].vehicleDecalPrice);
                }
                else
                {
                    button.transform.FindChild("CoinTextImageHolder").gameObject.SetActive(false);
                }
                break;

            case CustomizationState.RIM:
                button.transform.FindChild("ImageContainer/RimImage").GetComponent<Image>().sprite = vehicleFeature.GetVehicleWheelList(index).vehicleRimSprite;
                if (!isCustomizationItemUnlocked(index, state))
                {
                    button.transform.FindChild("CoinTextImageHolder/CostText").GetComponent<Text>().text = string.Format("{0:0,0}", vehicleFeature.GetVehicleWheelList(index).vehicleWheelPrice);
                }
                else
                {
                    button.transform.FindChild("CoinTextImageHolder").gameObject.SetActive(false);
                }
                break;

            case CustomizationState.RIMCOLOR:
                button.transform.Find("ImageContainer").GetComponent<Image>().color = vehicleFeature.RimColorList[index].color;
                if (!isCustomizationItemUnlocked(index, state))
                {
                    button.transform.FindChild("CoinTextImageHolder/CostText").GetComponent<Text>().text = string.Format("{0:0,0}", vehicleFeature.RimColorList[index].price);
                }
                else
                {
                    button.transform.FindChild("CoinTextImageHolder").gameObject.SetActive(false);
                }
                break;

            case CustomizationState.CALIPERCOLOR:
                button.transform.Find("ImageContainer").GetComponent<Image>().color = vehicleFeature.CaliperColorList[index].color;
                if (!isCustomizationItemUnlocked(index, state))
                {
                    button.transform.FindChild("CoinTextImageHolder/CostText").GetComponent<Text>().text = string.Format("{0:0,0}", vehicleFeature.CaliperColorList[index].price);
                }
                else
                {
                    button.transform.FindChild("CoinTextImageHolder").gameObject.SetActive(false);
                }
                break;
        }
    }


    #region Center Mechanics

    /// <summary>
    /// Ignores a click on the option already shown, so the vehicle isn't rebuilt for nothing (a
    /// wheel change replaces meshes). Otherwise it records the index and applies the option
    /// visually without saving it.
    /// </summary>
    private void PreviewCustomizationItem(int custItemId, int index)
    {
        if (index == selectedItemIndexes[custItemId])
        {
            return;
        }

        selectedItemIndexes[custItemId] = index;
        vehicleFeature.LoadPreviousCustomizationItem(custItemId, selectedItemIndexes[custItemId]);
    }

    /// <summary>
    /// Turns on vertical scrolling on the list's parent ScrollRect for as long as WaitForRectangle
    /// runs, then turns it off again.
    /// </summary>
    private IEnumerator WaitForMainNumarator()
    {
        StopCoroutine("WaitForRectangle");
        rectIsMoving = false;
        customizationListContainer.parent.GetComponent<ScrollRect>().vertical = true;
        // StartCoroutine runs WaitForRectangle up to its first yield straight away, so
        // rectIsMoving is already true when the loop below first checks it.
        StartCoroutine("WaitForRectangle");

        while (rectIsMoving)
        {
            yield return null;
        }
        customizationListContainer.parent.GetComponent<ScrollRect>().vertical = false;

        yield return null;
    }

    #endregion

    /// <summary>
    /// Keeps rectIsMoving true for at least one second of accumulated frame time, then clears it.
    /// </summary>
    private IEnumerator WaitForRectangle()
    {
        rectIsMoving = true;
        float elapsedTime = 0;
        while (elapsedTime < 1)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        rectIsMoving = false;

        yield return null;
    }

    /// <summary>
    /// For example, picking a rim that is not unlocked and costs 800 sets slot 3 to 800; picking an
    /// unlocked rim afterwards resets that slot to 0. The total is recalculated each time.
    /// </summary>
    private void SetCustomizationPrice(int index, CustomizationState state)
    {
        // The key has the same format as in isCustomizationItemUnlocked: vehicle CarA, slot 3 and
        // option 2 give CarACustomization-3--2.
        if (SaveManager.GetUnlockValue(vehicleFeature.transform.name + "Customization-" + (int)state + "--" + index) == 1)
        {
            basketPrices[(int)state] = 0;
        }
        else
        {
            basketPrices[(int)state] = GetCustomizationItemPrice(index, state);
        }
        CalculateShoppingBasket();
    }

    /// <summary>
    /// Reads the option's price from the matching VehicleFeature list; rim prices come from the
    /// VehicleRim component on the option object.
    /// </summary>
    private int GetCustomizationItemPrice(int index, CustomizationState state)
    {
        switch (state)
        {
            case CustomizationState.COLOR:
                return vehicleFeature.VehicleColorList[index].price;

            case CustomizationState.HOODDECAL:
                return vehicleFeature.VehicleHoodDecalList[index].vehicleDecalPrice;

            case CustomizationState.DOORDECAL:
                return vehicleFeature.VehicleDoorDecalList[index].vehicleDecalPrice;

            case CustomizationState.RIM:
                return vehicleFeature.GetVehicleWheelList(index).vehicleWheelPrice;

            case CustomizationState.RIMCOLOR:
                return vehicleFeature.RimColorList[index].price;

            case CustomizationState.CALIPERCOLOR:
                return vehicleFeature.CaliperColorList[index].price;

            default:
                return 0;
        }
    }

    /// <summary>
    /// For example, a vehicle price of 0 and a basket of [0, 200, 0, 1500, 0, 0] give 1700, shown
    /// as 1,700 with BUY; a total of 0 shows 0 with SAVE.
    /// </summary>
    private int CalculateShoppingBasket()
    {
        int totalPrice = vehiclePriceForCust;
        foreach (int price in basketPrices)
        {
            totalPrice += price;
        }
        if (totalPrice > 0)
        {
            SetRightSideButtonText(true);
            shoppingCartPriceText.text = string.Format("{0:0,0}", totalPrice);
        }
        else
        {
            SetRightSideButtonText(false);
            shoppingCartPriceText.text = totalPrice.ToString();
        }
        return totalPrice;
    }

    private void SetRightSideButtonText(bool condition)
    {
        if (condition)
        {
            rightSideButtonText.text = "BUY";
        }
        else
        {
            rightSideButtonText.text = "SAVE";
        }
    }

    #endregion
    #region Buy and Save Buttons

    /// <summary>
    /// The BUY path only fills the pop-up; the purchase is completed in BuyCustomizationItem when
    /// the pop-up's confirmation event fires.
    /// </summary>
    public void CheckoutShoppingBasket()
    {
        if (CalculateShoppingBasket() > 0)
        {
            PopUpManager.Instance.SetShoppingBasketText(basketPrices, vehiclePriceForCust, CalculateShoppingBasket());
        }
        else // This is 'Save' in the button
        {
            // Only unlocked selections are written, so a slot whose preview is still locked keeps
            // its previously saved option.
            for (int i = 0; i < selectedItemIndexes.Length; i++)
            {
                if (isCustomizationItemUnlocked(selectedItemIndexes[i], (CustomizationState)i))
                {
                    SaveManager.SaveCustomizationItem(vehicleFeature.transform.name, i, selectedItemIndexes[i]);
                }
            }
            vehicleListManager.VehicleArrangements();
            TurnOffCameras();
            menuManager.GoToVehicleMenu();
        }
    }

    /// <summary>
    /// Pop-up confirmation handler; it reacts only to MenuType.Customization.
    /// </summary>
    public void BuyCustomizationItem(int menuType)
    {
        if (menuType != (int)MenuType.Customization)
        {
            return;
        }

        // Hands over the full total, including any vehicle price, before the basket is cleared
        // below.
        PopUpManager.Instance.Checkout(CalculateShoppingBasket());

        // A positive vehicle price means the vehicle was locked when the screen opened, so this
        // purchase also unlocks it.
        if (vehiclePriceForCust > 0)
        {
            vehicleListManager.UnlockVehicle();
            GarnorexGoogleAnalytics.Instance.LogEvent("In-Game Store", "Vehicle Purchase", "Vehicle " + vehicleListManager.getCurrentVehicleIndex(), vehiclePriceForCust);
        }

        // Every slot's current selection is saved and marked unlocked, whether it was paid for or
        // not; the analytics event and the per-vehicle count are updated only for slots with a
        // positive price.
        for (int i = 0; i < selectedItemIndexes.Length; i++)
        {
            SaveManager.SaveCustomizationItem(vehicleFeature.transform.name, i, selectedItemIndexes[i]);
            SaveManager.SaveUnlockValue(vehicleFeature.transform.name + "Customization-" + i + "--" + selectedItemIndexes[i], 1);

            if (basketPrices[i] > 0)
            {
                GarnorexGoogleAnalytics.Instance.LogEvent("In-Game Store", "Vehicle " + vehicleListManager.getCurrentVehicleIndex() + " Modification", "Cust-" + i + "--" + selectedItemIndexes[i], basketPrices[i]);
                SaveManager.SaveUnlockedItemCountForVehicle(vehicleFeature.transform.name + "CustCount", i);
            }

            basketPrices[i] = 0;
        }
        vehiclePriceForCust = 0;

        CalculateShoppingBasket();
        // Rebuilding the current category refreshes its buttons, so the items just bought no
        // longer show a price.
        CreateCustomizationButtons(customizationState, false);
    }

    /// <summary>
    /// Reverts the preview: passing -1 makes VehicleFeature reload each slot's saved option.
    /// </summary>
    public void GoBackWithoutSaving()
    {
        TurnOffCameras();
        vehiclePriceForCust = 0;

        // Skipped when the screen never had a vehicle, since vehicleFeature is still null in that
        // case.
        if (vehicleFeature != null)
        {
            vehicleListManager.VehicleArrangements();
            for (int i = 0; i < selectedItemIndexes.Length; i++)
            {
                vehicleFeature.LoadPreviousCustomizationItem(i, -1);
            }
        }
    }

    #endregion

    #region PopUps

    /// <summary>
    /// vehicle.name is the same as vehicleFeature.transform.name here, because vehicleFeature is
    /// taken from vehicle, so this reads the keys that BuyCustomizationItem writes.
    /// </summary>
    private bool isCustomizationItemUnlocked(int index, CustomizationState state)
    {
        if (SaveManager.GetUnlockValue(vehicle.name + "Customization-" + (int)state + "--" + index) == 1)
        {
            return true;
        }
        return false;
    }

    #endregion

}
