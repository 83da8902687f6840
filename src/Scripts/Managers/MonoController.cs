/*
 * Relays Unity's Update and LateUpdate to registered listeners, so code without its own
 * MonoBehaviour can run every frame; it also destroys GameObjects for callers.
 */
using UnityEngine;
using UnityEngine.Events;

public class MonoController : MonoBehaviour
{
    private event UnityAction updateEvent;
    private event UnityAction lateUpdateEvent;

    private void Start()
    {
        // Kept across scene loads, so listeners and coroutines running on it survive scene
        // changes.
        DontDestroyOnLoad(this.gameObject);
    }

    private void Update()
    {
        // The null check skips the call when no listener is registered. The Clear methods return
        // to that state by dropping every listener at once.
        if (updateEvent != null)
        {
            updateEvent.Invoke();
        }
    }

    private void LateUpdate()
    {
        if (lateUpdateEvent != null)
        {
            lateUpdateEvent.Invoke();
        }
    }

    public void AddUpdateListener(UnityAction func)
    {
        updateEvent += func;
    }

    public void RemoveUpdateListener(UnityAction func)
    {
        updateEvent -= func;
    }

    public void ClearUpdateListener()
    {
        updateEvent = null;
    }

    public void AddLateUpdateListener(UnityAction func)
    {
        lateUpdateEvent += func;
    }

    public void RemoveLateUpdateListener(UnityAction func)
    {
        lateUpdateEvent -= func;
    }

    public void ClearLateUpdateListener()
    {
        lateUpdateEvent = null;
    }

    public void DestroyGameObject(GameObject gameObject)
    {
        GameObject.Destroy(gameObject);
    }

    public void DestroyGameObject(GameObject gameObject, float time)
    {
        GameObject.Destroy(gameObject, time);
    }
}
