/*
 * Builds the whole Garage scene in code. A Garage object is made with one Vehicle per CarSpec,
 * then a canvas whose panels, tabs and buttons are wired by method name to Garage, ManagerGarageUI
 * and other components, and finally the canvas goes to GarageScreens. The static garage field is
 * set near the start of Build and read by the helpers for their button targets, so they run only
 * after it is assigned. Cars are made under a fixed random seed, and the seed is then reset from
 * the tick count. Panels work in mode pairs: a button flips its panels and calls a Garage mode
 * method with true, and the matching Back event flips them again and passes false.
 */
using System;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static VehicleUtility;
using Random = UnityEngine.Random;

namespace Example
{
    /// <summary>
    /// The Garage scene: the cars with their parts, colours and tunings as the editor tools filled
    /// them, the car screens (car info, player bar, tuning, styling and painting, view), then the
    /// other screens (GarageScreens).
    /// </summary>
    public static class GarageScene
    {
        /// <summary>
        /// Tunings and TuningKeys are parallel arrays. Index i gives the tab name, the toggle
        /// method (Tunings[i] + "Tunning") and the localization key, so both must keep the same
        /// length and order.
        /// </summary>
        static readonly string[] Tunings = { "Engine", "Supercharger", "Mass", "Brakes", "SuspensionLength", "SuspensionStrength", "WheelsBase", "WheelsAngle", "Transmission" };
        static readonly string[] TuningKeys = { "Engine", "Supercgarger", "Mass", "Brakes", "SuspensionLength", "SuspensionHardness", "WheelsBase", "WheelsAngle", "Transmission" };
        // Hoods are shown by ShowAwalibleRoofs and roofs by ShowAwalibleHoods.
        static readonly string[] Styles = { "Bodies", "ShowAwalibleBodies", "Hoods", "ShowAwalibleRoofs", "Roofs", "ShowAwalibleHoods", "Spoilers", "ShowAwalibleSpoiles", "Wheels", "ShowAwalibleWheels", "BodyColor", "ShowAwalibleBodyColors", "WheelsColor", "ShowAwalibleWheelsColors" };
        /// <summary>
        /// This needs at least as many entries as CarSpec.All, since Build reads both with the same
        /// index.
        /// </summary>
        static readonly Painter.AwalibleColors[] BodyColors = { Painter.AwalibleColors.White1, Painter.AwalibleColors.Red1, Painter.AwalibleColors.Blue2 };

        /// <summary>
        /// This is assigned in Build before any helper that reads it runs. PlayerBar, Mode, Tab and
        /// BuyLabel all take it as their target.
        /// </summary>
        static Garage garage;

