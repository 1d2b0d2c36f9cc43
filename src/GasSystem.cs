using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds two Image references and has no behaviour of its own.
/// </summary>
public class GasSystem : MonoBehaviour {

    public Image forward;
    public Image back;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
