using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The drag race RPM panel: shows the watched car's engine.
/// </summary>
public class RpmPanel : MonoBehaviour
{
    public RCC_CarControllerV3 vehicle;
    public Image Needle;
    public Text Gear;

    private void Update()
    {
        if (vehicle != null)
        {
            Needle.fillAmount = vehicle.engineRPM / vehicle.maxEngineRPM;
            Gear.text = (vehicle.currentGear + 1).ToString();
        }
    }
}
