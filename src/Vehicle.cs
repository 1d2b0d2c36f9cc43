/*
 * Holds one car's tunings, parts, paint and ownership, and derives three ratings by summing tuning
 * ratings. Several methods level tunings to other steps, recompute the ratings, read them, then
 * restore the saved steps, so callers get previews without the steps changing. Config loads a
 * saved setup from obscured prefs or starts every tuning at step 0. SaveVehicleData writes the
 * setup back under the car's name. GetCarConfiguration packs parts, values, colours and ratings
 * into a CarSettings.
 */
using UnityEngine;
using static VehicleUtility;

public class Vehicle : MonoBehaviour
{
	/// <summary>
	/// The last setup loaded or built, replaced by Config and SaveVehicleData.
	/// </summary>
	private CarSetup ThisCarSettingsToSave;

	[HideInInspector]
	public Tuning Mass;

	[HideInInspector]
	public Tuning Engine;

	[HideInInspector]
	public Tuning Supercharger;

	[HideInInspector]
	public Tuning Transmission;

	[HideInInspector]
	public Tuning Brakes;

	[HideInInspector]
	public Tuning WheelsAngle;

	[HideInInspector]
	public Tuning SuspensionStrength;

	[HideInInspector]
	public Tuning SuspensionLength;

	[HideInInspector]
	public Tuning WheelsBase;

	[Space]
	public Garage.AwalibleVehicles CarName;

	public string fullName;

	public Garage.CarTypes CarType;

	public Garage.DriveType DriveUnit;

	public VehicleSettings vehicleSettings;

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt MinDriverLevel;

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt Price;

	/// <summary>
	/// Ownership flag; Config applies the current parts only when it is set.
	/// </summary>
	[SerializeField]
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool doHave;

	[HideInInspector]
	public GameObject GO;

	[HideInInspector]
	public MainBody mb;

	/// <summary>
	/// These three are sums of tuning ratings and change only in UpdateCarRating, so they are stale
	/// after a LevelUp until it runs.
	/// </summary>
	[HideInInspector]
	public float AccelerationRating;

	[HideInInspector]
	public float ControlRating;

	[HideInInspector]
	public float StabilityRating;

	public Vector2 WheelsSize;

	[HideInInspector]
	public DetailsToPaint BodyColor;

	[HideInInspector]
	public DetailsToPaint WheelsColor;

	[HideInInspector]
	public Details Bodies;

	[HideInInspector]
	public Details Hoods;

	[HideInInspector]
	public Details Roofs;

	[HideInInspector]
	public Details Spoilers;

	[HideInInspector]
	public Details Wheels;

	public bool DoHave()
	{
		return doHave;
	}

	/// <summary>
	/// Sets ownership and writes to prefs only when save is true.
	/// </summary>
	public void Get(bool transaction, bool save = false)
	{
		doHave = transaction;
		if (save)
		{
			SaveVehicleData();
		}
	}

	/// <summary>
	/// Raises the four acceleration tunings to their Iterations step, reads AccelerationRating,
	/// then levels them back and refreshes the ratings.
	/// </summary>
	public float GetMaxAccelerationRating()
	{
		int engineStep = Engine.GetCurrentStep();
		int massStep = Mass.GetCurrentStep();
		int transmissionStep = Transmission.GetCurrentStep();
		int superchargerStep = Supercharger.GetCurrentStep();
		Engine.LevelUp(Engine.Iterations, false);
		Mass.LevelUp(Mass.Iterations, false);
		Transmission.LevelUp(Transmission.Iterations, false);
		Supercharger.LevelUp(Supercharger.Iterations, false);
		UpdateCarRating();
		float accelerationRating = AccelerationRating;
		// Restores the steps saved above, so the car keeps its real tuning after the measurement.
		Engine.LevelUp(engineStep, false);
		Mass.LevelUp(massStep, false);
		Transmission.LevelUp(transmissionStep, false);
		Supercharger.LevelUp(superchargerStep, false);
		UpdateCarRating();
		return accelerationRating;
	}

