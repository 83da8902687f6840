/*
 * Loads assets from Unity's Resources folders and keeps them in a path-keyed cache, shared by
 * LoadAsMod and both Load overloads, so repeat requests skip Resources.Load. Load and the UI async
 * loader return a new instance when the asset is a GameObject and the asset itself otherwise; the
 * cache keeps the loaded asset, not the instance. Async loads run as coroutines on MonoManager and
 * deliver their result through the callback after one or more frames. They neither read nor fill
 * the cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ResourcesManager : Singleton<ResourcesManager>
{
    /// <summary>
    /// Values are stored as object, so one path can hold any asset type; readers check the type
    /// when they take a value out.
    /// </summary>
    private Dictionary<string, object> cacheRes = new Dictionary<string, object>();

    /// <summary>
    /// 清空缓存，切换场景时需要清除
    /// </summary>
    public void ClearCache()
    {
        // Only the references held here are dropped; objects already instantiated from cached
        // prefabs are unaffected.
        cacheRes.Clear();
    }

    /// <summary>
    /// 移除一个缓存
    /// </summary>
    public void RemoveResFromCache(string filePath)
    {
        if (cacheRes.ContainsKey(filePath))
        {
            cacheRes.Remove(filePath);
        }
    }

    /// <summary>
    /// 加载同步非IootManager里面的东西
    /// </summary>
    public GameObject LoadAsMod(string filePath)
    {
        GameObject res = null;
        if (cacheRes.ContainsKey(filePath))
        {
            // A cached entry of another type returns null instead of reloading, unlike Load<T>.
            if (!(cacheRes[filePath] is GameObject))
            {
                return null;
            }
            res = cacheRes[filePath] as GameObject;
        }
        else
        {
            res = Resources.Load<GameObject>(filePath);
            if (res == null)
            {
                return null;
            }
            // Add cannot hit a duplicate key here, since this branch runs only when the path is
            // absent.
            cacheRes.Add(filePath, res);
        }

        return res;
    }

    /// <summary>
    /// 同步加载，预制物返回实例
    /// </summary>
    public T Load<T>(string filePath) where T : UnityEngine.Object
    {
        return Load<T>(filePath, null);
    }

    public T Load<T>(string filePath, Transform father) where T : UnityEngine.Object
    {
        // The as-cast gives null for a cached entry of another type, which falls through to a
        // fresh load; that load then replaces the entry through the indexer.
        T res = cacheRes.ContainsKey(filePath) ? cacheRes[filePath] as T : null;
        if (res == null)
        {
            res = Resources.Load<T>(filePath);
            if (res == null)
            {
                return null;
            }
            cacheRes[filePath] = res;
        }
        // Instantiate with worldPositionStays false keeps the prefab's local layout under father;
        // a null father makes a root object.
        return res is GameObject ? UnityEngine.Object.Instantiate(res, father, false) : res;
    }

    /// <summary>
    /// 同步加载，不缓存
    /// </summary>
    public T LoadResNoCache<T>(string filePath) where T : UnityEngine.Object
    {
        // The cache is skipped in both directions: nothing is read from cacheRes and nothing is
        // stored in it.
        T res = Resources.Load<T>(filePath);
        return res is GameObject ? UnityEngine.Object.Instantiate(res) : res;
    }

    /// <summary>
    /// 异步预加载
    /// </summary>
    /// <param name="filePath">路径</param>
    /// <param name="callback">当资源加载完成的时候，要做什么事</param>
    public void PreLoadAsync<T>(string filePath, UnityAction<T> callback) where T : UnityEngine.Object
    {
        MonoManager.Instance().StartCoroutine(ReallyPreLoadAsync<T>(filePath, callback));
    }

    private IEnumerator ReallyPreLoadAsync<T>(string filePath, UnityAction<T> callback) where T : UnityEngine.Object
    {
        ResourceRequest rq = Resources.LoadAsync(filePath, typeof(T));

        yield return rq;
    }

    /// <summary>
    /// 异步加载
    /// </summary>
    /// <param name="filePath">路径</param>
    /// <param name="callback">当资源加载完成的时候，要做什么事</param>
    public void LoadAsync<T>(string filePath, UnityAction<T> callback) where T : UnityEngine.Object
    {
        MonoManager.Instance().StartCoroutine(ReallyLoadAsync<T>(filePath, callback));
    }

    private IEnumerator ReallyLoadAsync<T>(string filePath, UnityAction<T> callback) where T : UnityEngine.Object
    {
        ResourceRequest rq = Resources.LoadAsync(filePath, typeof(T));

        yield return rq;

        // rq.asset is null when nothing matches the path and type, so the callback can receive
        // null.
        callback((T)rq.asset);
    }

    /// <summary>
    /// 异步加载
    /// </summary>
    /// <param name="filePath">路径</param>
    /// <param name="callback">当资源加载完成的时候，要做什么事</param>
    /// <param name="father">生成预制物的父对象</param>
    public void LoadAsyncForUI<T>(string filePath, Transform father, UnityAction<T> callback) where T : UnityEngine.Object
    {
        MonoManager.Instance().StartCoroutine(ReallyLoadAsyncForUI<T>(filePath, father, callback));
    }

    private IEnumerator ReallyLoadAsyncForUI<T>(string filePath, Transform father, UnityAction<T> callback) where T : UnityEngine.Object
    {
        ResourceRequest rq = Resources.LoadAsync(filePath, typeof(T));

        yield return rq;

        T res = (T)rq.asset;
        // This applies the same instancing rule as Load once the request finishes, parenting any
        // GameObject under father.
        callback(res is GameObject ? UnityEngine.Object.Instantiate(res, father, false) : res);
    }
}