        public static void Build()
        {
            // The canvas's ManagerGarageUI starts first: it loads the language the garage writes in.
            GameObject ui = Kit.Obj("Canvas");
            // Colours are loaded into the Painter here, before the swatch loop further down reads
            // painter.CarColors for every paint.
            GameObject go = Kit.Obj("Garage", null, true, "Garage");
            garage = go.AddComponent<Garage>();
            garage.painter = go.AddComponent<Painter>();
            LogoScene.PaintColors(garage.painter);
            garage.CustomM = Kit.Material("CustomM");
            garage.CustomMWheels = Kit.Material("CustomMWheels");
            Transform cars = Kit.Obj("Cars").transform;
            // The array is sized from CarSpec.All, so cars keep the spec order.
            garage.cars = new Vehicle[CarSpec.All.Length];
            // Prices were drawn once by the editor tool: the same seed gives the same prices.
            Random.InitState(1);
            for (int i = 0; i < garage.cars.Length; i++)
                garage.cars[i] = Car(CarSpec.All[i], cars, BodyColors[i]);
            // Reseeding from Environment.TickCount lets later draws vary again. Anything drawn
            // between the two InitState calls repeats from run to run.
            Random.InitState(Environment.TickCount);

            ui.AddComponent<Canvas>();
            Transform canvas = ui.transform;
            // The manager is stored on garage and kept as a local. GarageScreens later hands its
            // LowMoney tip on to the level picker.
            ManagerGarageUI manager = garage.manager = ui.AddComponent<ManagerGarageUI>();
            manager.LowMoney = Tip("LowMoney", canvas, "Not enough money");
            manager.LowXP = Tip("LowXP", canvas, "Your level is too low");
            garage.ShareMe = Kit.Tween("ShareMe", canvas);
            Kit.Label("Text", garage.ShareMe.transform, "Show your car to friends!");
            Kit.Button("ShareNow", garage.ShareMe.transform, manager, "UniversalShare");
            garage.Toggler = Kit.Add<CarouselToggler>("Carousel", canvas);
            // The player bar goes to GarageScreens, which adds a store toggle to it when it has
            // none.
            MainPanel bar = PlayerBar(canvas);

            EasyTween info = Kit.Tween("CarInfo", canvas, true);
            CarInfo carInfo = manager.carInfo = CarInfoPanel(info.transform);
            EasyTween carPanel = Kit.Tween("CarPanel", canvas, true);
            Transform cp = carPanel.transform;
            // Both arrows share NextPrev and differ only in the flag, true for Left and false for
            // Right.
            Kit.Button("Left", cp, garage, "NextPrev", true);
            Kit.Button("Right", cp, garage, "NextPrev", false);
            Kit.Button("MyCar", cp, garage, "ChooseCurrentCar");
            // The Label under the Choose button is what garage keeps, not the button itself.
            garage.ChooseCarButtonText = Kit.Label("Label", Kit.Button("Choose", cp, garage, "ChooseCar").transform);
            garage.TunningButton = Kit.Button("Tuning", cp);
            garage.StylingButton = Kit.Button("Styling", cp);
            // CarInfo holds the same Tuning and Styling button objects that garage holds.
            carInfo.TuningBtn = garage.TunningButton.gameObject;
            carInfo.StylingBtn = garage.StylingButton.gameObject;
            // View has no direct target. Mode makes its click flip CarPanel and CarInfo and call
            // ChangeViewMode(true), and BackFromView does the reverse. TrackPieces.GarageView then
            // adds its own listeners to both events.
            UnityEvent view = Kit.Button("View", cp).onClick;
            Mode(view, garage.BackFromView, "ChangeViewMode", carPanel, info);
            TrackPieces.GarageView(view, garage.BackFromView);

            EasyTween tuning = Kit.Tween("TuningPanel", canvas);
            Transform tp = tuning.transform;
            ToggleGroup tabs = Kit.Add<ToggleGroup>("Types", tp);
            Toggle engine = null;
            for (int i = 0; i < Tunings.Length; i++)
            {
                // Each tab is a toggle wired to a method such as EngineTunning, with a label
                // localized by the matching TuningKeys entry. engine keeps the first tab made,
                // which is the Engine one.
                Toggle tab = Tab(Tunings[i] + "Tab", tabs, Tunings[i] + "Tunning", TuningKeys[i]);
                engine = engine ?? tab;
            }
            // Leaving tuning also switches every tuning tab off.
            Kit.Wire(garage.BackFromTunning, tabs, "SetAllTogglesOff");
            Mode(garage.TunningButton.onClick, garage.BackFromTunning, "ChangeTunningMode", tuning, carPanel);
            // Entering tuning turns the Engine tab on, so the panel opens with a tab selected.
            Kit.Wire(garage.TunningButton.onClick, engine, "set_isOn", true);
            EasyTween steps = Kit.Tween("Steps", tp, true);
            // The progress panel is stored on the manager, and its image and three texts are
            // created under it.
            TunningProgress progress = manager.Tunning = Kit.Add<TunningProgress>("TuningInfo", steps.transform);
            progress.TuningInfoPanel = progress.gameObject.AddComponent<Image>();
            progress.Green = Color.green;
            progress.Dark = Color.gray;
            progress.TuningName = Kit.Label("Name", progress.transform);
            progress.InfoTxt = Kit.Label("Value", progress.transform);
            progress.Progress = Kit.Label("Progress", progress.transform);
            // Minus and Plus share PlusMinusTuning and differ only in the flag. Install calls
            // ApplyTunning through a label built by BuyLabel.
            Kit.Button("Minus", steps.transform, garage, "PlusMinusTuning", false);
            Kit.Button("Plus", steps.transform, garage, "PlusMinusTuning", true);
            garage.TunningPriceTxt = BuyLabel("Install", steps.transform, "ApplyTunning");
            EasyTween fast = Kit.Tween("FastTuning", tp);
            ToggleGroup packages = fast.gameObject.AddComponent<ToggleGroup>();
            // There are four packages in one ToggleGroup. Toggle i is wired to FastTuning with i +
            // 1, so the packages are numbered 1 to 4.
            garage.FastTuningToggles = new Toggle[4];
            for (int i = 0; i < 4; i++)
            {
                garage.FastTuningToggles[i] = Kit.Toggle("Fast" + (i + 1), fast.transform, null, null, packages);
                Kit.Wire(garage.FastTuningToggles[i].onValueChanged, garage, "FastTuning", i + 1);
            }
            // FastInstall calls ApplyTunning, the same handler as the step-by-step Install.
            garage.FastTunningPriceTxt = BuyLabel("FastInstall", fast.transform, "ApplyTunning");
            garage.FastTunningToggle = Kit.Toggle("Fast", tp);
            // Every change of the Fast toggle flips both the package panel and the step panel,
            // then reports to Garage through SwitchFastTuning.
            Flip(garage.FastTunningToggle.onValueChanged, fast, steps);
            Kit.Wire(garage.FastTunningToggle.onValueChanged, garage, "SwitchFastTuning");

            EasyTween styling = Kit.Tween("StylingPanel", canvas);
            Transform sp = styling.transform;
            ToggleGroup parts = Kit.Add<ToggleGroup>("Types", sp);
            garage.StylingItems = parts.transform;
            Toggle bodies = null;
            // Styles holds name and method pairs, so i steps by 2. Pair 0, for example, is the
            // Bodies tab wired to ShowAwalibleBodies.
            for (int i = 0; i < Styles.Length; i += 2)
            {
                // Only the pairs with i below 10 get a label localized by their name: Bodies,
                // Hoods, Roofs, Spoilers and Wheels. The two colour tabs get none.
                Toggle tab = Tab(Styles[i] + "Tab", parts, Styles[i + 1], i < 10 ? Styles[i] : null);
                // bodies keeps the first styling tab, which Styling's click turns on below.
                bodies = bodies ?? tab;
            }
            Kit.Wire(garage.BackFromStyling, parts, "SetAllTogglesOff");
            Mode(garage.StylingButton.onClick, garage.BackFromStyling, "ChangeStylingMode", styling, carPanel);
            Kit.Wire(garage.StylingButton.onClick, bodies, "set_isOn", true);
            // Both item arrows share ChangeStylingItem and differ only in the flag.
            Kit.Button("ItemPrev", sp, garage, "ChangeStylingItem", false);
            Kit.Button("ItemNext", sp, garage, "ChangeStylingItem", true);
            garage.StylingItemsTxt = Kit.Label("Items", sp);
            // The paint controls sit on the slider, shown while a paint is being chosen.
            garage.ColorSlider = Kit.Slider("ColorSlider", sp, 0, 1, garage, "ChangeColorSlider");
            // Whole numbers keep the slider on integer steps, matching the colour numbers the
            // swatches set it to.
            garage.ColorSlider.wholeNumbers = true;
            garage.ColorSlider.gameObject.SetActive(false);
            Transform paints = garage.ColorSlider.transform;
            Kit.Button("ColorPrev", paints, garage, "ChangeColor", false);
            Kit.Button("ColorNext", paints, garage, "ChangeColor", true);
            garage.StylingColor = Kit.Picture("Color", paints);
            garage.StylingColors = Kit.Obj("Colors", paints).transform;
            // A swatch paints its colour and moves the slider there, which prices the repaint.
            foreach (Painter.AwalibleColors c in Enum.GetValues(typeof(Painter.AwalibleColors)))
            {
                // There is one swatch per AwalibleColors value, named after it. Its image colour
                // is read from painter.CarColors at that value's number, so CarColors needs an
                // entry for each value.
                Button swatch = Kit.Button(c.ToString(), garage.StylingColors);
                swatch.gameObject.AddComponent<Image>().color = garage.painter.CarColors[(int)c].col;
                ColorsToPaintInStyling paint = swatch.gameObject.AddComponent<ColorsToPaintInStyling>();
                paint.g = garage;
                paint.Color = c;
                Kit.Wire(swatch.onClick, paint, "Action", true);
                Kit.Wire(swatch.onClick, garage.ColorSlider, "set_value", (float)c);
            }
            // The Buy button calls BuyStylinButtonAction, and its label carries the hidden price
            // tag made by BuyLabel.
            garage.BuyButtonStylingItemText = BuyLabel("Buy", sp, "BuyStylinButtonAction");

            // GarageScreens runs last, because it uses the manager, garage and bar filled in
            // above.
            GarageScreens.Build(canvas, manager, garage, bar);
        }