	/// <summary>
	/// Previews the ratings with every tuning at a fraction of its Iterations: iteration 0 gives a
	/// quarter, 1 a third, 2 a half and 3 the full count.
	/// </summary>
	public float[] GetPreviewForTuning(int iteration)
	{
		Tuning[] tunings = new Tuning[] { Mass, Brakes, Engine, SuspensionLength, SuspensionStrength, Transmission, WheelsBase, WheelsAngle, Supercharger };
		int[] tuningSteps = new int[tunings.Length];
		for (int i = 0; i < tunings.Length; i++)
		{
			tuningSteps[i] = tunings[i].GetCurrentStep();
			// Float division avoids truncation: with Iterations 10 and iteration 1, 10 / 3 = 3.33
			// rounds to step 3.
			tunings[i].LevelUp(Mathf.RoundToInt((int)tunings[i].Iterations / (4f - iteration)), false);
		}
		UpdateCarRating();
		float[] result = new float[] { AccelerationRating, ControlRating, StabilityRating };
		for (int j = 0; j < tunings.Length; j++)
		{
			tunings[j].LevelUp(tuningSteps[j], false);
		}
		// The wheel and suspension visuals are reset to the restored steps.
		ResetToCurrentWheels();
		UpdateCarRating();
		return result;
	}

	/// <summary>
	/// Returns the ratings for one tuning at step iteration, then restores its step. Suspension
	/// length and wheel base visuals stay at the previewed step, so the model shows the preview.
	/// </summary>
	public float[] GetPreviewForTuning(Tuning t, int iteration)
	{
		int currentStep = t.GetCurrentStep();
		t.LevelUp(iteration, false);
		UpdateCarRating();
		float[] result = new float[] { AccelerationRating, ControlRating, StabilityRating };
		t.LevelUp(currentStep, false);
		UpdateCarRating();
		// Compares references, so only the same Tuning instance as the field matches.
		if (t == SuspensionLength)
		{
			mb.ChangeSuspensionLevel(iteration, t.Iterations);
		}
		if (t == WheelsBase)
		{
			UpdateWheelsBase(Wheels.currentId, iteration);
		}
		return result;
	}

	/// <summary>
	/// Builds an opponent: random part indices per slot, a body colour other than colorId, and
	/// tuning values and ratings at the current steps.
	/// </summary>
	public CarSettings GetRandomBot(int colorId = -1)
	{
		int[] DetailOffset = new int[]
		{
			Bodies.AwalibleDetails.Length,
			Hoods.AwalibleDetails.Length,
			Roofs.AwalibleDetails.Length,
			Spoilers.AwalibleDetails.Length,
			Wheels.AwalibleDetails.Length
		};
		int[] BodySettings = new int[5];
		CarSettings result = new CarSettings(BodySettings, new float[]
		{
			Mass.GetItem(Specification.Mass).GetValue(),
			Engine.GetItem(Specification.EnginePower).GetValue(),
			Supercharger.GetItem(Specification.MaxSpeed).GetValue(),
			Brakes.GetItem(Specification.BrakesPower).GetValue(),
			Transmission.GetItem(Specification.TransmissionSpeed).GetValue(),
			WheelsAngle.GetItem(Specification.MaxWheelsAngle).GetValue(),
			WheelsAngle.GetItem(Specification.MinWheelsAngle).GetValue(),
			WheelsAngle.GetItem(Specification.MinWheelsAngleSpeed).GetValue(),
			WheelsBase.GetItem(Specification.XOffset).GetValue(),
			SuspensionStrength.GetItem(Specification.SuspensionSpring).GetValue(),
			SuspensionStrength.GetItem(Specification.SuspensionDamp).GetValue(),
			SuspensionLength.GetItem(Specification.SuspensionDistance).GetValue()
		});
		result.fullName = fullName;
		result.accelerationRating = AccelerationRating;
		result.stabilityRating = StabilityRating;
		result.controlRating = ControlRating;
		result.CarName = CarName;
		for (int i = 0; i < BodySettings.Length; i++)
		{
			// Integer Random.Range excludes its upper bound, so each index falls inside that
			// slot's AwalibleDetails.
			BodySettings[i] = Random.Range(0, DetailOffset[i]);
		}
		int ColorNum = -1;
		// Redraws until the colour differs from colorId. The default -1 never matches, so one draw
		// suffices, and a valid colorId needs at least two colours to pick from.
		do
		{
			ColorNum = Random.Range(0, BodyColor.Colors.Length);
		}
		while (ColorNum == colorId);
		result.BodyColor = BodyColor.Colors[ColorNum].colorD;
		result.WheelsColor = WheelsColor.Colors[Random.Range(0, WheelsColor.Colors.Length)].colorD;
		return result;
	}

