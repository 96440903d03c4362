/*
 * Asset that describes a resource and serves its type, visual and level through I_ResourceHandler.
 * Its current value is the level itself, and both consume calls only raise OnConsumatedEntirely.
 */
using System;
using UnityEngine;
using Com.Diluvian.ResourceHandling;

[System.Serializable]
public class SO_ResourceDatas : ScriptableObject, I_ResourceHandler
{
    [SerializeField] private string m_resourceName;
    [SerializeField] private E_ResourceType m_resourceType;
    [SerializeField] private int m_level;

    [SerializeField] private Sprite m_visual;

    /// <summary>
    /// Raised by either consume call; the asset's fields stay unchanged.
    /// </summary>
    public event Action OnConsumatedEntirely;

    #region I_ResourceHandler methods

    public E_ResourceType GetResourceType()
    {
        return m_resourceType;
    }

    public Sprite GetVisual()
    {
        return m_visual;
    }

    public int GetLevel()
    {
        return m_level;
    }

    public int GetValueCurrent()
    {
        return m_level;
    }

    public void Consumate()
    {
        // The null check makes the call do nothing when there are no subscribers.
        if (OnConsumatedEntirely != null)
            OnConsumatedEntirely();
    }

    public void ConsumateEntierly()
    {
        if (OnConsumatedEntirely != null)
            OnConsumatedEntirely();
    }

    #endregion

}
