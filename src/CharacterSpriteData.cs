/*
 * Holds a character's sprite-mesh lists keyed by body part, and per-hat-mesh position, rotation
 * and scale offsets in a dictionary that Unity can serialize. A part lookup scans the list for the
 * matching key.
 */
using System.Collections.Generic;
using UnityEngine;
using Anima2D;

[System.Serializable]
public class SpriteDatas
{
    [SerializeField]
    public E_CharacterPartType m_key;
    [SerializeField]
    public List<SpriteMesh> m_value = new List<SpriteMesh>();

    public SpriteDatas(E_CharacterPartType key, List<SpriteMesh> value)
    {
        m_key = key;
        m_value = value;
    }

}

[System.Serializable]
public class HatDatas
{
    [SerializeField]
    public Vector3 m_position;
    [SerializeField]
    public Quaternion m_rotation;
    [SerializeField]
    public Vector3 m_scale;
}

/// <summary>
/// A closed, non-generic subclass so Unity can serialize the dictionary as a field.
/// </summary>
[System.Serializable]
public class DictionaryHat_HatDatas : SerializableDictionary<SpriteMesh, HatDatas> { }

public class CharacterSpriteData : ScriptableObject
{
    [SerializeField]
    public E_SpeciesType m_characterSpecies;

    [SerializeField]
    public List<SpriteDatas> m_spriteDatas = new List<SpriteDatas>();

    [SerializeField]
    public DictionaryHat_HatDatas m_dictionaryHatType_HatDatas = new DictionaryHat_HatDatas();

    //This method isn't safe as inner list can be null
    public List<SpriteMesh> GetValueFormKey(E_CharacterPartType key)
    {
            for (int i = 0; i < m_spriteDatas.Count; i++)
            {
                if (m_spriteDatas[i].m_key == key)
                {
                    return m_spriteDatas[i].m_value;
                }
            }

        return null;
    }
}
