/*
 * Stores hierarchy display data in two Unity-serializable dictionaries. One maps int keys to a
 * depth and a last-in-hierarchy flag, and the other maps GameObjects to font-color and icon
 * settings with color and icon indices. The dictionaries are public fields with no behavior around
 * them.
 */
using UnityEngine;

[System.Serializable]
public class Hierarchy_SceneObjectData
{
    /// <summary>
    /// Enfant direct de l'objet du dictionnaire
    /// </summary>
    public int m_depth;
    public bool m_isLastInHierarchy = false;
}

[System.Serializable]
public class Hierarchy_SceneObjectUpdated
{
    public GameObject m_obj;
    public bool m_canColorFont = false;
    public int m_indexColor = 10;
    public int m_indexIcon = 17;

    /// <summary>
    /// Only the object and color index are set here. m_canColorFont stays false and m_indexIcon
    /// stays 17.
    /// </summary>
    public Hierarchy_SceneObjectUpdated(GameObject obj, int indexColor = 10)
    {
        this.m_obj = obj;
        this.m_indexColor = indexColor;
    }
}

[System.Serializable]
public class DictionaryInstanceData : SerializableDictionary<int, Hierarchy_SceneObjectData> { }
[System.Serializable]
public class DictionaryInstanceDataModified : SerializableDictionary<GameObject, Hierarchy_SceneObjectUpdated> { }

public class HierarchyManager : MonoBehaviour
{
    [SerializeField]
    public DictionaryInstanceData m_dictionaryInstanceDatas = new DictionaryInstanceData();

    [SerializeField]
    public DictionaryInstanceDataModified m_dictionaryInstanceDatasModified = new DictionaryInstanceDataModified();
}
