/*
 * Provides three singleton bases. Singleton creates a plain T lazily under a lock.
 * SingletonAutoMono builds a GameObject kept across scene loads on first request. SingletonMono
 * only records the component whose Awake has run, so its Instance is null before that Awake.
 */
using UnityEngine;

public class Singleton<T> where T : new()
{
    private static readonly object locker = new object();
    private static T instance;

    public static T Instance()
    {
        if (instance == null)
        {
            // Checks again inside the lock, so two threads that both saw null create only one T.
            lock (locker)
                if (instance == null)
                    instance = new T();
        }
        return instance;
    }
}

public class SingletonAutoMono<T> : MonoBehaviour where T:MonoBehaviour
{
    private static T instance;

    //单例模式
    public static T Instance()
    {
        if (instance == null)
        {
            //创建Mono引用，挂载于Mono来初始化
            //定义一个挂载Mono的对象
            GameObject obj = new GameObject();
            obj.name = typeof(T).ToString();
            //确保场景转移过程中不会被销毁
            DontDestroyOnLoad(obj);
            instance = obj.AddComponent<T>();
        }
        return instance;
    }

}

public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private void Awake()
    {
        instance =this.GetComponent<T>();
    }

    private static readonly object locker = new object();
    private static T instance;

    public static T Instance => instance;
}
