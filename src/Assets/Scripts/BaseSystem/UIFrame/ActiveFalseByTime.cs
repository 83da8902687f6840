/*
 * Deactivates its own GameObject after it has been active for `_time` seconds; each time it is
 * enabled, the timer restarts from zero.
 */
using UnityEngine;

public class ActiveFalseByTime : MonoBehaviour
{
    public float _time;
    float time;
    private void OnEnable()
    {
        time = 0;
    }
    private void Update()
    {
        if (this.gameObject.activeSelf)
        {
            time += Time.deltaTime;
            if(time >= _time)
            {
                this.gameObject.SetActive(false);
                time = 0f;
            }
        }
    }
}
