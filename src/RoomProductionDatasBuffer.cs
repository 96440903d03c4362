/*
 * Serializable record of a construction cost name and a yield name.
 */
using UnityEngine;

[System.Serializable]
public class RoomProductionDatasBuffer
{
    [SerializeField] public string ConstructionCost;
    [SerializeField] public string Yield;
}
