/*
 * Supplies pooled clouds parented to the generator, each with a uniform scale drawn from the scale
 * range.
 */
using UnityEngine;

public class CloudGenerator : GeneratorLinearObject
{
    protected override GameObject ObjectToGenrate()
    {
        return PoolManager.Instance.ReuseObject(E_PoolEnum.Cloud, transform.position, Quaternion.identity,
            Random.Range(m_scale.x, m_scale.y) * Vector3.one,
            this.transform);
    }
}
