/*
 * Runs the garage screen: picking, buying and choosing cars, styling their parts and paint, and
 * tuning them one step at a time or in whole packages. Start picks the saved car from PlayerPrefs,
 * and NextPrev or ChooseCurrentCar switch CurrentVehicle, which every other method reads. The
 * styling toggles set DetailIsChangingNow and PaintingDetail before DisAll and UpdateStylingText
 * price the selection for BuyStylinButtonAction. A tuning toggle sets currentTunning through
 * initTunning before PlusMinusTuning previews and ApplyTunning buys. The mode flags set by the
 * Change*Mode handlers decide what BackButton closes.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SmartLocalization;
using CodeStage.AntiCheat.ObscuredTypes;


public class Garage : MonoBehaviour
{

    public CarSettings carSettigs;

    /// <summary>
    /// Names are saved to PlayerPrefs as text by MarkCarAsLast and read back by
    /// GetVehicleNameFromString, so a renamed member no longer matches a saved value and the garage
    /// falls back to GTI.
    /// </summary>
    public enum AwalibleVehicles
    {
        GTI,
        C180,
        Challenger,
        X6,
        AudiR8,
        Buggatti,
        Lambo,
        Porchse911,
        PorcheCayene,
        Hammer,
        Bentley,
        Camaro,
        Charger,
        Gelik,
        CLS,
        Pontiac,
        AudiQ7,
        Range,
        Mustang,
        Rolls,
        Subaru,
        M5E60,
        MustangClassic,
        Corolla,
        Skyline,
        BMWE39,
        Muscle1,
        Supra,
        Aston,
        TT,
        Corvette,
        Datsun,
        Ferrari,
        Capri,
        Focus,
        Huyara,
        Mini,
        GTR,
        PontiacOld,
        SLS,
        W124,
        VAZ,
    };
    /// <summary>
    /// Picks the extra price rate in getPriceForStep and FastTuning; A has no case there, so it
    /// adds nothing, the same as C.
    /// </summary>
    public enum CarTypes { A, C, M, J, L, S };
    public enum DriveType { RWD, FWD, AWD };


    public ManagerGarageUI manager;
    GameManager.PlayerProfile gm;
    levelUp lUp; delegate void levelUp(int steps);

    public Vehicle[] cars;
    public Toggle FastTunningToggle;

    public AwalibleVehicles lastCar;
    int lastCarId;
    Transform pivot;

    [HideInInspector]
    public Vehicle CurrentVehicle;

    [Space]
    public Slider ColorSlider;
    public Image StylingColor;

    public Text TunningPriceTxt;
    public Text StylingItemsTxt;
    public Text FastTunningPriceTxt;


    public Text ChooseCarButtonText;

    [Space]
    public Material CustomM;
    [Space]
    public Material CustomMWheels;


    public Button StylingButton;
    public Button TunningButton;
    public Painter painter;
    public Transform StylingItems, StylingColors;
    public ScrollRect Scroller;
    public CarouselToggler Toggler;
    ToggleGroup DetalTypesGroup;
    public Toggle[] FastTuningToggles;

    public UnityEvent BackFromStyling;
    public UnityEvent BackFromTunning;
    public UnityEvent BackFromView;
    public UnityEvent BackFromStore;
    public EasyTween ShareMe;

    public Text BuyButtonStylingItemText;





    /// <summary>
    /// Total for the selected styling item plus any repaint, set by UpdateStylingText and charged
    /// by BuyStylinButtonAction.
    /// </summary>
    ObscuredInt totalStylingPrice;






    /// <summary>
    /// The styling item at index id in DetailIsChangingNow, the one that is priced and marked owned
    /// on purchase.
    /// </summary>
    private VehicleUtility.Detail CurrentDetail;
    VehicleUtility.Details DetailIsChangingNow;
    /// <summary>
    /// The step chosen with PlusMinusTuning, from 0 up to currentTunning.Iterations; steps above
    /// GetMaxIteration must be paid for.
    /// </summary>
    int TuningStepID;
    VehicleUtility.Tuning currentTunning;
    bool BodyColor, WheelsColor;
    bool isPaintingBody, isPaintingWheels;
    VehicleUtility.DetailsToPaint PaintingDetail;
    int newColor;
    /// <summary>
    /// id is the index of the styling item being looked at and allDetails the count of items;
    /// colorID and allColors do the same for colours.
    /// </summary>
    int id;
    int allDetails;
    int colorID;
    int allColors;
    /// <summary>
    /// Only one mode is expected to be on; BackButton checks them in the order shopping, styling,
    /// tuning, view.
    /// </summary>
    bool StylingMode, TunningMode, ViewMode, ShoppingMode;
    bool fastTuningMode;
    /// <summary>
    /// Needs DetailIsChangingNow set first, because it takes the item index and count from it;
    /// ShowAwalibleBodyColors sets only PaintingDetail, so it relies on a detail group left by an
    /// earlier toggle. When painting, the slider range becomes 0 to colour count minus one and
    /// starts on the saved colour, so for 6 colours with colour 2 saved, max is 5 and value is 2.
    /// </summary>
    void DisAll()
    {
        id = DetailIsChangingNow.currentId;
        allDetails = DetailIsChangingNow.AwalibleDetails.Length;
        DetailIsChangingNow.SetCurrentDetail();
        ColorSlider.gameObject.SetActive(isPaintingBody || isPaintingWheels);
        if (isPaintingBody || isPaintingWheels)
        {
            colorID = PaintingDetail.currentColor;
            allColors = PaintingDetail.Colors.Length;
            StylingColor.color = painter.CarColors[(int)PaintingDetail.Colors[colorID].colorD].col;
            ColorSlider.maxValue = allColors - 1;
            ColorSlider.value = colorID;
            // Repaints with the saved colour, not colorID, so the car shows what the player owns
            // when the panel opens.
            painter.Paint(isPaintingBody ? CustomM : CustomMWheels, PaintingDetail.Colors[PaintingDetail.currentColor].colorD);
        }
        UpdateStylingText();
    }



    /// <summary>
    /// BuyItem is read as both the charge and the check: true means the money was taken, false
    /// leads to the low money popup.
    /// </summary>
    public void BuyStylinButtonAction()
    {
		if (gm.BuyItem(totalStylingPrice))
        {
            SocialManager.Access.LogEvent("Styling was made", 0, new Dictionary<string, object> { { "Price", totalStylingPrice }, { "Item name", CurrentDetail.StylingClass.ToString() }, { "Item number", CurrentDetail.id } });
            
            totalStylingPrice = 0;
            // Marking the item owned makes later visits price it at zero in UpdateStylingText.
            CurrentDetail.doHave = true;

            DetailIsChangingNow.SetNewDetail(CurrentDetail);

            // Only while a paint panel is open does the previewed colour become the saved colour;
            // otherwise colorID is not committed.
            if(isPaintingBody || isPaintingWheels) 
            { 
                PaintingDetail.currentColor = colorID; 
            }
            BuyButtonStylingItemText.transform.GetChild(0).gameObject.SetActive(false);
            BuyButtonStylingItemText.enabled = true;
            BuyButtonStylingItemText.text = LanguageManager.Instance.GetTextValue(_installedKey);
        }
        else
        {

            manager.LowMoney.OpenCloseObjectAnimation();

        }
        
 
    }






    /// <summary>
    /// Compares by reference against the current car's tuning fields, so a tuning object from
    /// another car gives an empty name.
    /// </summary>
    string getTuningName(VehicleUtility.Tuning tun)
    {
        if (tun == CurrentVehicle.Mass) return "Mass";
        if (tun == CurrentVehicle.Engine) return "Engine";
        if (tun == CurrentVehicle.Transmission) return "Transmission";
        if (tun == CurrentVehicle.Supercharger) return "Supercharger";
        if (tun == CurrentVehicle.WheelsAngle) return "Wheels angle";
        if (tun == CurrentVehicle.WheelsBase) return "Wheels base";
        if (tun == CurrentVehicle.SuspensionLength) return "Suspension length";
        if (tun == CurrentVehicle.SuspensionStrength) return "Suspension strength";
        if (tun == CurrentVehicle.Brakes) return "Brakes";
        return string.Empty;
    }




    string _installKey = "Install";
	string _installedKey = "Installed";


	/// <summary>
	/// The else below belongs to the inner step check, and the last else to the fast tuning check:
	/// a single step above GetMaxIteration is paid for, a step at or below it is installed free,
	/// and fast tuning charges the package price.
	/// </summary>
	public void ApplyTunning()
    {
        if (!fastTuningMode)
            if (TuningStepID > currentTunning.GetMaxIteration())
            {
                int price = getPriceForStep();
                if (gm.BuyItem(price))
                {
                    
                    // True is passed only on this paid path; the free path below passes false.
                    currentTunning.LevelUp(TuningStepID, true);
                    CurrentVehicle.UpdateCarRating();
                    TunningPriceTxt.text = LanguageManager.Instance.GetTextValue(_installedKey);
                    manager.carInfo.UpdateSliders(CurrentVehicle);
                    TunningPriceTxt.enabled = true;
                    TunningPriceTxt.transform.GetChild(0).gameObject.SetActive(false);
                    // After a paid mass, engine, supercharger or transmission upgrade, a player
                    // whose rating is above 0.5 loses 0.075 of rating, so 0.6 falls to 0.525 and a
                    // rating of 0.5 or less is left alone.
                    if (price > 0)
                        if (gm.GetRating() > 0.5f)
                        if (currentTunning == CurrentVehicle.Mass || currentTunning == CurrentVehicle.Engine || currentTunning == CurrentVehicle.Supercharger || currentTunning == CurrentVehicle.Transmission)
                            gm.ChangeRating(-0.075f);
                    SocialManager.Access.LogEvent("Tuning was made", 0, new Dictionary<string, object> { { "Car name", CurrentVehicle.CarName.ToString()}, { "Tuning name", getTuningName(currentTunning)}, { "Price", price }, { "New level", TuningStepID } });
                }
                else
                {
                    manager.LowMoney.OpenCloseObjectAnimation();
                }

            }
            else
            {
                currentTunning.LevelUp(TuningStepID, false);
                CurrentVehicle.UpdateCarRating();
                TunningPriceTxt.text = LanguageManager.Instance.GetTextValue(_installedKey);
                manager.carInfo.UpdateSliders(CurrentVehicle);
                TunningPriceTxt.enabled = true;
                TunningPriceTxt.transform.GetChild(0).gameObject.SetActive(false);
            }
        else
        {
            // The package price is cut to an int by the cast, so 247.8 would charge 247, though
            // FastTuning has already rounded it to a multiple of 5.
            if (gm.BuyItem((int)(float)_fPrice))
            {
                ApplyFastTuning();
                CurrentVehicle.UpdateCarRating();
                FastTunningPriceTxt.text = LanguageManager.Instance.GetTextValue(_installedKey);
                manager.carInfo.UpdateSliders(CurrentVehicle);
                FastTunningPriceTxt.enabled = true;
                FastTunningPriceTxt.transform.GetChild(0).gameObject.SetActive(false);
                if ((float)_fPrice > 0)
                    if (gm.GetRating() > 0.5f)
                        if (currentTunning == CurrentVehicle.Mass || currentTunning == CurrentVehicle.Engine || currentTunning == CurrentVehicle.Supercharger || currentTunning == CurrentVehicle.Transmission)
                            gm.ChangeRating(-0.075f);
                SocialManager.Access.LogEvent("Fast tuning was made", 0, new Dictionary<string, object> { { "Car name", CurrentVehicle.CarName.ToString() }, { "Iteration", _iter.ToString()}, {  "Price", _fPrice } });

                // Zeroing the price means a second tap charges nothing until FastTuning sets a new
                // price.
                _fPrice = 0;
            }
            else
            {
                manager.LowMoney.OpenCloseObjectAnimation();
            }
        }
    }
    /// <summary>
    /// Shows the car's current ratings as the green preview, so the preview starts equal to what is
    /// installed.
    /// </summary>
    void initTunning(VehicleUtility.Tuning t)
    {
        manager.carInfo.ShowGreenPreview(new[]
        {
                CurrentVehicle.AccelerationRating,
                CurrentVehicle.ControlRating,
                CurrentVehicle.StabilityRating
        });
        currentTunning = t;
        TuningStepID = t.GetCurrentStep();
        // The tuning panel keeps its own reference to the same tuning object.
        manager.Tunning.currentTunning = t;
        manager.Tunning.UpdateProgressStep(t.GetCurrentStep(), (int)t.Iterations);
        TunningPriceTxt.text = LanguageManager.Instance.GetTextValue(_installedKey);
        TunningPriceTxt.enabled = true;
        TunningPriceTxt.transform.GetChild(0).gameObject.SetActive(false);
    }
    public void EngineTunning(bool show)
    {
        if (show)
        {
            initTunning(CurrentVehicle.Engine);
            manager.Tunning.SetTuningInfo(VehicleUtility.Specification.EnginePower);
        }
    }
    public void SuperchargerTunning(bool show)
    {
        if (show)
        {
            initTunning(CurrentVehicle.Supercharger);
            manager.Tunning.SetTuningInfo(VehicleUtility.Specification.MaxSpeed);
        }
    }
    public void MassTunning(bool show)
    {
        if (show)
        {
            initTunning(CurrentVehicle.Mass);
            manager.Tunning.SetTuningInfo(VehicleUtility.Specification.Mass);
        }
    }
    public void BrakesTunning(bool show)
    {
        if (show)
        {
            initTunning(CurrentVehicle.Brakes);
            manager.Tunning.SetTuningInfo(VehicleUtility.Specification.BrakesPower);
        }
    }
    /// <summary>
    /// Wheels are reset before the check, so hiding this panel also undoes wheel previews.
    /// </summary>
    public void SuspensionLengthTunning(bool show)
    {
        CurrentVehicle.ResetToCurrentWheels();
        if (show)
        {
            initTunning(CurrentVehicle.SuspensionLength);
            manager.Tunning.SetTuningInfo(VehicleUtility.Specification.SuspensionDistance);
        }
    }
    public void SuspensionStrengthTunning(bool show)
    {
        if (show)
        {
            initTunning(CurrentVehicle.SuspensionStrength);
            manager.Tunning.SetTuningInfo(VehicleUtility.Specification.SuspensionSpring);
        }
    }
    /// <summary>
    /// Like suspension length, the reset runs on both open and close.
    /// </summary>
    public void WheelsBaseTunning(bool show)
    {
        CurrentVehicle.ResetToCurrentWheels();
        if (show)
        {
            initTunning(CurrentVehicle.WheelsBase);
            manager.Tunning.SetTuningInfo(VehicleUtility.Specification.XOffset);
        }
    }
    public void WheelsAngleTunning(bool show)
    {
        if (show)
        {
            initTunning(CurrentVehicle.WheelsAngle);
            manager.Tunning.SetTuningInfo(VehicleUtility.Specification.MaxWheelsAngle);
        }
    }
    public void TransmissionTunning(bool show)
    {
        if (show)
        {
            initTunning(CurrentVehicle.Transmission);
            manager.Tunning.SetTuningInfo(VehicleUtility.Specification.TransmissionSpeed);
        }
    }



    /// <summary>
    /// Turning body paint on turns wheel paint off, so DisAll and PaintItem paint only the body
    /// material.
    /// </summary>
    public void ShowAwalibleBodies(bool show)
	{isPaintingBody = show;
		if (show)
		{
			isPaintingWheels = false;
			PaintingDetail = CurrentVehicle.BodyColor;
			DetailIsChangingNow = CurrentVehicle.Bodies;
			DisAll();
		}
		else
		{
            PaintBody(CurrentVehicle.BodyColor.currentColor);
            CurrentVehicle.Bodies.SetCurrentDetail();
        }
		
	}	
	public void ShowAwalibleWheels(bool show)
	{isPaintingWheels = show;
		if (show)
		{
			isPaintingBody = false;
            PaintingDetail = CurrentVehicle.WheelsColor;
			DetailIsChangingNow = CurrentVehicle.Wheels;
			DisAll();
		}
		else
		{
            PaintWheels(CurrentVehicle.WheelsColor.currentColor);
            CurrentVehicle.Wheels.SetCurrentDetail();
        }   
	}	
	/// <summary>
	/// Sets Hoods as the group to change, and its close path shows the saved Hoods item.
	/// </summary>
	public void ShowAwalibleRoofs(bool show)
	{
		if (show)
		{
				DetailIsChangingNow = CurrentVehicle.Hoods;
				DisAll();
		}
		else
		{
			
				CurrentVehicle.Hoods.SetCurrentDetail();
			
		}
    }
    /// <summary>
    /// Sets Roofs as the group to change, and its close path shows the saved Roofs item.
    /// </summary>
    public void ShowAwalibleHoods(bool show)
    {
        if (show)
        {
            DetailIsChangingNow = CurrentVehicle.Roofs;
            DisAll();
        }
        else
        {

            CurrentVehicle.Roofs.SetCurrentDetail();

        }
    }
    public void ShowAwalibleSpoiles(bool show)
	{
		if (show)
		{
				DetailIsChangingNow = CurrentVehicle.Spoilers;
				DisAll();
		}
		else
		{
			
				CurrentVehicle.Spoilers.SetCurrentDetail();
			
		}
	}
    /// <summary>
    /// Does not clear isPaintingWheels, so if both flags are on, the paint calls that test the body
    /// flag first choose the body.
    /// </summary>
    public void ShowAwalibleBodyColors(bool show)
    {
        isPaintingBody = show;
        if (show)
        {
           
            PaintingDetail = CurrentVehicle.BodyColor;
            DisAll();
        }
        else
        {
            PaintBody(CurrentVehicle.BodyColor.currentColor);
        }

    }
    public void ShowAwalibleWheelsColors(bool show)
    {
        isPaintingWheels = show;
        if (show)
        {
            isPaintingBody = false;
            PaintingDetail = CurrentVehicle.WheelsColor;
            DisAll();
        }
        else
        {
            PaintWheels(CurrentVehicle.WheelsColor.currentColor);
        }
    }
    /// <summary>
    /// The label shows the repaint price of the tapped colour, or the installed text when it
    /// matches the saved one, for example "Install", a line break and "$150".
    /// </summary>
    public void PaintItem(int i)
    {
        newColor = i;
        if (PaintingDetail.currentColor == newColor)
        {
            BuyButtonStylingItemText.text = LanguageManager.Instance.GetTextValue(_installedKey);
        }
        else
            BuyButtonStylingItemText.text = LanguageManager.Instance.GetTextValue(_installKey) + "\n$" + PaintingDetail.Colors[newColor].repaintPrice;
        if (isPaintingBody)
        {
            PaintBody(i);
        }
        else if (isPaintingWheels)
        {
            PaintWheels(i);
        }
        // The tapped swatch becomes the colour that is priced and bought.
        ChangeColorSlider(i);
    }

    /// <summary>
    /// Both paint methods index into the saved colour list of the car, so c must be below that
    /// list's length.
    /// </summary>
    public void PaintWheels(int c)
    {

        painter.Paint(CustomMWheels, CurrentVehicle.WheelsColor.Colors[c].colorD);

    }
    public void PaintBody(int c)
    {

        painter.Paint(CustomM, CurrentVehicle.BodyColor.Colors[c].colorD);

    }

    /// <summary>
    /// Receives the slider value; the cast to int cuts any fraction, so 2.9 picks colour 2.
    /// </summary>
    public void ChangeColorSlider(float f)
    {
        colorID = (int)f;
        painter.Paint(isPaintingBody ? CustomM : CustomMWheels, PaintingDetail.Colors[colorID].colorD);
        UpdateStylingText();
    }

    /// <summary>
    /// Wraps around: with 5 colours, plus on index 4 gives 0 and minus on index 0 gives 4.
    /// </summary>
    public void ChangeColor(bool plus)
    {
        if (plus)
        {
            colorID++;
            if (colorID > allColors - 1)
                colorID = 0;
        }
        else
        {
            colorID--;
            if (colorID < 0)
                colorID = allColors - 1;
        }
        painter.Paint(isPaintingBody ? CustomM : CustomMWheels, PaintingDetail.Colors[colorID].colorD);
        UpdateStylingText();

    }
    /// <summary>
    /// Unlike colours, items do not wrap: id stays between 0 and allDetails minus one.
    /// </summary>
    public void ChangeStylingItem(bool plus)
    {

        if (plus)
        {
            if (id < allDetails - 1)
                id++;
        }
        else
        {
            if (id > 0)
                id--;
        }
        // Different wheels need the wheel base rebuilt at its current tuning step.
        if(DetailIsChangingNow == CurrentVehicle.Wheels)
        {
            CurrentVehicle.UpdateWheelsBase(id, CurrentVehicle.WheelsBase.GetCurrentStep());
        }
        DetailIsChangingNow.Show(id);
        UpdateStylingText();
    }
    /// <summary>
    /// Works out the price: repaint cost counts only while a paint panel is open and the colour
    /// differs from the saved one. An owned item with no repaint costs 0 and shows installed when
    /// lastId equals currentId, else install; an unowned item at 500 with a 200 repaint shows 700
    /// in the child price label.
    /// </summary>
    void UpdateStylingText()
    {
        int plusPrice = 0;
        if (isPaintingBody || isPaintingWheels)
        {
            if (PaintingDetail.currentColor != colorID)
            {
                plusPrice = (int)PaintingDetail.Colors[colorID].repaintPrice;
                StylingColor.color = painter.CarColors[(int)PaintingDetail.Colors[colorID].colorD].col;
            }
        }
        CurrentDetail = DetailIsChangingNow.AwalibleDetails[id];
        if (CurrentDetail.doHave && plusPrice == 0)
        {
            totalStylingPrice = 0;
            BuyButtonStylingItemText.transform.GetChild(0).gameObject.SetActive(false);
            BuyButtonStylingItemText.enabled = true;
            if (DetailIsChangingNow.lastId == DetailIsChangingNow.currentId)
            {
                BuyButtonStylingItemText.text = LanguageManager.Instance.GetTextValue(_installedKey);
            }
            else
            {
                BuyButtonStylingItemText.text = LanguageManager.Instance.GetTextValue(_installKey);
            }
        }
        else
        { 
            BuyButtonStylingItemText.enabled = false;
            totalStylingPrice = (CurrentDetail.doHave ? 0 : (int)CurrentDetail.price) + plusPrice;
            BuyButtonStylingItemText.transform.GetChild(0).gameObject.SetActive(true);
            BuyButtonStylingItemText.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = totalStylingPrice.ToString();
        }
        // Index is shown from 1, so id 2 of 7 items reads "3/7".
        StylingItemsTxt.text = (id + 1) + "/" + allDetails;
    }


    /// <summary>
    /// Stores the enum name so Start can find this car again next session.
    /// </summary>
    public void MarkCarAsLast()
    {
        lastCar = CurrentVehicle.CarName;
        PlayerPrefs.SetString("LastCar", CurrentVehicle.CarName.ToString());
    }


    /// <summary>
    /// An owned car is chosen and game modes shown; an unowned one is bought only when the player's
    /// level is at least MinDriverLevel, otherwise the low XP popup opens.
    /// </summary>
    public void ChooseCar()
    {
        if (CurrentVehicle.DoHave())
        {
            CurrentVehicle.ChooseCar();
            manager.levelSelect.ShowGameModes();
            SocialManager.Access.LogEvent("Car choosen", 0, new Dictionary<string, object> {{ "Car name", CurrentVehicle.CarName.ToString() } });
            MarkCarAsLast();
        }

        else
           if (gm.GetLevel() >= (int)CurrentVehicle.MinDriverLevel)
        {
            if (gm.BuyItem(CurrentVehicle.Price))
            {

                CurrentVehicle.Get(true,true);
               
                // Player data is saved right after the purchase, not left for a later mode change.
                gm.SavePlayerData();
               
                ChooseCarButtonText.text =LanguageManager.Instance.GetTextValue("Choose") ;
            
                manager.carInfo.ShowInfoForVehicle(CurrentVehicle);
                MarkCarAsLast();
                SocialManager.Access.LogEvent("Car bought", 0, new Dictionary<string, object> { { "Car name", CurrentVehicle.CarName.ToString() },
                    { "Player's money", gm.GetMoney().ToString() }, { "Player's level", gm.GetLevel().ToString()  }, { "Player's rating", gm.GetRating().ToString()  } });
            }

            else
            {
                manager.LowMoney.OpenCloseObjectAnimation();
				SocialManager.Access.LogEvent("Low money tooltip", -1, null);
            }
            
        }
        else
        {
            manager.LowXP.OpenCloseObjectAnimation();
			SocialManager.Access.LogEvent("Low xp tooltip", -1, null);
        }



        

    }


    public void ChangeShoppingMode(bool isOn)
    {

        ShoppingMode = isOn;
        
    }
    /// <summary>
    /// Leaving styling resets the item and colour indices and saves both the car and the player.
    /// </summary>
    public void ChangeStylingMode(bool isOn)
    {
        StylingMode = isOn;
        if (!isOn)
        {
            id = 0;
            colorID = 0;
            MarkCarAsLast();
            CurrentVehicle.SaveVehicleData();
            gm.SavePlayerData();
        }
    }
    /// <summary>
    /// Leaving tuning clears the preview with three zeros and levels the tuning back to its current
    /// step, dropping any step only previewed, then resets wheels and saves.
    /// </summary>
    public void ChangeTunningMode(bool isOn)
    {
        TunningMode = isOn;
        
        if (!isOn)
        {
            fastTuningMode = false;
            id = 0;
            colorID = 0;
            manager.carInfo.ShowGreenPreview(new float[3]);
            MarkCarAsLast();
            // Needs currentTunning set by an earlier initTunning; it is used without a null check.
            currentTunning.LevelUp(currentTunning.GetCurrentStep(), false);
            CurrentVehicle.ResetToCurrentWheels();
            CurrentVehicle.SaveVehicleData();
            gm.SavePlayerData();
        }
    }
    public void ChangeViewMode(bool isOn)
    {
        if (isOn)
        {
            SocialManager.Access.LogEvent("Entered to View Mode", -1, null);
        }
        else
            SocialManager.Access.LogEvent("Exit from View Mode", -1, null);

        ViewMode = isOn;
    }
    public void ShowTunningProgress()
    {

    }

    /// <summary>
    /// Toggles the share panel open one second after leaving styling and toggles it again ten
    /// seconds later; WaitForSeconds depends on the time scale Start sets to 1.
    /// </summary>
    IEnumerator ShareAfterStyling()
	{
		yield return new WaitForSeconds(1);
		ShareMe.OpenCloseObjectAnimation();
		yield return new WaitForSeconds(10);
		ShareMe.OpenCloseObjectAnimation();
	}


    /// <summary>
    /// Only the first mode that is on is closed; with none on, level select handles the back
    /// action.
    /// </summary>
    public void BackButton()
    {
        if (ShoppingMode)
        {
            BackFromStore.Invoke();
        }
        else
        if (StylingMode)
        {
            BackFromStyling.Invoke();
			StartCoroutine(ShareAfterStyling());

        }
        else
        if (TunningMode)
        {
            // Switching the fast tuning toggle off first lets SwitchFastTuning undo its preview
            // before the tuning panel closes.
            if (fastTuningMode)
                FastTunningToggle.isOn = false;
            BackFromTunning.Invoke();
        }
        else
        if (ViewMode)
        {
            BackFromView.Invoke();
        }
        else
        {
            manager.levelSelect.BackAction();
        }
    }

    /// <summary>
    /// Looks at each enum value in turn; a name with no match, or an empty saved string, gives GTI.
    /// </summary>
    AwalibleVehicles GetVehicleNameFromString(string name)
    {
        foreach(AwalibleVehicles a in Enum.GetValues(typeof(AwalibleVehicles)))
        {
            if (a.ToString() == name)
                return a;
        }
        return AwalibleVehicles.GTI;
    }
    RCC_Settings gameSettings;

    public void CheckFlares()
    {
        CurrentVehicle.GetComponentInChildren<LightSystem>(true).gameObject.SetActive(gameSettings.GameSettings.Flares);
    }

    /// <summary>
    /// Each car is configured, but only the one matching the saved name is shown and made
    /// CurrentVehicle; if none matches, CurrentVehicle stays null and lastCarId stays 0.
    /// </summary>
    private void Start()
    {
        RenderSettings.skybox.SetFloat("_AtmosphereThickness", 1);
        RenderSettings.skybox.SetFloat("_Exposure", 1.3f);
        Time.timeScale = 1;
        gameSettings = RCC_Settings.Instance;
        gm = GameManager.Access.Player;
        lastCar = GetVehicleNameFromString(PlayerPrefs.GetString("LastCar", "GTI"));
        for (int i = 0; i < cars.Length; i++)
        {

            cars[i].Config();
            if (cars[i].CarName == lastCar)
            {
                CurrentVehicle = cars[i];
                cars[i].Visability(true);
               
                lastCarId = i;
                ChangeAllInfo();
                CheckFlares();
            }
        }
     

        SocialManager.Access.LogEvent("Garage", -1, null);
   
    }

    /// <summary>
    /// A NullReferenceException from the log call retries after 0.1 seconds through Invoke, which
    /// finds the method by its name string.
    /// </summary>
    void CkeckIn()
    {
        try
        {
            SocialManager.Access.LogEvent("Garage", -1, null);
        }
        catch (NullReferenceException)
        {
            Invoke("CkeckIn", 0.1f);
        }
    }


    public void ChangeAllInfo()
    {
        ChangeMainInfo();
         
        PaintBody(CurrentVehicle.BodyColor.currentColor);
        PaintWheels(CurrentVehicle.WheelsColor.currentColor);
        if (CurrentVehicle.DoHave())
        {
            ChooseCarButtonText.text = LanguageManager.Instance.GetTextValue("Choose");
        }
        else
        {
            ChooseCarButtonText.text = LanguageManager.Instance.GetTextValue("Buy");
        }
    }
    public void ChangeMainInfo()
    {
        manager.carInfo.ShowInfoForVehicle(CurrentVehicle);
    }


    /// <summary>
    /// _fPrice is the package price from FastTuning and _iter the package number from 1 to 4.
    /// </summary>
    ObscuredFloat _fPrice;
    ObscuredInt _iter;
    /// <summary>
    /// On switch-on, packages 1 to 4 are priced in order until one costs more than zero, so the
    /// first package not already owned is preselected; if all are free, _iter ends at 4.
    /// FastTuningToggles needs at least four entries for this index.
    /// </summary>
    public void SwitchFastTuning(bool isOn)
    {
        fastTuningMode = isOn;
        if (isOn)
        {
            currentFastTuningsStep = 0;
            _fPrice = 0;

            for(int i = 1; i < 5 && (float)_fPrice == 0; i++)
            {
                FastTuning(i);
            }
            FastTuningToggles[(int)_iter - 1].isOn = true;
            
        }
        else
        {
            // Switching off undoes the package preview and shows the car's present ratings again.
            CurrentVehicle.ResetTuningTo(1);
            CurrentVehicle.ResetToCurrentWheels();
            CurrentVehicle.UpdateCarRating();
            manager.carInfo.ShowGreenPreview(new[]
{
                CurrentVehicle.AccelerationRating,
                CurrentVehicle.ControlRating,
                CurrentVehicle.StabilityRating
});

        }
    }

    /// <summary>
    /// Previews a package by raising all nine tunings to their package level, reading the ratings
    /// and then restoring every saved step, so nothing stays changed except the price and preview.
    /// Package level is Iterations divided by 5 minus the package number and rounded: for 8
    /// iterations, packages 1 to 4 give 2, 3, 4 and 8.
    /// </summary>
    public void FastTuning(int iteration)
    {
        _iter = iteration;
        VehicleUtility.Tuning[] all = new VehicleUtility.Tuning[]
        {
            CurrentVehicle.Mass,
            CurrentVehicle.Brakes,
            CurrentVehicle.Engine,
            CurrentVehicle.SuspensionLength,
            CurrentVehicle.SuspensionStrength,
            CurrentVehicle.Transmission,
            CurrentVehicle.WheelsBase,
            CurrentVehicle.WheelsAngle,
            CurrentVehicle.Supercharger
        };
        int[] steps = new int[all.Length];

        int[] levels = new int[all.Length];

        for (int i = 0; i < all.Length; i++)
        {
            steps[i] = all[i].GetCurrentStep();
            levels[i] = Mathf.RoundToInt((int)all[i].Iterations / (5f - iteration));
            all[i].LevelUp(levels[i], false);
        }
        CurrentVehicle.UpdateCarRating();

        float[] previews = new[]
        {
                CurrentVehicle.AccelerationRating,
                CurrentVehicle.ControlRating,
                CurrentVehicle.StabilityRating
        };
        // Resets wheels before steps are restored, since wheel base and suspension tunings change
        // the wheels.
        CurrentVehicle.ResetToCurrentWheels();
        for (int i = 0; i < all.Length; i++)
        {
            all[i].LevelUp(steps[i], false);
        }
        CurrentVehicle.UpdateCarRating();
        _fPrice = 0;

        float plusPerc = 0;
        switch (CurrentVehicle.CarType)
        {
            case CarTypes.C: plusPerc = 0; break;
            case CarTypes.M: plusPerc = 0.1f; break;
            case CarTypes.J: plusPerc = 0.125f; break;
            case CarTypes.L: plusPerc = 0.15f; break;
            case CarTypes.S: plusPerc = 0.2f; break;
        }
        // Only steps above the highest one bought are charged. With PowerUpPrice 100, money at or
        // below 10000 (rate 0.25) and type M (+0.1), steps 0 and 1 cost 100 and 135.
        for (int i = 0; i < all.Length; i++)
        {
            for (int a = all[i].GetMaxIteration(); a < levels[i]; a++)
            {
                _fPrice = (float)_fPrice + ((int)all[i].PowerUpPrice + a * (int)all[i].PowerUpPrice * (((GameManager.Access.Player.GetMoney() > 30000) ? 0.35f : ((GameManager.Access.Player.GetMoney() > 10000) ? 0.3f : 0.25f)) + plusPerc));
            }
        }
        // Adds 5 percent per package number, so package 2 costs 1.10 times the step sum.
        _fPrice = (float)_fPrice + (float)_fPrice * (0.05f * iteration);
        // Rounds to a multiple of 5 with Mathf.RoundToInt, so 247 becomes 245 and 248 becomes 250.
        _fPrice = (float)_fPrice % 5 == 0 ? _fPrice : (ObscuredFloat)(float)(Mathf.RoundToInt((float)_fPrice / 5f) * 5);

        manager.carInfo.ShowGreenPreview(previews);
        if ((float)_fPrice > 0)
        {
            FastTunningPriceTxt.enabled = false;
            FastTunningPriceTxt.transform.GetChild(0).gameObject.SetActive(true);
            FastTunningPriceTxt.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "" + _fPrice;
        }
        else
        {
            FastTunningPriceTxt.enabled = true;
            FastTunningPriceTxt.transform.GetChild(0).gameObject.SetActive(false);
            // A free package shows installed only when it is the one last bought in
            // ApplyFastTuning.
            if(currentFastTuningsStep == (int)_iter)
            {
                FastTunningPriceTxt.text = LanguageManager.Instance.GetTextValue(_installedKey);
            }
            else
            {
                FastTunningPriceTxt.text = LanguageManager.Instance.GetTextValue(_installKey);
            }
            
        }
    }

    int currentFastTuningsStep;
    /// <summary>
    /// Uses the same level formula as FastTuning, so the levels bought match the levels priced;
    /// true is passed only for tunings whose package level is above what was already bought.
    /// </summary>
    void ApplyFastTuning()
    {
        
        VehicleUtility.Tuning[] all = new VehicleUtility.Tuning[]
        {
            CurrentVehicle.Mass,
            CurrentVehicle.Brakes,
            CurrentVehicle.Engine,
            CurrentVehicle.SuspensionLength,
            CurrentVehicle.SuspensionStrength,
            CurrentVehicle.Transmission,
            CurrentVehicle.WheelsBase,
            CurrentVehicle.WheelsAngle,
            CurrentVehicle.Supercharger
        };
        currentFastTuningsStep = (int)_iter;
        int[] levels = new int[all.Length];

        for (int i = 0; i < all.Length; i++)
        {
            levels[i] = Mathf.RoundToInt((int)all[i].Iterations / (5f - (int)_iter));
            all[i].LevelUp(levels[i],levels[i] > all[i].GetMaxIteration());
        }
        CurrentVehicle.UpdateCarRating();
    }

    /// <summary>
    /// Rate depends on the player's money: above 30000 it is 0.35, above 10000 it is 0.3, else
    /// 0.25, plus the car type extra. The sum is rounded to a multiple of 5 as in FastTuning.
    /// </summary>
    public int getPriceForStep()
    {
       
        float price = 0;
        float plusPerc = 0;
        switch (CurrentVehicle.CarType)
        {
            case CarTypes.C: plusPerc = 0; break;
            case CarTypes.M: plusPerc = 0.1f; break;
            case CarTypes.J: plusPerc = 0.125f; break;
            case CarTypes.L: plusPerc = 0.15f; break;
            case CarTypes.S: plusPerc = 0.2f; break;
        }
        // This charges for every step above the highest one bought up to the chosen one. Using the
        // same formula as the package price keeps a single step and a package priced alike.
        for (int i = currentTunning.GetMaxIteration(); i < TuningStepID; i++)
        {
            price += (int)currentTunning.PowerUpPrice + i * (int)currentTunning.PowerUpPrice * (((GameManager.Access.Player.GetMoney() > 30000) ? 0.35f : ((GameManager.Access.Player.GetMoney() > 10000) ? 0.3f : 0.25f)) + plusPerc);
        }
        price = price % 5 == 0 ? price : Mathf.RoundToInt(price / 5) * 5;
        return (int)price;
    }

    /// <summary>
    /// Steps are clamped to 0 through Iterations. A step above the highest bought shows its price;
    /// otherwise the label shows installed for the current step or install for any other owned
    /// step.
    /// </summary>
    public void PlusMinusTuning(bool plus)
    {
        
        if (plus)
        {
            if (TuningStepID < (int)currentTunning.Iterations)
            {
                TuningStepID++;
                manager.carInfo.ShowGreenPreview(CurrentVehicle.GetPreviewForTuning(currentTunning, TuningStepID));
                 
            }
        }
        else
        {
            if (TuningStepID > 0)
            {
                TuningStepID--;
            }
        }
        manager.carInfo.ShowGreenPreview(CurrentVehicle.GetPreviewForTuning(currentTunning, TuningStepID));
        if (TuningStepID > currentTunning.GetMaxIteration())
        {
            TunningPriceTxt.enabled = false;
            TunningPriceTxt.transform.GetChild(0).gameObject.SetActive(true);
            TunningPriceTxt.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "" + getPriceForStep();
        }
        else
        {
            TunningPriceTxt.enabled = true;
            TunningPriceTxt.transform.GetChild(0).gameObject.SetActive(false);
            if (TuningStepID == currentTunning.GetCurrentStep())
            {
                TunningPriceTxt.text = LanguageManager.Instance.GetTextValue(_installedKey);
            }
            else
            {
                TunningPriceTxt.text = LanguageManager.Instance.GetTextValue(_installKey);
            }
        }
        manager.Tunning.UpdateProgressStep(TuningStepID, (int)currentTunning.Iterations);
    }

    /// <summary>
    /// Hides the car at lastCarId, then shows the one named lastCar and makes it current.
    /// </summary>
    public void ChooseCurrentCar()
    {
        cars[lastCarId].Visability(false);
        for (int i = 0; i < cars.Length; i++)
        {
            if (cars[i].CarName == lastCar)
            {
                CurrentVehicle = cars[i];
                cars[i].Visability(true);
                lastCarId = i;
                ChangeAllInfo();
            }
        }
    }

    /// <summary>
    /// No wrap-around: a step past either end of cars returns and changes nothing, and left moves
    /// to the next index up.
    /// </summary>
    public void NextPrev(bool left)
    {
        int c = lastCarId;
        if (left)
        {
            c++;
        }
        else
        {
            c--;
        }

        if (c > cars.Length - 1 || c < 0)
        {
            return;
        }
        else
        {
                cars[lastCarId].Visability(false);
                
                cars[c].Visability(true);
                CurrentVehicle = cars[c];
                lastCarId = c;
            ChangeAllInfo();
            CheckFlares();
        }
        

    }
}
