/*
 * Applies a hat mesh to a character's hat renderer and positions it using per-hat offsets from a
 * CharacterSpriteData asset. In the editor, validation sets the frame of each active
 * SpriteAnimationSwitcher on this object or its children back to 0, and fills in a missing
 * Animator reference.
 */
using UnityEngine;
using Anima2D;


[RequireComponent(typeof(Animator))]
public class CharacterSkinner : MonoBehaviour
{
    [SerializeField]
    public CharacterSpriteData datas;

    [SerializeField]
    private SpriteMeshInstance m_hatRenderer;

    [SerializeField]
    private Animator m_Animator;
    public SpriteMeshInstance HatRenderer => m_hatRenderer;

    public Animator Animator => m_Animator;

    /// <summary>
    /// The mesh is assigned even when no offsets are stored for it. Passing null clears the hat and
    /// leaves the renderer's transform unchanged.
    /// </summary>
    public void SetHat(SpriteMesh hat = null)
    {
        m_hatRenderer.spriteMesh = hat;
        if (hat != null && datas.m_dictionaryHatType_HatDatas.Count > 0)
        {
            if (datas.m_dictionaryHatType_HatDatas.ContainsKey(hat))
            {
                m_hatRenderer.transform.localPosition = datas.m_dictionaryHatType_HatDatas[hat].m_position;
                m_hatRenderer.transform.localRotation = datas.m_dictionaryHatType_HatDatas[hat].m_rotation;
                m_hatRenderer.transform.localScale = datas.m_dictionaryHatType_HatDatas[hat].m_scale;
            }
        }
    }

    //Character Editor
    void OnValidate()
    {
        foreach (var item in GetComponentsInChildren<SpriteAnimationSwitcher>())
        {
            item.m_frame = 0;
        }

        if (m_Animator == null)
        {
            m_Animator = GetComponent<Animator>();
        }
    }

}