        /// <summary>One car as its prefab and the editor tools left it.</summary>
        static Vehicle Car(CarSpec spec, Transform parent, Painter.AwalibleColors bodyColor)
        {
            // The object is named after the car's enum value, and each field is copied from the
            // spec. Settings creates a fresh VehicleSettings for each car.
            Vehicle v = Kit.Add<Vehicle>(spec.Name.ToString(), parent);
            v.CarName = spec.Name;
            v.fullName = spec.FullName;
            v.CarType = spec.Type;
            v.DriveUnit = spec.Drive;
            v.Price = spec.Price;
            v.MinDriverLevel = spec.MinLevel;
            v.vehicleSettings = spec.Settings();
            v.Get(spec.OwnedAtStart);
            // The model object is created inactive. MainBody, the light system and every part
            // marker are built under it.
            v.GO = Kit.Obj("Model", v.transform, false);
            v.mb = Kit.Add<MainBody>("MainBody", v.GO.transform);
            v.mb.MaxSuspensions = 0.45f;
            v.mb.MinSuspensions = 0.3f;
            Kit.Add<LightSystem>("LightSystem", v.mb.transform);
            // Body, hood, roof and spoiler markers hang off MainBody, while the wheels hang off
            // the model itself. Roofs get two variants and the rest three.
            v.Bodies = Parts<Bodies>(v.mb.transform, StylingVariation.Body, 3);
            v.Hoods = Parts<Hoods>(v.mb.transform, StylingVariation.Hood, 3);
            v.Roofs = Parts<Roofs>(v.mb.transform, StylingVariation.Roof, 2);
            v.Spoilers = Parts<Spoilers>(v.mb.transform, StylingVariation.Spoiler, 3);
            v.Wheels = Parts<Wheels>(v.GO.transform, StylingVariation.Wheels, 3);
            // Bodies take this car's colour from BodyColors, and wheels start at Silver1.
            v.BodyColor = Paints(bodyColor);
            v.WheelsColor = Paints(Painter.AwalibleColors.Silver1);
            // Each tuning lists the Specification items it drives. WheelsAngle drives three,
            // SuspensionStrength two, and the rest one each.
            v.Mass = Tune(Specification.Mass);
            v.Engine = Tune(Specification.EnginePower);
            v.Supercharger = Tune(Specification.MaxSpeed);
            v.Transmission = Tune(Specification.TransmissionSpeed);
            v.Brakes = Tune(Specification.BrakesPower);
            v.WheelsAngle = Tune(Specification.MaxWheelsAngle, Specification.MinWheelsAngle, Specification.MinWheelsAngleSpeed);
            v.SuspensionStrength = Tune(Specification.SuspensionSpring, Specification.SuspensionDamp);
            v.SuspensionLength = Tune(Specification.SuspensionDistance);
            v.WheelsBase = Tune(Specification.XOffset);
            v.SetupMaxMin();
            SetupPrices(v);
            // After SetupPrices, every part variant and every paint is priced by GetPriceForStep
            // from its position, its list's length and that list's price range.
            foreach (Details d in new[] { v.Bodies, v.Hoods, v.Roofs, v.Spoilers, v.Wheels })
                for (int i = 0; i < d.AwalibleDetails.Length; i++)
                    d.AwalibleDetails[i].price = GetPriceForStep(i, d.AwalibleDetails.Length, d.priceRange);
            foreach (DetailsToPaint p in new[] { v.BodyColor, v.WheelsColor })
                for (int i = 0; i < p.Colors.Length; i++)
                    p.Colors[i].repaintPrice = GetPriceForStep(i, p.Colors.Length, p.PriceRange);
            return v;
        }

