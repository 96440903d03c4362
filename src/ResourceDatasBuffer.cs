/*
 * Serializable record of a resource's level, name and type name.
 */
using UnityEngine;

[System.Serializable]
public class ResourceDatasBuffer
{
    [SerializeField] public int Level;
    [SerializeField] public string ResourceName;
    [SerializeField] public string ResourceType;
}