	/// <summary>
	/// TuningState picks the snapshot steps through ResetTuningTo: 0 puts every tuning at step 0, 2
	/// at Iterations, and 1 or any other value keeps the current step.
	/// </summary>
	public CarSettings GetCarConfiguration(int TuningState = 1)
	{
		// Saved before ResetTuningTo moves the steps, so they can be restored afterwards.
		int[] steps = GetTunningData();
		ResetTuningTo(TuningState);
		UpdateCarRating();
		CarSettings carSettings = new CarSettings(new int[]
		{
			Bodies.currentId,
			Hoods.currentId,
			Roofs.currentId,
			Spoilers.currentId,
			Wheels.currentId
		}, new float[]
		{
			Mass.GetItem(Specification.Mass).GetValue(),
			Engine.GetItem(Specification.EnginePower).GetValue(),
			Supercharger.GetItem(Specification.MaxSpeed).GetValue(),
			Brakes.GetItem(Specification.BrakesPower).GetValue(),
			Transmission.GetItem(Specification.TransmissionSpeed).GetValue(),
			WheelsAngle.GetItem(Specification.MaxWheelsAngle).GetValue(),
			WheelsAngle.GetItem(Specification.MinWheelsAngle).GetValue(),
			WheelsAngle.GetItem(Specification.MinWheelsAngleSpeed).GetValue(),
			WheelsBase.GetItem(Specification.XOffset).GetValue(),
			SuspensionStrength.GetItem(Specification.SuspensionSpring).GetValue(),
			SuspensionStrength.GetItem(Specification.SuspensionDamp).GetValue(),
			SuspensionLength.GetItem(Specification.SuspensionDistance).GetValue()
		});
		carSettings.CarName = CarName;
		carSettings.BodyColor = BodyColor.Colors[BodyColor.currentColor].colorD;
		carSettings.WheelsColor = WheelsColor.Colors[WheelsColor.currentColor].colorD;
		carSettings.accelerationRating = AccelerationRating;
		carSettings.stabilityRating = StabilityRating;
		carSettings.controlRating = ControlRating;
		// After a 0 or 2 snapshot the tunings go back to the steps they had before it.
		if (TuningState == 0 || TuningState == 2)
		{
			SetTunningData(GetMaxIterationsTunningData(), steps);
		}
		UpdateCarRating();
		return carSettings;
	}

	/// <summary>
	/// States 1 and default re-level each tuning to its own current step, which reapplies its
	/// values without moving it.
	/// </summary>
	public void ResetTuningTo(int State = 1)
	{
		Tuning[] tunings = new Tuning[] { Mass, Brakes, Engine, SuspensionLength, SuspensionStrength, Transmission, WheelsBase, WheelsAngle, Supercharger };
		for (int i = 0; i < tunings.Length; i++)
		{
			int step = 0;
			switch (State)
			{
			case 0:
				step = 0;
				break;
			case 1:
				step = tunings[i].GetCurrentStep();
				break;
			case 2:
				step = tunings[i].Iterations;
				break;
			default:
				step = tunings[i].GetCurrentStep();
				break;
			}
			tunings[i].LevelUp(step, false);
		}
	}

	/// <summary>
	/// Stores the painter id of the current body colour as the player colour and puts the
	/// current-step configuration into the session settings.
	/// </summary>
	public void ChooseCar()
	{
		GameManager.Access.PlayerColor = GameManager.Access.painter.GetColorId(BodyColor.Colors[BodyColor.currentColor].colorD);
		GameManager.Access.GetSessionSettings().carSettings = GetCarConfiguration();
	}

	/// <summary>
	/// Both arrays need nine entries in the shared tuning order. Each tuning is levelled with the
	/// true flag to its maximum iteration, then to its step.
	/// </summary>
	public void SetTunningData(int[] maxIterations, int[] data)
	{
		Tuning[] tunings = new Tuning[] { Mass, Brakes, Engine, SuspensionLength, SuspensionStrength, Transmission, WheelsBase, WheelsAngle, Supercharger };
		for (int i = 0; i < tunings.Length; i++)
		{
			tunings[i].LevelUp(maxIterations[i], true);
			tunings[i].LevelUp(data[i], false);
		}
	}