        /// <summary>A part marker with its variants, the first one fitted and owned; a wheels variant holds its four wheels.</summary>
        static Details Parts<T>(Transform parent, StylingVariation kind, int count) where T : Component
        {
            // The marker is a component of type T on an object named after the type, such as
            // Hoods.
            Transform marker = Kit.Add<T>(typeof(T).Name, parent).transform;
            Details details = new Details { AwalibleDetails = new Detail[count] };
            for (int i = 0; i < count; i++)
            {
                // Variant i is named after its kind plus i, such as Hood0 and Hood1, and only
                // variant 0 is active.
                GameObject mesh = Kit.Obj(kind.ToString() + i, marker, i == 0);
                // Only wheel variants get four Wheel children. Even w sit at x -0.8 and odd w at
                // 0.8; w 0 and 1 sit at z 1.3 and w 2 and 3 at z -1.3, all at height 0.3.
                for (int w = 0; kind == StylingVariation.Wheels && w < 4; w++)
                    Kit.Obj("Wheel" + w, mesh.transform).transform.localPosition = new Vector3(w % 2 == 0 ? -0.8f : 0.8f, 0.3f, w < 2 ? 1.3f : -1.3f);
                details.AwalibleDetails[i] = new Detail(kind, i) { DetailsMesh = mesh, doHave = i == 0 };
            }
            return details;
        }

