/*
 * Gives code outside MonoBehaviours per-frame callbacks, coroutines and object destruction by
 * forwarding each call to one MonoController. The singleton's constructor creates that
 * controller's GameObject, so the controller exists from the first Instance() call onward.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;
using UnityEngine.Events;

public class MonoManager : Singleton<MonoManager>
{
    private MonoController controller;

    public MonoManager()
    {
        GameObject obj = new GameObject("MonoController");
        controller = obj.AddComponent<MonoController>();
    }

    public void AddUpdateListener(UnityAction func)
    {
        controller.AddUpdateListener(func);
    }

    public void RemoveUpdateListener(UnityAction func)
    {
        controller.RemoveUpdateListener(func);
    }

    public void AddLateUpdateListener(UnityAction func)
    {
        controller.AddLateUpdateListener(func);
    }

    public void RemoveLateUpdateListener(UnityAction func)
    {
        controller.RemoveLateUpdateListener(func);
    }

    /// <summary>
    /// The coroutine runs on the controller object, not on the caller, so it stops only with that
    /// object.
    /// </summary>
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        UnityEngine.Coroutine corotine = controller.StartCoroutine(routine);

        return corotine;
    }

    public Coroutine StartCoroutine(string methodName, [DefaultValue("null")] object value)
    {
        return controller.StartCoroutine(methodName, value);
    }

    /// <summary>
    /// Unity looks the method name up on MonoController, not on the caller.
    /// </summary>
    public Coroutine StartCoroutine(string methodName)
    {
        return controller.StartCoroutine(methodName);
    }

    public void StopCoroutine(IEnumerator routine)
    {
        controller.StopCoroutine(routine);
    }

    public void Destroy(GameObject gameObject)
    {
        // Null objects are ignored instead of being passed to Unity.
        if (gameObject != null)
        {
            controller.DestroyGameObject(gameObject);
        }
    }

    public void Destroy(GameObject gameObject, float time)
    {
        if (gameObject != null)
        {
            controller.DestroyGameObject(gameObject, time);
        }
    }

    public void DestroyAllChildren(Transform transform)
    {
        // Destroy takes effect at the end of the frame, so childCount and the child indexes stay
        // fixed while this loop runs.
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
