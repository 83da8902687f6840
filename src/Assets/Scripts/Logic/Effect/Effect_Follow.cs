/*
 * Keeps this object's first child on a target's position every frame once Init supplies the
 * target, and destroys the whole object once the target is gone.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Utils;

public class Effect_Follow : MonoBehaviour
{
    private Transform target;

    private Transform child;

    public void Init(Transform target)
    {
        this.target = target;

        if (child == null)
        {
            child = transform.GetChild(0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(child != null && target != null)
        {
            child.position = target.transform.position;
        }
        else //目标消失了则自身删除
        {
            // A missing child alone does nothing; only a lost target removes the object.
            if (target == null)
            {
                Destroy(gameObject);
            }
        }
    }
}
