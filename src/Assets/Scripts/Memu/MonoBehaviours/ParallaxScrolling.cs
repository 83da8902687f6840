/*
 * Scrolls this object along x or y at speed units per second and recycles its backgrounds so the
 * strip keeps going. Each time the travel passes another multiple of length, the first background
 * is placed one length beyond the last and moved to the end of the list, and count grows so the
 * next threshold is one multiple further.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParallaxScrolling : MonoBehaviour
{
    public List<GameObject> backgrounds;
    /// <summary>
    /// Keeps the Inspector speed from Awake so ParallaxScrollingController can restore it after
    /// changing speed.
    /// </summary>
    public float initSpeed;
    public float speed = 5;
    public Vector3 length;
    private int count = 1;
    public bool horizental = true;
    void Awake()
    {
        initSpeed = speed;
    }
    void FixedUpdate()
    {
        if (horizental){
            transform.localPosition += (new Vector3(speed, 0, 0)) * Time.deltaTime; // * Time.deltaTime 使运动不受帧率影响
        }else{
            transform.localPosition += (new Vector3(0, speed, 0)) * Time.deltaTime;
        }
        if (horizental){
            // Example: length.x 20 and speed -5 wrap first below -20, then count is 2 and the next
            // wrap waits for -40. backgrounds needs at least one entry, or index 0 throws.
            if (transform.localPosition.x < -length.x*count)
            {
                count++;
                backgrounds[0].transform.localPosition = backgrounds[backgrounds.Count - 1].transform.localPosition + length;
                backgrounds.Add(backgrounds[0]);
                backgrounds.RemoveAt(0);
            }
            else if (transform.localPosition.x > length.x*count)
            {
                count++;
                backgrounds[0].transform.localPosition = backgrounds[backgrounds.Count - 1].transform.localPosition - length;
                backgrounds.Add(backgrounds[0]);
                backgrounds.RemoveAt(0);
            }
        }else if(!horizental){
            if (transform.localPosition.y < -length.y*count)
            {
                count++;
                backgrounds[0].transform.localPosition = backgrounds[backgrounds.Count - 1].transform.localPosition + length;
                backgrounds.Add(backgrounds[0]);
                backgrounds.RemoveAt(0);
            }
            else if (transform.localPosition.y > length.y*count)
            {
                count++;
                backgrounds[0].transform.localPosition = backgrounds[backgrounds.Count - 1].transform.localPosition - length;
                backgrounds.Add(backgrounds[0]);
                backgrounds.RemoveAt(0);
            }
        }

    }
}