        /// <summary>Every paint of the Painter, in its order, as the swatches list them.</summary>
        static DetailsToPaint Paints(Painter.AwalibleColors current)
        {
            // Entry i holds the colour numbered i, and currentColor stores the current colour's
            // number, so both point into the same list.
            Array all = Enum.GetValues(typeof(Painter.AwalibleColors));
            DetailsToPaint paints = new DetailsToPaint { Colors = new DetailColor[all.Length], currentColor = (int)current };
            for (int i = 0; i < all.Length; i++)
                paints.Colors[i] = new DetailColor { colorD = (Painter.AwalibleColors)i };
            return paints;
        }

        static Tuning Tune(params Specification[] items)
        {
            // There is one Tuning.Item per Specification, in argument order, and each has only its
            // name set.
            return new Tuning { Items = Array.ConvertAll(items, s => new Tuning.Item { name = s }) };
        }

        /// <summary>
        /// Back calls garage.BackButton, so this runs after Build has assigned garage.
        /// </summary>
        static MainPanel PlayerBar(Transform canvas)
        {
            MainPanel bar = Kit.Add<MainPanel>("PlayerBar", canvas);
            Transform t = bar.transform;
            bar.PlayerLevel = Kit.Label("Level", t);
            bar.xpText = Kit.Label("XP", t);
            bar.XPslider = Kit.Slider("XPBar", t);
            bar.moneyText = Kit.Label("Money", t);
            bar.BoosterImage = Kit.Picture("Booster", t);
            bar.BoostAnimator = bar.BoosterImage.gameObject.AddComponent<Animator>();
            // The booster animator gets three blank sprites.
            bar.BoosterSprites = new[] { new Sprite(), new Sprite(), new Sprite() };
            Kit.Button("Back", t, garage, "BackButton");
            return bar;
        }

