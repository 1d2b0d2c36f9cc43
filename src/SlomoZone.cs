/*
 * Trigger zone that starts slow motion for the car tagged Player or BetPlayer: entering faster
 * than 35 with slow motion enabled turns it on through CamFollow, and that car's exit turns it off
 * and deactivates the zone. useSlomo is read from the settings at Start and rewritten by the
 * settings panel on close.
 */
using UnityEngine;

public class SlomoZone : MonoBehaviour
{
    public bool useSlomo = false;
    CamFollow cam;

    public bool inSlomo = false;

    string BetPlayerString = "BetPlayer";
    string PlayerTag = "Player";

    void Start()
    {
        useSlomo = RCC_Settings.Instance.GameSettings.Slomo;
        cam = GameObject.FindGameObjectWithTag("CamFollow").GetComponent<CamFollow>();
    }


    void OnTriggerEnter(Collider c)
    {
        if(!inSlomo)
        {
            if (useSlomo)
            {
                CarGameManager car = c.GetComponentInParent<CarGameManager>();

                if (car != null)
                {
                    if (car.CompareTag(BetPlayerString) || car.CompareTag(PlayerTag))
                    {
                        // Speed must be strictly above 35 in the car controller's units; exactly
                        // 35 does nothing.
                        if (car.carController.speed > 35)
                        {
                            print("Slomo :" + car.name);
                            inSlomo = true;
                            cam.ChangeSlomoState(true, car.lm.gameUI.SlomoFade);
                        }
                    }
                }
            }
        }
    }

    void OnTriggerExit(Collider c)
    {
        if(inSlomo)
        {
            CarGameManager car = c.GetComponentInParent<CarGameManager>();
            if (car != null)
            {
                if (car.CompareTag(BetPlayerString) || car.CompareTag(PlayerTag))
                {
                    print("Slomo :" + car.name);
                    inSlomo = false;
                    cam.ChangeSlomoState(false, car.lm.gameUI.SlomoFade);
                    gameObject.SetActive(false);
                }

            }
        }

    }

}