	public int[] GetMaxIterationsTunningData()
	{
		Tuning[] tunings = new Tuning[] { Mass, Brakes, Engine, SuspensionLength, SuspensionStrength, Transmission, WheelsBase, WheelsAngle, Supercharger };
		int[] maxSteps = new int[tunings.Length];
		for (int i = 0; i < tunings.Length; i++)
		{
			maxSteps[i] = tunings[i].GetMaxIteration();
		}
		return maxSteps;
	}

	public int[] GetTunningData()
	{
		// Mass, Brakes, Engine, SuspensionLength, SuspensionStrength, Transmission, WheelsBase,
		// WheelsAngle, Supercharger is the order shared by every step array here. Changing it in
		// one method misaligns saved steps.
		Tuning[] tunings = new Tuning[] { Mass, Brakes, Engine, SuspensionLength, SuspensionStrength, Transmission, WheelsBase, WheelsAngle, Supercharger };
		int[] steps = new int[tunings.Length];
		for (int i = 0; i < tunings.Length; i++)
		{
			steps[i] = tunings[i].GetCurrentStep();
		}
		return steps;
	}

	/// <summary>
	/// Reapplies wheel positions and suspension height from the current steps, which undoes preview
	/// visuals.
	/// </summary>
	public void ResetToCurrentWheels()
	{
		UpdateWheelsBase(Wheels.currentId, WheelsBase.GetCurrentStep());
		mb.ChangeSuspensionLevel(SuspensionLength.GetCurrentStep(), SuspensionLength.Iterations);
	}

	public void Config()
	{
		// The true argument also finds a LightSystem on an inactive child.
		GetComponentInChildren<LightSystem>(true).SetupFlares(4);
		// The key is the enum name of CarName, the same key SaveVehicleData writes; an empty
		// result means nothing was saved.
		string savedJson = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(CarName.ToString(), string.Empty);
		if (savedJson != string.Empty)
		{
			ThisCarSettingsToSave = JsonUtility.FromJson<CarSetup>(savedJson);
			ThisCarSettingsToSave.Configurate(this);
		}
		else
		{
			// Without saved data, every tuning starts at step 0 and the ratings are computed
			// directly.
			ThisCarSettingsToSave = new CarSetup(this);
			Tuning[] tunings = new Tuning[] { Mass, Brakes, Engine, SuspensionLength, SuspensionStrength, Transmission, WheelsBase, WheelsAngle, Supercharger };
			for (int i = 0; i < tunings.Length; i++)
			{
				tunings[i].LevelUp(0, true);
			}
			UpdateCarRating();
		}
		ResetToCurrentWheels();
		// Parts are applied only for an owned car.
		if (doHave)
		{
			Details[] allDetails = new Details[] { Bodies, Hoods, Roofs, Spoilers, Wheels };
			foreach (Details details in allDetails)
			{
				details.SetCurrentDetail();
			}
		}
	}

