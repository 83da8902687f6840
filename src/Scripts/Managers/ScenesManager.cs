/*
 * Loads Unity scenes by path and runs an optional callback once the new scene is in place. The
 * synchronous path hooks sceneLoaded for a single call, while the asynchronous path polls the load
 * on a MonoManager coroutine and broadcasts its progress through EventCenter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class ScenesManager : Singleton<ScenesManager>
{
    //同步加载
    public void LoadScene(string path, UnityAction func = null)
    {
        if (func != null)
        {
            // onLoaded is declared before it is assigned so the lambda can unsubscribe itself,
            // which makes func run only once.
            UnityAction<Scene, LoadSceneMode> onLoaded = null;
            onLoaded = (scene, mode) =>
            {
                SceneManager.sceneLoaded -= onLoaded;
                func();
            };
            SceneManager.sceneLoaded += onLoaded;
        }
        SceneManager.LoadScene(path);
    }
    //异步加载 
    public void LoadSceneAsyn(string path, UnityAction func = null)
    {
        MonoManager.Instance().StartCoroutine(ReallyLoadSceneAsyn(path, func));
    }

    private IEnumerator ReallyLoadSceneAsyn(string path, UnityAction func = null)
    {
        AsyncOperation ao = SceneManager.LoadSceneAsync(path);

        while (!ao.isDone)
        {
            EventCenter.Instance().EventTrigger("进度条更新", ao.progress);
            // The loop ends as soon as isDone is true, so the final progress value is not
            // broadcast.
            yield return ao.progress;
        }

        func?.Invoke();
    }
}
