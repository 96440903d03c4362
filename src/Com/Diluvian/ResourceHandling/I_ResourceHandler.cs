/*
 * Gives a resource's level, type, sprite and current value, and a call that consumes all of it.
 */
using UnityEngine;

namespace Com.Diluvian.ResourceHandling
{
    public interface I_ResourceHandler
    {
        int GetLevel();
        E_ResourceType GetResourceType();
        Sprite GetVisual();
        int GetValueCurrent();
        void ConsumateEntierly();
    }
}
