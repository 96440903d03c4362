/*
 * Serializable root that groups lists of buffered game data records by category, some as record
 * classes and some as plain string lists.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GlobalDatasBuffer
{
    [SerializeField] public List<OccupationDatasBuffer> OccupationDatas;
    [SerializeField] public List<RoomDatasBuffer> RoomDatas;
    [SerializeField] public List<SpeciesDatasBuffer> SpeciesDatas;
    [SerializeField] public List<SurvivalWayDatasBuffer> SurvivalWayDatas;
    [SerializeField] public List<ResourceDatasBuffer> ResourceDatas;
    [SerializeField] public List<string> ResourceTypeDatas;
    [SerializeField] public List<string> DayCycleDatas;
    [SerializeField] public List<string> EmoteDatas;
}
