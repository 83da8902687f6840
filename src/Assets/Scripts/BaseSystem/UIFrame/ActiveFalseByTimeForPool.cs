/*
 * After `_time` seconds active, hands the object back to PoolManager under the path given to Init.
 * If Init was never called, it simply deactivates the object instead; the timer restarts on each
 * enable.
 */
using UnityEngine;

public class ActiveFalseByTimeForPool : MonoBehaviour
{
    public float _time;
    float time;
    string path;
    private void OnEnable()
    {
        time = 0;
    }
    public void Init(string path)
    {
        this.path = path;
    }
    private void Update()
    {
        if (this.gameObject.activeSelf)
        {
            time += Time.deltaTime;
            if (time >= _time)
            {
                if (path != null)
                {
                    PoolManager.Instance().SaveGameObject(path, gameObject);
                }else
                    this.gameObject.SetActive(false);

                time = 0f;
            }
        }
    }
}
