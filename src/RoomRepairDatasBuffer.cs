/*
 * Serializable record of a repair cost name, repair time and required resource level.
 */
using UnityEngine;

[System.Serializable]
public class RoomRepairDatasBuffer
{
    [SerializeField] public string RepairCost;
    [SerializeField] public int TimeToRepair;
    [SerializeField] public int LevelResourceRequested;
}
