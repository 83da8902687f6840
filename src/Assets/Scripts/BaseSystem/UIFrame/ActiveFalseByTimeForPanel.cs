/*
 * While the BasePanel on the same object reports `show`, adds up elapsed time and calls Hide once
 * `_time` seconds have passed; the timer resets only on enable.
 */
using UnityEngine;

public class ActiveFalseByTimeForPanel : MonoBehaviour
{
    public float _time;
    float time;
    BasePanel panel;
    private void OnEnable()
    {
        time = 0;
        panel = GetComponent<BasePanel>();

    }
    private void Update()
    {
        if (panel.show)
        {
            time += Time.deltaTime;
            if (time >= _time)
            {
                panel.Hide();
            }
        }
    }
}
