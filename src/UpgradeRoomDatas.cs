/*
 * Serializable record of one upgrade level's cost type, build time, required resource level and
 * maximum life points.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeRoomDatas
{
    [SerializeField] public E_ResourceType m_upgradeCost;
    [SerializeField] public int m_timeToBuild;
    [SerializeField] public int m_levelResourceRequested;
    [SerializeField] public int m_maxLifePoint;
}
