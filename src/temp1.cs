using UnityEngine;

public class temp1 : MonoBehaviour
{
    public delegate void RaceFinished(int id);
    public static event RaceFinished OnRaceFinished;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Test trigger: a left click raises the event with id 1.
        if (Input.GetMouseButtonDown(0)) {
            // The null check covers the case where nothing is subscribed.
            if(OnRaceFinished != null)
                OnRaceFinished(1);
        }
    }
}
