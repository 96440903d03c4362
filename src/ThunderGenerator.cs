/*
 * Spawns pooled thunder effects. Unlike the base generator, it places each strike at a random x,
 * initialises the LinearObject on the effect's first child, and starts a bloom fade on every
 * strike. Pressing T spawns one as well.
 */
using UnityEngine;

public class ThunderGenerator : GeneratorLinearObject
{
    protected override void GenerateObject(Vector3 newPosition)
    {
        m_elapsedTime = 0;
        m_durationToWait = Random.Range(m_duration.x, m_duration.y);

        m_objectGenerated = ObjectToGenrate();

        m_objectGenerated.transform.position = newPosition;
        // The LinearObject sits on the first child, and Thunder disposes of the parent when its
        // animation ends.
        m_objectGenerated.transform.GetChild(0).GetComponent<LinearObject>().Init(m_sortingLayer, m_sortingOrder, m_randomSprite, m_randomSpeed, m_direction, m_sizeBoundariesHorizontal);
        EffectManager.Instance.OtherEffectsManager.BloomFader();
    }

    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.T))
        {
            // The extra strike also resets the spawn timer through GenerateObject.
            GenerateObject(GetRandomPos());
        }
    }

    protected override Vector3 GetRandomPos(bool randomizePos = false)
    {
        // Y is random only on the initial placement and otherwise stays at the generator's height,
        // while x is always random across the horizontal bounds.
        float positionY = randomizePos ? Random.Range(m_sizeBoundariesVertical.x, m_sizeBoundariesVertical.y) : this.transform.position.y;
        return new Vector3(
            Random.Range(m_sizeBoundariesHorizontal.x, m_sizeBoundariesHorizontal.y),
            positionY,
            Random.Range(m_sizeBoundariesDepth.x, m_sizeBoundariesDepth.y)
        );
    }

    protected override GameObject ObjectToGenrate()
    {
        return PoolManager.Instance.ReuseObject(E_PoolEnum.FX_Thunder, transform.position, Quaternion.identity,
            Random.Range(m_scale.x, m_scale.y) * Vector3.one,
            this.transform);
    }
}
