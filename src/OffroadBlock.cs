/*
 * Runs in the editor as well as in play mode, keeping a serialized copy of the object's instance
 * ID and refreshing it on Awake whenever the two differ.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OffroadBlock : MonoBehaviour
{
    [SerializeField]
    private int instanceID;
    private void Awake()
    {
        if(instanceID != this.GetInstanceID())
        {
            if (instanceID == 0)
                instanceID = GetInstanceID();
            else
            {
                instanceID = GetInstanceID();
                // Only on that refresh path, with a stored ID already present, a negative new ID
                // detaches the object from its parent.
                if (instanceID < 0)
                {
                    gameObject.transform.parent = null;
                }
            }
        }
    }
}
