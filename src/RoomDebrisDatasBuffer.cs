/*
 * Serializable record of a debris type name and its quantity.
 */
using UnityEngine;

[System.Serializable]
public class RoomDebrisDatasBuffer
{
    [SerializeField] public string DebrisType;
    [SerializeField] public int Quantity;
}
