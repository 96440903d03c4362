/*
 * Serializable record of one room's buffered data: name, survival way, production, debris and
 * repair sections, and a list of upgrade entries.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RoomDatasBuffer
{
    [SerializeField] public string RoomName;
    [SerializeField] public string SurvivalWay;
    [SerializeField] public RoomProductionDatasBuffer Production;
    [SerializeField] public RoomDebrisDatasBuffer Debris;
    [SerializeField] public RoomRepairDatasBuffer Repair;
    [SerializeField] public List<RoomUpgradeDatasBuffer> Upgrade;
}
