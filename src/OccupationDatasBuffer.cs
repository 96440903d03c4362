/*
 * Serializable record of an occupation name and its room names.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class OccupationDatasBuffer
{
    [SerializeField] public string OccupationName;
    [SerializeField] public List<string> Rooms;
}
