/*
 * Moves a sprite horizontally at a constant speed and returns it to its pool once its x leaves the
 * clip range. Init must run first to set the sprite, sorting, speed, direction and range.
 */
using UnityEngine;

public class LinearObject : MonoBehaviour
{
    [SerializeField] private SpriteRenderer m_spriteRenderer;
    [SerializeField] protected PoolObject m_poolObject;
    private float m_speed;
    private E_Direction m_direction;

    [SerializeField, HideInInspector] protected Vector2 m_boundariesHorizontalClip;

    public virtual void Init(string sortingLayer, int sortingOrder, Sprite sprite,
        float speed, E_Direction direction, Vector2 boundariesHorizontalClip)
    {
        m_spriteRenderer.sortingLayerName = sortingLayer;
        m_spriteRenderer.sortingOrder = sortingOrder;
        m_spriteRenderer.sprite = sprite;
        m_direction = direction;
        m_boundariesHorizontalClip = boundariesHorizontalClip;
        m_speed = speed;
    }

    protected virtual void Update()
    {
        if (transform.position.x < m_boundariesHorizontalClip.x || transform.position.x > m_boundariesHorizontalClip.y)
        {
            // Disposing does not end this frame's update, so the move below still runs once.
            m_poolObject.DisposeObject();
        }

        // The direction's integer value multiplies the step, so its sign sets left or right.
        transform.position += Vector3.right * m_speed * Time.deltaTime * (int)m_direction;
    }
}
