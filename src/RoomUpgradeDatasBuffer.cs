/*
 * Serializable record of an upgrade's cost name, build time, required resource level and life
 * points.
 */
using UnityEngine;

[System.Serializable]
public class RoomUpgradeDatasBuffer
{
    [SerializeField] public string UpgradeCost;
    [SerializeField] public int TimeToBuild;
    [SerializeField] public int LevelResourceRequested;
    [SerializeField] public int LifePoint;
}
