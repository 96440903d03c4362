/*
 * Thunder effect that returns its pooled parent to the pool when its animation ends.
 */
using UnityEngine;

public class Thunder : LinearObject
{
    void Start()
    {

    }

    public void OnEndAnimation()
    {
        this.transform.parent.GetComponent<PoolObject>().DisposeObject();
    }
}
