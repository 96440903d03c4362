using Com.Diluvian.ResourceHandling;
using UnityEngine;

/// <summary>
/// Hands out resource items from their pool.
/// </summary>
public static class ResourcesManager
{
    public static ResourceItem CreateResource(I_ResourceHandler resource)
    {
        ResourceItem item = PoolManager.Instance.ReuseObject(E_PoolEnum.ResourceItem).GetComponent<ResourceItem>();
        item.SetData(resource);
        return item;
    }
}