        static CarInfo CarInfoPanel(Transform t)
        {
            // The panel's own object receives the CarInfo component. Available items show in white
            // and unavailable ones in red.
            CarInfo info = t.gameObject.AddComponent<CarInfo>();
            info.CarName = Kit.Label("CarName", t);
            info.CarClass = Kit.Label("Class", t);
            info.CarPrice = Kit.Picture("Price", t);
            info.CarPriceTxt = Kit.Label("Value", info.CarPrice.transform);
            info.MinimumPlayerLevel = Kit.Picture("MinLevel", t);
            info.MinPlayerLvl = Kit.Label("Value", info.MinimumPlayerLevel.transform);
            info.Awalible = Color.white;
            info.notAwalible = Color.red;
            // The three stat sliders and their Green counterparts are all made with the same 0 and
            // 96 arguments.
            info.AccelerationSlider = Kit.Slider("Acceleration", t, 0, 96);
            info.ControlSlider = Kit.Slider("Control", t, 0, 96);
            info.StabilitySlider = Kit.Slider("Stability", t, 0, 96);
            info.AccelerationGreen = Kit.Slider("AccelerationGreen", t, 0, 96);
            info.ControlGreen = Kit.Slider("ControlGreen", t, 0, 96);
            info.StabilityGreen = Kit.Slider("StabilityGreen", t, 0, 96);
            return info;
        }

        /// <summary>Entering a mode flips its panels and sets the mode; its Back flips them again and clears it.</summary>
        static void Mode(UnityEvent enter, UnityEvent back, string method, params EasyTween[] panels)
        {
            Flip(enter, panels);
            // Enter passes true to the mode method and Back passes false, while both events flip
            // the same panels.
            Kit.Wire(enter, garage, method, true);
            Flip(back, panels);
            Kit.Wire(back, garage, method, false);
        }

        static void Flip(UnityEventBase e, params EasyTween[] panels)
        {
            // One OpenCloseObjectAnimation listener is added per panel, in the order the panels
            // are given.
            foreach (EasyTween panel in panels)
                Kit.Wire(e, panel, "OpenCloseObjectAnimation");
        }

        static Toggle Tab(string name, ToggleGroup group, string method, string key)
        {
            // Each tab is a toggle in the group that reports to the named Garage method. A null
            // key leaves the tab without a label.
            Toggle tab = Kit.Toggle(name, group.transform, garage, method, group);
            if (key != null)
                Kit.Label("Label", tab.transform).gameObject.AddComponent<LocalizedText>().localizedKey = key;
            return tab;
        }

        /// <summary>A buy button's label; its child 0 is the price tag, holding the price text (Garage shows one or the other).</summary>
        static Text BuyLabel(string name, Transform parent, string method)
        {
            Text label = Kit.Label("Label", Kit.Button(name, parent, garage, method).transform);
            // The price picture starts inactive under the label, with its Value text inside.
            Kit.Label("Value", Kit.Picture("Price", label.transform, false).transform);
            return label;
        }

        static EasyTween Tip(string name, Transform canvas, string text)
        {
            // The tooltip refers back to its own tween, and its text is fixed English rather than
            // localized.
            EasyTween tip = Kit.Tween(name, canvas);
            tip.gameObject.AddComponent<Tooltip>().tooltipAnimation = tip;
            Kit.Label("Text", tip.transform, text);
            return tip;
        }
    }
}
