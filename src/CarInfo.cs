/*
 * Fills a garage info panel for one vehicle and animates its rating sliders. ShowInfoForVehicle
 * stores the vehicle, sets the target ratings, name and class, and then either shows price and
 * level widgets or shows the tuning and styling buttons, depending on ownership. The fast-tuning
 * toggles set a second, green set of targets from the vehicle's preview ratings. Update eases both
 * slider sets toward their targets every frame. ShowInfoForVehicle must run before any FastTuning
 * method, because those methods read the stored vehicle.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarInfo : MonoBehaviour
{
    /// <summary>
    /// Indexed by drive type: 0 is RWD, 1 is FWD and 2 is AWD, so it needs at least three entries.
    /// </summary>
    public Sprite[] DriveTypeSprites;
    public Image DriveTypeIm;

    public Text CarName;
    public Text CarClass;

    public Text MinPlayerLvl;
    public Text CarPriceTxt;

    public Image CarPrice;
    public Image MinimumPlayerLevel;

    public GameObject TuningBtn;
    public GameObject StylingBtn;

    public UnityEngine.UI.Button[] FastTunningButtons;

    public Slider AccelerationSlider;
    public Slider ControlSlider;
    public Slider StabilitySlider;

    public Slider AccelerationGreen;
    public Slider ControlGreen;
    public Slider StabilityGreen;

    public Color Awalible;
    public Color notAwalible;

    /// <summary>
    /// Set only in ShowInfoForVehicle; the fast-tuning methods depend on it.
    /// </summary>
    private Vehicle veh;

    /// <summary>
    /// Targets the main sliders ease toward; only UpdateSliders writes them.
    /// </summary>
    private float toAcceleration;
    private float toStability;
    private float toControl;

    /// <summary>
    /// Targets for the green preview sliders, written only by ShowGreenPreview.
    /// </summary>
    private float greenAccel;
    private float greenControl;
    private float greenStability;

    /// <summary>
    /// When false, Update leaves the green sliders where they are.
    /// </summary>
    public bool tuning = true;

    public void useABS(bool use)
    {
    }

    public void useTCS(bool use)
    {
    }

    public void useESP(bool use)
    {
    }

    /// <summary>
    /// Any drive type other than these three leaves the current sprite unchanged.
    /// </summary>
    public void DriveType(Garage.DriveType type)
    {
        if (type == Garage.DriveType.RWD)
        {
            DriveTypeIm.sprite = DriveTypeSprites[0];
        }
        else 
        if (type == Garage.DriveType.FWD)
        {
            DriveTypeIm.sprite = DriveTypeSprites[1];
        }
        else 
        if (type == Garage.DriveType.AWD)
        {
            DriveTypeIm.sprite = DriveTypeSprites[2];
        }
    }

    /// <summary>
    /// Only sets targets; Update moves the sliders over the following frames.
    /// </summary>
    public void UpdateSliders(Vehicle CurrentVehicle)
    {
        toControl = CurrentVehicle.ControlRating;
        toAcceleration = CurrentVehicle.AccelerationRating;
        toStability = CurrentVehicle.StabilityRating;
    }

    /// <summary>
    /// When switched off, the green targets are set from the vehicle's ratings before
    /// ResetTuningTo(1) and ResetToCurrentWheels run.
    /// </summary>
    public void FastTuning1(bool on)
    {
        if (on)
        {
            FastTunning(1);
        }
        else
        {
            ShowGreenPreview(new float[]
            {
                veh.AccelerationRating, veh.ControlRating, veh.StabilityRating
            });
            veh.ResetTuningTo(1);
             veh.ResetToCurrentWheels();
        }
    }

    public void FastTuning2(bool on)
    {
        if (on)
        {
            FastTunning(2);
        }
        else
        {
            ShowGreenPreview(new float[]
            {
                veh.AccelerationRating, veh.ControlRating, veh.StabilityRating
            });
            veh.ResetTuningTo(1);
             veh.ResetToCurrentWheels();
        }
    }

    public void FastTuning3(bool on)
    {
        if (on)
        {
            FastTunning(3);
        }
        else
        {
            ShowGreenPreview(new float[]
            {
                veh.AccelerationRating, veh.ControlRating, veh.StabilityRating
            });
            veh.ResetTuningTo(1);
             veh.ResetToCurrentWheels();
        }
    }

    /// <summary>
    /// The preview array must be ordered acceleration, control, stability to match
    /// ShowGreenPreview.
    /// </summary>
    public void FastTunning(int iteration)
    {
        ShowGreenPreview(veh.GetPreviewForTuning(iteration));
    }

    /// <summary>
    /// Overload for CarSettings that sets the same three targets from its fields.
    /// </summary>
    public void UpdateSliders(CarSettings CurrentVehicle)
    {
        toControl = CurrentVehicle.controlRating;
        toAcceleration = CurrentVehicle.accelerationRating;
        toStability = CurrentVehicle.stabilityRating;
    }

    public void ShowInfoForVehicle(Vehicle CurrentVehicle)
    {
        veh = CurrentVehicle;
        UpdateSliders(CurrentVehicle);
        CarName.text = CurrentVehicle.fullName;
        CarClass.text = CurrentVehicle.CarType.ToString();
        // For an owned vehicle, the purchase information is hidden and the tuning and styling
        // buttons are shown.
        if (CurrentVehicle.DoHave())
        {
            CarPrice.gameObject.SetActive(false);
            MinimumPlayerLevel.gameObject.SetActive(false);
            TuningBtn.SetActive(true);
            StylingBtn.SetActive(true);
        }
        else
        {
            // In this branch the vehicle is not owned, so the price and level widgets are shown
            // and the tuning and styling buttons are hidden.
            CarPrice.gameObject.SetActive(!CurrentVehicle.DoHave());
            MinimumPlayerLevel.gameObject.SetActive(!CurrentVehicle.DoHave());
            TuningBtn.SetActive(CurrentVehicle.DoHave());
            StylingBtn.SetActive(CurrentVehicle.DoHave());
            if (!CurrentVehicle.DoHave())
            {
                MinPlayerLvl.text = CurrentVehicle.MinDriverLevel.ToString();
                CarPriceTxt.text = CurrentVehicle.Price.ToString();
                // Requirements that are met get the Awalible colour. For example, with a required
                // level of 5, a player at level 5 gets Awalible and a player at level 4 gets
                // notAwalible. Price and level are cast to int, so any fraction is dropped.
                MinimumPlayerLevel.color = (GameManager.Access.Player.GetLevel() >= (int)CurrentVehicle.MinDriverLevel)
                    ? Awalible
                    : notAwalible;
                CarPrice.color = (GameManager.Access.Player.GetMoney() >= (int)CurrentVehicle.Price) ? Awalible : notAwalible;
            }
        }
    }

    /// <summary>
    /// Reads only the first three elements: [0] acceleration, [1] control, [2] stability. A shorter
    /// array throws.
    /// </summary>
    public void ShowGreenPreview(float[] ratingPreview)
    {
        greenAccel = ratingPreview[0];
        greenControl = ratingPreview[1];
        greenStability = ratingPreview[2];
    }

    private void Update()
    {
        // Mathf.Lerp with t = deltaTime*5 closes part of the remaining gap each frame. At 60 fps t
        // is about 0.083, so a slider at 0 aiming for 60 reaches about 5 after one frame. A
        // deltaTime of 0.2 or more clamps t to 1 and snaps the slider to the target.
        AccelerationSlider.value = Mathf.Lerp(AccelerationSlider.value, toAcceleration, Time.deltaTime * 5);
        ControlSlider.value = Mathf.Lerp(ControlSlider.value, toControl, Time.deltaTime * 5);
        StabilitySlider.value = Mathf.Lerp(StabilitySlider.value, toStability, Time.deltaTime * 5);
        if (tuning)
        {
            AccelerationGreen.value = Mathf.Lerp(AccelerationGreen.value, greenAccel, Time.deltaTime * 5);
            ControlGreen.value = Mathf.Lerp(ControlGreen.value, greenControl, Time.deltaTime * 5);
            StabilityGreen.value = Mathf.Lerp(StabilityGreen.value, greenStability, Time.deltaTime * 5);
        }
    }
}
