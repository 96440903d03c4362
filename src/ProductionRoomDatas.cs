/*
 * Serializable record of a room's construction cost type and its produced resource.
 */
using UnityEngine;

[System.Serializable]
public class ProductionRoomDatas
{
    [SerializeField] public E_ResourceType m_constructionCost;
    [SerializeField] public SO_ResourceDatas m_yield;
}
