/*
 * Keeps deactivated GameObjects in per-name lists so they can be reused instead of loaded again.
 * For a name, PoolManager hands out a stored object, reactivated, when its PoolData has one.
 * Otherwise it gets a new one from ResourcesManager, names it after the key and parents it under a
 * lazily created "Pool" root. Callers return objects with SaveGameObject under the same name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PoolData
{
    public List<GameObject> poolList;

    public PoolData(GameObject obj)
    {
        poolList = new List<GameObject>();
        SaveGameObject(obj);
    }

    public void SaveGameObject(GameObject obj)
    {
        if (obj != null)
        {
            obj.SetActive(false);
            // An object returned twice is stored once, so it cannot be handed out twice.
            if (!poolList.Contains(obj))
            {
                poolList.Add(obj);
            }
        }
    }

    public GameObject LoadGameObject()
    {
        GameObject obj = null;

        try
        {
            // The first stored object is taken. On an empty list the index throws and the
            // exception is passed on, which the managers avoid by checking Count first.
            obj = poolList[0];
            poolList.RemoveAt(0);
            obj.SetActive(true);
        }
        catch (System.Exception)
        {
            throw;
        }
        return obj;
    }
}

public class PoolManager : Singleton<PoolManager>
{
    private GameObject father;
    public Dictionary<string, PoolData> poolDic = new Dictionary<string, PoolData>();

    public void LoadGameObject(string name, UnityAction<GameObject> callBack)
    {
        if (father == null)
        {
            father = new GameObject("Pool");
        }

        if (poolDic.ContainsKey(name) && poolDic[name].poolList.Count > 0)
        {
            GameObject obj = poolDic[name].LoadGameObject();
            callBack(obj);
        }
        else
        {
            GameObject go = ResourcesManager.Instance().Load<GameObject>(name);
            go.name = name;
            go.transform.SetParent(father.transform);
            callBack(go);
        }
    }
    public GameObject LoadGameObject(string name)
    {

        if (father == null)
        {
            father = new GameObject("Pool");
        }

        if (poolDic.ContainsKey(name) && poolDic[name].poolList.Count > 0)
        {
            return poolDic[name].LoadGameObject();
        }
        else
        {
            GameObject go = ResourcesManager.Instance().Load<GameObject>(name);
            go.name = name;
            go.transform.SetParent(father.transform);
            return go;
        }
    }

    public void SaveGameObject(string name, GameObject obj)
    {
        if (poolDic.ContainsKey(name))
        {
            poolDic[name].SaveGameObject(obj);
        }
        else
        {
            // The first object saved under a new name creates that name's PoolData.
            poolDic.Add(name, new PoolData(obj));
        }
    }

    public void Clear()
    {
        // Only the dictionary is emptied; stored objects and the Pool root stay in the scene.
        poolDic.Clear();
    }
}
