using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player's car's (or, in a Bet race, the watched car's) speed truncated to a whole number in the Text tagged Speed.
/// </summary>
public class speedometr : MonoBehaviour
{

    Text speedText;
    RCC_CarControllerV3 car;

	// Use this for initialization
	void Start ()
    {
        speedText = GameObject.FindGameObjectWithTag("Speed").GetComponent<Text>();
        car = GetComponent<RCC_CarControllerV3>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Writes every frame, even when the value is unchanged.
        if (CompareTag("Player") || CompareTag("BetPlayer"))
            speedText.text = ((int)car.speed) + "";
	}
}
