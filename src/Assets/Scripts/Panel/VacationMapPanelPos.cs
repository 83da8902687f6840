/*
 * Maps slot numbers to anchor transforms through an index list that Shuffle reorders.
 */
using System.Collections.Generic;
using UnityEngine;

public class VacationMapPanelPos : MonoBehaviour
{
    public List<Transform>    pos;

    public List<int>          indexs = new List<int>();

    private void Awake()
    {
        // Builds the identity mapping 0..Count-1, so GetPosByIndex(i) returns pos[i] until Shuffle
        // reorders indexs.
        for (int i = 0; i < pos.Count; i++)
        {
            indexs.Add(i);
        }
    }

    public void Shuffle()
    {
        Utils.UtilsClass.ShuffleList(indexs);
    }
    
    public Transform GetPosByIndex(int i)
    {
        return pos[indexs[i]];
    }

    public int GetIndexByIndex(int i)
    {
        return indexs[i];
    }
}
