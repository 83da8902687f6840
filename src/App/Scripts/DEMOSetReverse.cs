/*
 * The inverse toggle: keeps this object active only when Define.demo is false.
 */
using UnityEngine;

public class DEMOSetReverse : MonoBehaviour
{
    private void Awake()
    {
        if(Define.demo)
        {
            gameObject.SetActive(false);
        }
        else     
        {
            gameObject.SetActive(true);
        }
    }
}
