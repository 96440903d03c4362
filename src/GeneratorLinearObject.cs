/*
 * Spawns pooled objects that drift horizontally. Start places a random number of them at random
 * positions within the bounds. Update then spawns one at the generator's own x each time a random
 * wait runs out. Subclasses supply the object through ObjectToGenrate. GenerateObject resets the
 * timer, picks a sprite and a speed, places the object and calls Init on its LinearObject, which
 * then moves it and clips it at the horizontal bounds.
 */
using UnityEngine;

public class GeneratorLinearObject : MonoBehaviour
{
    [SerializeField] public E_HandledBoundariesType m_boundaries2Direction;
    [SerializeField] public E_HandledBoundariesType m_boundaries1Direction = E_HandledBoundariesType.YZ;

    [SerializeField] public bool m_canDisplayBoundaries1 = true;

    [SerializeField] public Vector2 m_sizeBoundariesHorizontal;
    [SerializeField] public Vector2 m_sizeBoundariesVertical;
    [SerializeField] public Vector2 m_sizeBoundariesDepth;

    [SerializeField] protected string m_sortingLayer;
    [SerializeField] protected int m_sortingOrder;
    [SerializeField] protected SO_SpriteBank m_bank;

    /// <summary>
    /// Range for the starting count, e.g. (2,5) rounds a random float between 2 and 5 to a whole
    /// number from 2 to 5.
    /// </summary>
    [SerializeField] protected Vector2 m_numberCloudToSpawnOnStart = Vector3.one;
    [SerializeField] protected Vector2 m_speed;
    /// <summary>
    /// Range of seconds to wait between spawns; a new wait is drawn on every spawn.
    /// </summary>
    [SerializeField] protected Vector2 m_duration;
    [SerializeField] protected E_Direction m_direction = E_Direction.Left;
    [SerializeField] protected Vector2 m_scale = Vector3.one;

    protected float m_elapsedTime;
    protected float m_durationToWait;

    protected Sprite m_randomSprite;
    protected float m_randomSpeed;

    protected GameObject m_objectGenerated;

    protected void Start()
    {
        int numberOfGeneration = Mathf.RoundToInt(Random.Range(m_numberCloudToSpawnOnStart.x, m_numberCloudToSpawnOnStart.y));

        for (int i = 0; i < numberOfGeneration; i++)
        {
            // Randomized x spreads the starting objects across the whole horizontal range instead
            // of stacking them at the generator.
            GenerateObject(GetRandomPos(true));
        }

        m_speedGenerator = numberOfGeneration;
    }

    float m_speedGenerator;
    float duration;
    bool canActiveGenerator;
    protected virtual void Update()
    {
        m_elapsedTime += Time.deltaTime;

        if (m_elapsedTime >= m_durationToWait)
        {
            // Without randomizing, the object starts at the generator's x with a random y and
            // depth.
            GenerateObject(GetRandomPos());
        }

        if (canActiveGenerator)
        {
            m_speedGenerator += Mathf.Sin(m_speedGenerator * m_randomSpeed);
            this.transform.position = GetRandomPos(true);

            ObjectToGenrate();

        }
    }

    protected virtual Vector3 GetRandomPos(bool randomizePos = false)
    {
        return new Vector3(
            randomizePos ? Random.Range(m_sizeBoundariesHorizontal.x, m_sizeBoundariesHorizontal.y) : this.transform.position.x,
            Random.Range(m_sizeBoundariesVertical.x, m_sizeBoundariesVertical.y),
            Random.Range(m_sizeBoundariesDepth.x, m_sizeBoundariesDepth.y)
        );
    }

    protected virtual void GenerateObject(Vector3 newPosition)
    {
        m_elapsedTime = 0;
        // The next wait is drawn before spawning, e.g. a range of (3,8) gives the next spawn 3 to
        // 8 seconds from now.
        m_durationToWait = Random.Range(m_duration.x, m_duration.y);

        // The subclass supplies the object; the base version returns null.
        m_objectGenerated = ObjectToGenrate();

        // The integer Random.Range excludes its upper bound, so the index runs from 0 to Count −
        // 1, and the bank needs at least one sprite.
        m_randomSprite = m_bank.sprites[Random.Range(0, m_bank.sprites.Count)];
        m_randomSpeed = Random.Range(m_speed.x, m_speed.y);

        m_objectGenerated.transform.position = newPosition;
        // The horizontal spawn bounds double as the clip range, so each object disposes itself
        // after it leaves them.
        m_objectGenerated.GetComponent<LinearObject>().Init(m_sortingLayer, m_sortingOrder, m_randomSprite, m_randomSpeed, m_direction, m_sizeBoundariesHorizontal);
    }

    protected virtual GameObject ObjectToGenrate()
    {
        return null;
    }
}
