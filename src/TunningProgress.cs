/*
 * Fills a tuning info panel with a localized specification name, its value rounded by kind, and an
 * installed/max step counter. SetTuningInfo and SetupInfoText set the label and value text. Init
 * seeds the counters, and PlusOrMinusUpdate moves the pending step within 0 to max.
 * UpdateProgressStep shows the previewed value for that step and turns the panel green when it
 * differs from the step currentTunning has installed.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using static VehicleUtility;

public class TunningProgress : MonoBehaviour
{
	private float DefaultValue;

	public Image TuningInfoPanel;

	public Color Green;

	public Color Dark;

	public Tuning currentTunning;

	public Text InfoTxt;

	public Text TuningName;

	public Text Progress;

	public int installed;

	public int installNew;

	public int max;

	/// <summary>
	/// Reads the value from currentTunning before rounding, so currentTunning must be assigned
	/// first. TransmissionSpeed and any unlisted specification keep the raw value.
	/// </summary>
	public void SetTuningInfo(Specification detail)
	{
		DefaultValue = currentTunning.GetItem(detail).GetValue();
		switch (detail)
		{
		case Specification.EnginePower:
			TuningName.text = LanguageManager.Instance.GetTextValue("EngineInfo");
			DefaultValue = Mathf.Round(DefaultValue);
			break;
		case Specification.BrakesPower:
			TuningName.text = LanguageManager.Instance.GetTextValue("BrakesInfo");
			DefaultValue = Mathf.Round(DefaultValue);
			break;
		case Specification.Mass:
			TuningName.text = LanguageManager.Instance.GetTextValue("MassInfo");
			DefaultValue = Mathf.Round(DefaultValue);
			break;
		case Specification.MaxWheelsAngle:
			TuningName.text = LanguageManager.Instance.GetTextValue("WheelsAngleInfo");
			// Keeps two decimals: 35.678 becomes round(3567.8) / 100 = 35.68.
			DefaultValue = Mathf.Round(DefaultValue * 100f) / 100f;
			break;
		case Specification.SuspensionDistance:
			TuningName.text = LanguageManager.Instance.GetTextValue("SuspensionLengthInfo");
			// Multiplies by 100 and keeps one decimal: 0.1234 becomes round(123.4) / 10 = 12.3.
			DefaultValue = Mathf.Round(DefaultValue * 1000f) / 10f;
			break;
		case Specification.SuspensionSpring:
			TuningName.text = LanguageManager.Instance.GetTextValue("SuspensionStrengthInfo");
			DefaultValue = Mathf.Round(DefaultValue);
			break;
		case Specification.TransmissionSpeed:
			TuningName.text = LanguageManager.Instance.GetTextValue("TransmissionInfo");
			break;
		case Specification.XOffset:
			TuningName.text = LanguageManager.Instance.GetTextValue("WheelsBaseInfo");
			DefaultValue = Mathf.Round(DefaultValue * 100f) / 100f;
			break;
		case Specification.MaxSpeed:
			TuningName.text = LanguageManager.Instance.GetTextValue("SuperchargerInfo");
			DefaultValue = Mathf.Round(DefaultValue);
			break;
		}
		InfoTxt.text = DefaultValue.ToString();
	}

	private void Start()
	{
	}

	public void SetupInfoText(Tuning t)
	{
		// Only the tuning's first item picks the text, and anything other than Mass gets
		// placeholder text.
		switch (t.Items[0].name)
		{
		case Specification.Mass:
			TuningName.text = "Mass";
			InfoTxt.text = t.GetItem(Specification.Mass).GetValue().ToString();
			break;
		default:
			TuningName.text = "Tuning name";
			InfoTxt.text = "0";
			break;
		}
	}

	/// <summary>
	/// Both counters start at the installed step, so no pending change shows until
	/// PlusOrMinusUpdate moves installNew.
	/// </summary>
	public void Init(int ins, int _max)
	{
		installed = ins;
		installNew = ins;
		max = _max;
	}

	public void UpdateProgressStep(int Installed, int Max)
	{
		Progress.text = Installed + "/" + Max;
		max = Max;
		installNew = Installed;
		// Shows the first item's preview value at the pending step, with Iterations passed as an
		// int.
		InfoTxt.text = currentTunning.Items[0].GetPreiewValue(installNew, (int)currentTunning.Iterations).ToString();
		// Green marks a pending step that differs from the installed one, and dark means nothing
		// would change.
		if (installNew != currentTunning.GetCurrentStep())
		{
			TuningInfoPanel.color = Green;
		}
		else
		{
			TuningInfoPanel.color = Dark;
		}
	}

	/// <summary>
	/// Returns the change applied: +1, -1, or 0 at a bound. For example, with installNew 5, max 5
	/// and plus set, it returns 0 and leaves installNew unchanged.
	/// </summary>
	public int PlusOrMinusUpdate(bool plus)
	{
		if (plus && installNew < max)
		{
			installNew++;
			return 1;
		}
		if (!plus && installNew > 0)
		{
			installNew--;
			return -1;
		}
		return 0;
	}
}
