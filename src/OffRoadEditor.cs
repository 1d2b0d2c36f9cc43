/*
 * Maps the selected Type to an index in AllBlocks by matching each block's object name against the
 * enum member's name, so each BlockType value needs a block named exactly like it.
 */
using UnityEngine;

public class OffRoadEditor : MonoBehaviour
{
    public enum BlockType { BasicRoad, RoadEnd, TurnShort, TurnMiddle, TurnLong, UpperSmall, UpperBig,
                     TurnAngle, CrossRoad3, CrossRoad4, TurnLongHalf, TurnShortHalf }

    [HideInInspector]
    public GameObject[] AllBlocks;
    public Transform PlacePosition;
    public BlockType Type;
    public GameObject newBlock;

    public int GetBlockID()
    {
        for(int i = 0; i < AllBlocks.Length; i++)
        {
            if(AllBlocks[i].name == Type.ToString())
            {
                return i;
            }
        }

        // With no name match this returns 0, the same result as a match on the first block.
        return 0;
    }
}
