/*
 * After a random first delay of 0.5 to 1.5 seconds, mirrors the object's x scale once per second.
 */
using UnityEngine;

public class PoliceSignals : MonoBehaviour
{
    private Transform t;
    private float timeSinceLastUpdate = 0;

    private void Start()
    {
        t = transform;
        // The random start keeps separate instances from flipping in step.
        timeSinceLastUpdate = Random.Range(0.5f, 1.5f);
    }

    private void Update()
    {
        if(timeSinceLastUpdate > 0f)
        {
            timeSinceLastUpdate -= Time.deltaTime;
            return;
        }

        t.localScale = new Vector3(-t.localScale.x, t.localScale.y, t.localScale.z);
        timeSinceLastUpdate = 1f;
    }
}
