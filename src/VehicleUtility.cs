/*
 * Holds the vehicle upgrade model and its pricing. Tuning groups Items whose values step linearly
 * from minValue toward maxValue over Iterations steps; LevelUp rebuilds every item from scratch
 * and sums a weighted rating. CarSetup copies a Vehicle's ownership, parts, colours, owned details
 * and tuning progress into plain arrays, and Configurate writes them back, then refreshes
 * suspension, wheel base and rating. Details keeps the previewed part (lastId) apart from the
 * equipped one (currentId). SetupPrices derives colour ranges, upgrade prices, iteration counts
 * and part price ranges from car type and price, and GetPriceForStep turns a range into a price
 * per step.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class VehicleUtility
{
    /// <summary>
    /// Each tunable quantity; Item uses it for lookups and to pick GlobalMaxValue and RatingCoaf.
    /// </summary>
    public enum Specification { EnginePower, Mass, SuspensionDistance, SuspensionDamp, SuspensionSpring, MaxSpeed, TransmissionSpeed, MinWheelsAngle, MaxWheelsAngle, MinWheelsAngleSpeed, BrakesPower, XOffset }
    public enum StylingVariation { Body, Roof, Hood, Spoiler, Wheels }

    /// <summary>
    /// One upgradeable group of items sharing a step count and an upgrade price, stored in obscured
    /// types from the anti-cheat library.
    /// </summary>
    [System.Serializable]
    public class Tuning
    {
        /// <summary>
        /// Step count from min to max; LevelUp clamps requested steps to it, and SetupPrices sets
        /// it.
        /// </summary>
        public ObscuredInt Iterations;
        public ObscuredInt PowerUpPrice;
        [HideInInspector]
        public float rating;
        public Item[] Items;

        /// <summary>
        /// currentStep is the clamped step count of the last LevelUp; MaxIteration changes only
        /// when LevelUp runs with apply set.
        /// </summary>
        ObscuredInt currentStep;
        ObscuredInt MaxIteration;

        public int GetCurrentStep()
        {
            return currentStep;
        }

        /// <summary>
        /// Returns the first item whose name matches spec; when none matches it returns Items[0],
        /// so a miss looks like the first item.
        /// </summary>
        public Item GetItem(Specification spec)
        {
            foreach (Item i in Items)
            {
                if (i.name == spec)
                    return i;
            }
            return Items[0];
        }

        public int GetMaxIteration()
        {
            return MaxIteration;
        }

        /// <summary>
        /// Each item restarts at minValue before stepping, so repeated calls with the same steps
        /// give the same values and rating.
        /// </summary>
        public void LevelUp(int steps, bool apply = false)
        {
            // Requests above Iterations are clamped; zero or negative steps leave every item at
            // minValue because the inner loop does not run.
            if (steps > Iterations)
                steps = Iterations;
            rating = 0;
            for (int j = 0; j < Items.Length; j++)
            {
                // dir keeps the step pointing from min toward max. Example: min 200, max 100,
                // Iterations 5 gives dir -1, step -1 * ((-100 + 200) / 5) = -20, so 3 steps reach
                // 140; with min 100, max 200 they reach 160.
                float dir = Items[j].maxValue < Items[j].minValue ? -1 : 1;
                Items[j].SetValue(Items[j].minValue);
                for (int i = 0; i < steps; i++)
                {
                    Items[j].SetValue(Items[j].GetValue() + dir * (((dir * Items[j].maxValue - dir * Items[j].minValue) / Iterations)));
                }
                // Normally adds value / GlobalMaxValue * RatingCoaf, e.g. EnginePower 3750 gives
                // 3750 / 7500 * 36 = 18. When max is below min and GlobalMaxValue does not exceed
                // max, the ratio is inverted so lower values score higher: Mass with min 1800, max
                // 1300, value 1500 gives 1200 / 1500 * 36 = 28.8.
                rating += (Items[j].GlobalMaxValue <= Items[j].maxValue && Items[j].maxValue < Items[j].minValue ? Items[j].GlobalMaxValue / Items[j].GetValue() : Items[j].GetValue() / Items[j].GlobalMaxValue) * Items[j].RatingCoaf;
            }
            currentStep = steps;
            // Without apply, only currentStep moves, so the highest applied level is kept.
            if (apply)
                MaxIteration = steps;
        }
        [System.Serializable]
        public class Item
        {
            public Specification name;
            /// <summary>
            /// Fixed reference per specification for normalising the rating; all twelve names have
            /// a case, so 0 comes only from values outside the enum.
            /// </summary>
            [HideInInspector]
            public float GlobalMaxValue
            {
                get
                {
                    switch (name)
                    {
                        case Specification.Mass:
                            return 1200;
                        case Specification.EnginePower:
                            return 7500;
                        case Specification.TransmissionSpeed:
                            return 0.01f;
                        case Specification.MaxWheelsAngle:
                            return 45;
                        case Specification.MinWheelsAngle:
                            return 40;
                        case Specification.MinWheelsAngleSpeed:
                            return 130;
                        case Specification.XOffset:
                            return 0.9f;
                        case Specification.BrakesPower:
                            return 8250;
                        case Specification.SuspensionSpring:
                            return 55000;
                        case Specification.SuspensionDamp:
                            return 3000;
                        case Specification.SuspensionDistance:
                            return 0.75f;
                        case Specification.MaxSpeed:
                            return 350;
                        default:
                            return 0;
                    }
                }
            }

            /// <summary>
            /// Weight of each specification in Tuning.rating.
            /// </summary>
            [HideInInspector]
            public float RatingCoaf
            {
                get
                {
                    switch (name)
                    {
                        case Specification.Mass:
                            return 36;
                        case Specification.EnginePower:
                            return 36;
                        case Specification.TransmissionSpeed:
                            return 9;
                        case Specification.MaxWheelsAngle:
                            return 16;
                        case Specification.MinWheelsAngle:
                            return 16;
                        case Specification.MinWheelsAngleSpeed:
                            return 16;
                        case Specification.XOffset:
                            return 48;
                        case Specification.BrakesPower:
                            return 48;
                        case Specification.SuspensionSpring:
                            return 12;
                        case Specification.SuspensionDamp:
                            return 12;
                        case Specification.SuspensionDistance:
                            return 12;
                        case Specification.MaxSpeed:
                            return 15;
                        default:
                            return 0;
                    }
                }
            }

            /// <summary>
            /// Written only through SetValue, which is internal to the assembly.
            /// </summary>
            ObscuredFloat currentValue;
            public ObscuredFloat minValue;
            public ObscuredFloat maxValue;

            internal void SetValue(float value)
            {
                currentValue = value;
            }

            public float GetValue()
            {
                return currentValue;
            }

            /// <summary>
            /// Uses LevelUp's stepping against a caller-given step count without touching
            /// currentValue. Example: min 10, max 20, iter 2, _Iterations 4 gives 10 + 2 * 2.5 =
            /// 15.
            /// </summary>
            public float GetPreiewValue(int iter, int _Iterations)
            {
                var dir = maxValue < minValue ? -1 : 1;
                float retVal = minValue;
                for (int i = 0; i < iter; i++)
                {
                    retVal += dir * (((dir * maxValue - dir * minValue) / _Iterations));
                }
                return retVal;
            }
        }
    }

    /// <summary>
    /// Serializable snapshot of one Vehicle's ownership, choices and tuning state.
    /// </summary>
    [System.Serializable]
    public class CarSetup
    {

        public bool doHaveVehicle;
        public int[] currentItems;
        public int[] TunningProgress;
        public int[] TunningMaxSteps;
        public detailsHave[] AllCarDetails;

        /// <summary>
        /// Owned flags for one slot's parts, by part index.
        /// </summary>
        [System.Serializable]
        public class detailsHave
        {
            public bool[] AwalibleDetail;

        }

        public CarSetup(Vehicle v)
        {
            doHaveVehicle = v.DoHave();
            // Layout: 0 body colour, 1 body, 2 hood, 3 roof, 4 wheels, 5 spoiler, 6 wheel colour;
            // Configurate reads the same indices.
            currentItems = new int[7];

            currentItems[0] = v.BodyColor.currentColor;

            currentItems[1] = v.Bodies.currentId;
            currentItems[2] = v.Hoods.currentId;
            currentItems[3] = v.Roofs.currentId;
            currentItems[4] = v.Wheels.currentId;
            currentItems[5] = v.Spoilers.currentId;

            currentItems[6] = v.WheelsColor.currentColor;

            TunningMaxSteps = v.GetMaxIterationsTunningData();
            TunningProgress = v.GetTunningData();

            // Slot order body, hood, roof, spoiler, wheels must match Configurate's array, since
            // AllCarDetails is matched by position.
            Details[] details = new Details[] { v.Bodies, v.Hoods, v.Roofs, v.Spoilers, v.Wheels };
            AllCarDetails = new detailsHave[details.Length];
            for (int i = 0; i < details.Length; i++)
            {
                AllCarDetails[i] = new detailsHave();
                AllCarDetails[i].AwalibleDetail = new bool[details[i].AwalibleDetails.Length];
                for (int j = 0; j < details[i].AwalibleDetails.Length; j++)
                {
                    AllCarDetails[i].AwalibleDetail[j] = details[i].AwalibleDetails[j].doHave;
                }
            }
        }

        /// <summary>
        /// Tuning data is set before the suspension and wheel-base refresh that reads current
        /// steps, and the rating update runs last.
        /// </summary>
        public void Configurate(Vehicle v)
        {
            v.Get(doHaveVehicle, false);

            v.BodyColor.currentColor = currentItems[0];

            v.Bodies.currentId = currentItems[1];
            v.Hoods.currentId = currentItems[2];
            v.Roofs.currentId = currentItems[3];
            v.Wheels.currentId = currentItems[4];
            v.Spoilers.currentId = currentItems[5];

            v.WheelsColor.currentColor = currentItems[6];

            Details[] details = new Details[] { v.Bodies, v.Hoods, v.Roofs, v.Spoilers, v.Wheels };
            for (int i = 0; i < details.Length; i++)
            {
                for (int j = 0; j < details[i].AwalibleDetails.Length; j++)
                {
                    // Parts past the end of the saved flags are marked not owned; extra saved
                    // flags are ignored.
                    details[i].AwalibleDetails[j].doHave = j < AllCarDetails[i].AwalibleDetail.Length ? AllCarDetails[i].AwalibleDetail[j] : false;
                }
            }
            v.SetTunningData(TunningMaxSteps, TunningProgress);

            // Reads steps restored by SetTunningData just above.
            v.mb.ChangeSuspensionLevel(v.SuspensionLength.GetCurrentStep(), v.SuspensionLength.Iterations);
            v.UpdateWheelsBase(v.Wheels.currentId, v.WheelsBase.GetCurrentStep());

            v.UpdateCarRating();
        }
    }

    /// <summary>
    /// One selectable part mesh with its slot, id, owned flag and price.
    /// </summary>
    [System.Serializable]
    public class Detail
    {
        public GameObject DetailsMesh;
        public int id;
        public StylingVariation StylingClass;
        public ObscuredBool doHave;
        public ObscuredInt price;

        public Detail(StylingVariation det, int _id)
        {
            StylingClass = det;
            id = _id;
        }

        public void Visability(bool show)
        {
            DetailsMesh.SetActive(show);
        }
    }

    [System.Serializable]
    public class DetailColor
    {
        public Painter.AwalibleColors colorD;
        public ObscuredInt repaintPrice;
    }

    /// <summary>
    /// Paint options for one area; currentColor is the int CarSetup saves.
    /// </summary>
    [System.Serializable]
    public class DetailsToPaint
    {
        public DetailColor[] Colors;
        public Vector2 PriceRange;
        public int currentColor;

        public bool ContainsColor(Painter.AwalibleColors color)
        {
            for (int i = 0; i < Colors.Length; i++)
            {
                if (Colors[i].colorD == color)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Slot of interchangeable parts: Show previews by lastId, SetNewDetail equips the shown part
    /// and marks it owned, and SetCurrentDetail returns the display to currentId.
    /// </summary>
    [System.Serializable]
    public class Details
    {
        public Detail[] AwalibleDetails;
        public Vector2 priceRange;

        public int lastId;
        public int currentId;

        public Vector3 GetCenterPosition()
        {
            return AwalibleDetails[0].DetailsMesh.transform.parent.position;
        }

        /// <summary>
        /// Hides the old preview and shows the new one only when the id changes.
        /// </summary>
        public void Show(int id)
        {
            if (lastId != id)
            {
                AwalibleDetails[lastId].Visability(false);
                AwalibleDetails[id].Visability(true);
                lastId = id;
            }
        }

        /// <summary>
        /// Equips whichever part is currently shown (lastId) and marks it owned.
        /// </summary>
        public void SetNewDetail(Detail d)
        {
            currentId = lastId;
            AwalibleDetails[currentId].doHave = true;
        }

        /// <summary>
        /// Hides a differing preview and shows the equipped part, leaving currentId visible.
        /// </summary>
        public void SetCurrentDetail()
        {
            if (lastId != currentId)
            {
                AwalibleDetails[lastId].Visability(false);
            }
            AwalibleDetails[currentId].Visability(true);
            lastId = currentId;
        }
    }

    /// <summary>
    /// Interpolates linearly across the range by step index, raises to at least 50, then rounds
    /// down to a multiple of 50. Example: range (130, 290), length 3, i 1 gives 130 + 160 / 2 =
    /// 210, then 200. Negative i costs 0.
    /// </summary>
    public static int GetPriceForStep(int i, int length, Vector2 minmaxPrice)
    {
        if (i < 0)
        {
            return 0;
        }
        else
        {
            int price = 0;
            // A single step takes the minimum, avoiding division by length - 1 = 0.
            if (length == 1)
                price = (int)minmaxPrice.x;
            else
                price = (int)(minmaxPrice.x + i * (minmaxPrice.y - minmaxPrice.x) / (length - 1));

            if (price < 50) price = 50;

            // price / 50 is integer division, so FloorToInt receives a whole number.
            return price % 50 == 0 ? price : Mathf.FloorToInt(price / 50) * 50;
        }
    }

    /// <summary>
    /// Rounds both ends down to hundreds, e.g. (1250, 1666.7) becomes (1200, 1600).
    /// </summary>
    static Vector2 GetPrice(float min, float max)
    {
        return new Vector2(min % 100 == 0 ? min : Mathf.Floor(min / 100) * 100, max % 100 == 0 ? max : Mathf.Floor(max / 100) * 100);
    }

    /// <summary>
    /// Upgrade prices and iteration counts are random, so each call can give different results; a
    /// car type outside the switch leaves colour prices at zero and filter at 0.
    /// </summary>
    public static void SetupPrices(Vehicle v)
    {
        Vector2 colorsPrice = Vector2.zero;
        switch (v.CarType)
        {
            case Garage.CarTypes.C:
                colorsPrice = new Vector2(100, 500);
                break;
            case Garage.CarTypes.M:
                colorsPrice = new Vector2(250, 750);
                break;
            case Garage.CarTypes.J:
                colorsPrice = new Vector2(500, 1000);
                break;
            case Garage.CarTypes.L:
                colorsPrice = new Vector2(750, 2500);
                break;
            case Garage.CarTypes.S:
                colorsPrice = new Vector2(1000, 5000);
                break;
        }
        v.BodyColor.PriceRange = colorsPrice;
        // Wheel paint costs half the body range, e.g. type C gives (50, 250).
        v.WheelsColor.PriceRange = colorsPrice / 2;

        Tuning[] allData = new Tuning[] { v.Engine, v.Transmission, v.Supercharger, v.Mass, v.Brakes, v.SuspensionLength, v.SuspensionStrength, v.WheelsAngle, v.WheelsBase };
        // Indexed by filter; integer Random.Range excludes its upper bound, so C picks 100 to 400
        // and S picks 1000 to 2500.
        int[] UprgadePrice = new int[] { 100, 200, 300, 400, 500, 750, 1000, 1500, 2500 };
        for (int i = 0; i < allData.Length; i++)
        {
            int filter = 0;
            switch (v.CarType)
            {
                case Garage.CarTypes.C:
                    filter = Random.Range(0, 4);
                    break;
                case Garage.CarTypes.M:
                    filter = Random.Range(2, 5);
                    break;
                case Garage.CarTypes.J:
                    filter = Random.Range(4, 7);
                    break;
                case Garage.CarTypes.L:
                    filter = Random.Range(5, 8);
                    break;
                case Garage.CarTypes.S:
                    filter = Random.Range(6, 9);
                    break;
            }
            allData[i].PowerUpPrice = UprgadePrice[filter];

            float log = 0f;
            for (int j = 0; j < allData[i].Items.Length; j++)
            {
                // Sums max/min ratios; averaged and scaled below, e.g. ratios 2 and 4 with filter
                // 6 give round(3 * 6) = 18 iterations.
                log += (float)allData[i].Items[j].maxValue / (float)allData[i].Items[j].minValue;
            }
            // Raised after the price was picked, so this floor of 5 affects only the iteration
            // count.
            if (filter < 5) filter = 5;
            log = Mathf.Round((log / allData[i].Items.Length) * filter);

            allData[i].Iterations = (int)log;
        }

        // (int)v.Price / 4 and / 3 are integer divisions, while / 7.5f, / 12.5f and / 6.5f are
        // float; GetPrice floors both ends to hundreds. Example: price 10000 gives bodies (2500,
        // 3300).
        v.Bodies.priceRange = GetPrice((int)v.Price / 4, (int)v.Price / 3);
        v.Wheels.priceRange = GetPrice((int)v.Price / 10, (int)v.Price / 5);
        v.Hoods.priceRange = GetPrice((int)v.Price / 10, (int)v.Price / 7.5f);
        v.Spoilers.priceRange = GetPrice((int)v.Price / 10, (int)v.Price / 7.5f);
        v.Roofs.priceRange = GetPrice((int)v.Price / 12.5f, (int)v.Price / 6.5f);
    }
}
