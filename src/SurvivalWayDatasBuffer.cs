/*
 * Serializable record pairing an affected room with a survival way.
 */
using UnityEngine;

[System.Serializable]
public class SurvivalWayDatasBuffer
{
    [SerializeField] public string RoomAffected;
    [SerializeField] public string SurvivalWay;
}