	/// <summary>
	/// Copies each x/y range from vehicleSettings into the min and max of the matching tuning item.
	/// WheelsAngle and SuspensionStrength each carry more than one item.
	/// </summary>
	public void SetupMaxMin()
	{
		Mass.GetItem(Specification.Mass).minValue = vehicleSettings.Mass.x;
		Mass.GetItem(Specification.Mass).maxValue = vehicleSettings.Mass.y;
		Engine.GetItem(Specification.EnginePower).minValue = vehicleSettings.Engine.x;
		Engine.GetItem(Specification.EnginePower).maxValue = vehicleSettings.Engine.y;
		Supercharger.GetItem(Specification.MaxSpeed).minValue = vehicleSettings.Supercharger.x;
		Supercharger.GetItem(Specification.MaxSpeed).maxValue = vehicleSettings.Supercharger.y;
		Transmission.GetItem(Specification.TransmissionSpeed).minValue = vehicleSettings.Transmission.x;
		Transmission.GetItem(Specification.TransmissionSpeed).maxValue = vehicleSettings.Transmission.y;
		Brakes.GetItem(Specification.BrakesPower).minValue = vehicleSettings.Brakes.x;
		Brakes.GetItem(Specification.BrakesPower).maxValue = vehicleSettings.Brakes.y;
		WheelsAngle.GetItem(Specification.MaxWheelsAngle).minValue = vehicleSettings.WheelsAngle.x;
		WheelsAngle.GetItem(Specification.MaxWheelsAngle).maxValue = vehicleSettings.WheelsAngle.y;
		WheelsAngle.GetItem(Specification.MinWheelsAngle).minValue = vehicleSettings.WheelsAngleMin.x;
		WheelsAngle.GetItem(Specification.MinWheelsAngle).maxValue = vehicleSettings.WheelsAngleMin.y;
		WheelsAngle.GetItem(Specification.MinWheelsAngleSpeed).minValue = vehicleSettings.WheelsAngleMinSpeed.x;
		WheelsAngle.GetItem(Specification.MinWheelsAngleSpeed).maxValue = vehicleSettings.WheelsAngleMinSpeed.y;
		SuspensionLength.GetItem(Specification.SuspensionDistance).minValue = vehicleSettings.SuspensionLength.x;
		SuspensionLength.GetItem(Specification.SuspensionDistance).maxValue = vehicleSettings.SuspensionLength.y;
		SuspensionStrength.GetItem(Specification.SuspensionSpring).minValue = vehicleSettings.SuspensionStrength.x;
		SuspensionStrength.GetItem(Specification.SuspensionSpring).maxValue = vehicleSettings.SuspensionStrength.y;
		SuspensionStrength.GetItem(Specification.SuspensionDamp).minValue = vehicleSettings.SuspensionDamp.x;
		SuspensionStrength.GetItem(Specification.SuspensionDamp).maxValue = vehicleSettings.SuspensionDamp.y;
		WheelsBase.GetItem(Specification.XOffset).minValue = vehicleSettings.WheelsBase.x;
		WheelsBase.GetItem(Specification.XOffset).maxValue = vehicleSettings.WheelsBase.y;
	}

	/// <summary>
	/// Levels WheelsBase to step iteration just long enough to read XOffset, then restores the step
	/// before moving any wheel.
	/// </summary>
	public void UpdateWheelsBase(int WheelsNumber, int iteration)
	{
		Transform[] wheelTransforms = Wheels.AwalibleDetails[WheelsNumber].DetailsMesh.GetComponentsInChildren<Transform>(true);
		int currentStep = WheelsBase.GetCurrentStep();
		WheelsBase.LevelUp(iteration, false);
		float xOffset = WheelsBase.GetItem(Specification.XOffset).GetValue();
		// Scales the offset down: an XOffset of 0.88 places wheels at x = ±0.8.
		xOffset /= 1.1f;
		WheelsBase.LevelUp(currentStep, false);
		// GetComponentsInChildren lists the mesh root first, so indices 1 to 4 are the wheels, and
		// the mesh needs at least four child transforms.
		for (int i = 1; i < 5; i++)
		{
			// The sign of the current x keeps each wheel on its side: x = -0.7 stays on side -1.
			int side = (wheelTransforms[i].localPosition.x > 0f) ? 1 : -1;
			wheelTransforms[i].transform.localPosition = new Vector3(side * xOffset, wheelTransforms[i].transform.localPosition.y, wheelTransforms[i].transform.localPosition.z);
		}
	}

	/// <summary>
	/// Acceleration sums mass, engine, transmission and supercharger; control sums wheel angle and
	/// brakes; stability sums wheel base and both suspension ratings.
	/// </summary>
	public void UpdateCarRating()
	{
		AccelerationRating = Mass.rating + Engine.rating + Transmission.rating + Supercharger.rating;
		ControlRating = WheelsAngle.rating + Brakes.rating;
		StabilityRating = WheelsBase.rating + SuspensionLength.rating + SuspensionStrength.rating;
	}

	public void Visability(bool canSee)
	{
		if (canSee)
		{
			GO.SetActive(true);
		}
		else
		{
			GO.SetActive(false);
		}
	}

	/// <summary>
	/// Rebuilds the setup from the current state before serializing, so the stored JSON matches
	/// what the car shows now.
	/// </summary>
	public void SaveVehicleData()
	{
		ThisCarSettingsToSave = new CarSetup(this);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(CarName.ToString(), JsonUtility.ToJson(ThisCarSettingsToSave));
	}
}
