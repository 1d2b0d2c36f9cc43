using UnityEngine;
using UnityStandardAssets.ImageEffects;
using TouchScript.Gestures;


/// <summary>
/// Has no behaviour; Start and Update are empty.
/// </summary>
public class SlomoFX : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }
}
