/*
 * Serializable record of a room's repair cost type, repair time and required resource level.
 */
using UnityEngine;

[System.Serializable]
public class RepairRoomDatas
{
    [SerializeField] public E_ResourceType m_repairCost;
    [SerializeField] public int m_timeToRepair;
    [SerializeField] public int m_levelResourceRequested;
}
