/*
 * Shows the GameObject group at the given index, hides every other group, then passes the laser
 * prefab at that same index to the ShipModController on this object. Start selects group 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// this script is for demo only to change ship mod
[Serializable]
public class GameObjectList
{
    public List<GameObject> list;
}
public class ShipModChangeController : MonoBehaviour
{
    public List<GameObjectList> targets;
    public List<GameObject> laserPrefabs;

    private void Start()
    {
        Change(0);
    }

    public void Change(int index)
    {
        for (int i = 0; i < targets.Count; i++)
        {
            if (i == index)
            {
                foreach (var item in targets[i].list)
                {
                    item.SetActive(true);
                }
            }
            else
            {
                foreach (var item in targets[i].list)
                {
                    item.SetActive(false);
                }
            }
        }

        // targets and laserPrefabs are paired by position. An index beyond laserPrefabs throws
        // here, even after the loop has hidden every group.
        GetComponent<ShipModController>().ChangeLaser(laserPrefabs[index]);
    }
}
