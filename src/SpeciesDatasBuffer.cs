/*
 * Serializable record pairing a species with its survival way.
 */
using UnityEngine;

[System.Serializable]
public class SpeciesDatasBuffer
{
    [SerializeField] public string Species;
    [SerializeField] public string SurvivalWay;
}
