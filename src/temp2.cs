using UnityEngine;

public class temp2 : MonoBehaviour
{
    public void temper(int id) {
        print(id);
    }
    // Use this for initialization
    void Start()
    {
        // Subscribes in Start, so only clicks after this object starts get printed.
        temp1.OnRaceFinished += temper;
    }

    void OnDestroy()
    {
        temp1.OnRaceFinished -= temper;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
