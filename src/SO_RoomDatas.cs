/*
 * Asset that describes a room type and serves I_RoomHandler from nested serialized records.
 * Production gives the yield and construction cost. Repair gives the cost, time and required
 * level. Debris gives the resource and quantity. The upgrade list gives the per-level cost, build
 * time, required level and maximum life points. Every getter only reads fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Com.Diluvian.Rooms;
using Com.Diluvian.ResourceHandling;

[System.Serializable]
public class SO_RoomDatas : ScriptableObject, I_RoomHandler
{
    [SerializeField] private E_RoomType m_roomName;
    [SerializeField] private E_SurvivalWayType m_survivalWay;
    [SerializeField] private ProductionRoomDatas m_productionDatas = new ProductionRoomDatas();
    [SerializeField] private DebrisRoomDatas m_debrisDatas = new DebrisRoomDatas();
    [SerializeField] private RepairRoomDatas m_repairDatas =  new RepairRoomDatas();
    /// <summary>
    /// Indexed by upgrade level; the upgrade getters index into it directly.
    /// </summary>
    [SerializeField] private List<UpgradeRoomDatas> m_upgradeDatas = new List<UpgradeRoomDatas>();
    [SerializeField] private Sprite m_spriteIconOutside;
    [SerializeField] private Anima2D.SpriteMesh m_hat;

    #region I_RoomHandler methods

    public string GetName() {
        // Concatenating with a string turns the enum into its name, e.g. Hangar gives "Hangar".
        return "" + m_roomName;
    }
    public Sprite GetUISprite() {
        return m_spriteIconOutside;
    }
    public E_RoomType GetRoomType() {
        return m_roomName;
    }
    public E_SurvivalWayType GetSurvivalWay() {
        return m_survivalWay;
    }
    public I_ResourceHandler GetYield() {
        return m_productionDatas.m_yield;
    }
    public E_ResourceType GetConstructionCost() {
        return m_productionDatas.m_constructionCost;
    }
    public int GetTimeToBuildDebug() {
        // Reads the first upgrade entry, so the list needs at least one.
        return m_upgradeDatas[0].m_timeToBuild;
    }
    public Anima2D.SpriteMesh GetHat() {
        return m_hat;
    }

    public E_ResourceType GetUpgrade_ConstructionCost(int upgradeIndex)
    {
	    // The index must fall inside the upgrade list; 0 is the first entry.
	    return m_upgradeDatas[upgradeIndex].m_upgradeCost;
    }

    public int GetUpgrade_TimeToBuild(int upgradeIndex)
    {
	    return m_upgradeDatas[upgradeIndex].m_timeToBuild;
    }

    public int GetUpgrade_LevelResourceRequested(int upgradeIndex)
    {
	    return m_upgradeDatas[upgradeIndex].m_levelResourceRequested;
    }

    public int GetUpgrade_MaxLifePoint(int upgradeIndex)
    {
	    return m_upgradeDatas[upgradeIndex].m_maxLifePoint;
    }

    public E_ResourceType GetRepair_RepairCost()
    {
	    return m_repairDatas.m_repairCost;
    }

    public int GetRepair_TimeToRepair()
    {
	    return m_repairDatas.m_timeToRepair;
    }

    public int GetRepair_LeveResourceRequested()
    {
	    return m_repairDatas.m_levelResourceRequested;
    }

    public I_ResourceHandler GetDebris_DebrisType()
    {
	    return m_debrisDatas.m_debrisYield;
    }

    public int GetDebris_Quantity()
    {
	    return m_debrisDatas.m_quantity;
    }

    #endregion
}
