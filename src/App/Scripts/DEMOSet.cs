/*
 * Keeps this object active only in demo builds, decided once when it wakes.
 */
using UnityEngine;

public class DEMOSet : MonoBehaviour
{
    private void Awake()
    {
        if(Define.demo)
        {
            gameObject.SetActive(true);
        }
        else     
        {
            gameObject.SetActive(false);
        }
    }
}
