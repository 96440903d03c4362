/*
 * Serializable pair of a debris resource and its quantity for room data.
 */
using UnityEngine;

[System.Serializable]
public class DebrisRoomDatas
{
    [SerializeField] public SO_ResourceDatas m_debrisYield;
    [SerializeField] public int m_quantity;
}
