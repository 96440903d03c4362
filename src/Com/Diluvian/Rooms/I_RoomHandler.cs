/*
 * A read-only description of a room type: its identity and visuals, what it yields and costs, its
 * build time and life for each upgrade index, its repair time and its debris.
 */
using Com.Diluvian.ResourceHandling;
using UnityEngine;

namespace Com.Diluvian.Rooms
{
    public interface I_RoomHandler
    {
        string GetName();
        Sprite GetUISprite();
        E_RoomType GetRoomType();
        E_SurvivalWayType GetSurvivalWay();
        I_ResourceHandler GetYield();
        E_ResourceType GetConstructionCost();
        int GetTimeToBuildDebug();
        Anima2D.SpriteMesh GetHat();
        int GetUpgrade_TimeToBuild(int upgradeIndex);
        int GetUpgrade_MaxLifePoint(int upgradeIndex);
        int GetRepair_TimeToRepair();
        I_ResourceHandler GetDebris_DebrisType();
    }
}
