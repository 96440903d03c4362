using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pools PoolManager fills; keep the list in E_PoolEnum order.
/// </summary>
[CreateAssetMenu(menuName = "Datas/PoolData")]
public class SO_PoolData : ScriptableObject
{
    public List<PoolData> m_datas = new List<PoolData>();
}
