using UnityEngine;

namespace OffworldInterfaces
{
    /// <summary>
    /// Read-only view of a colony module.
    /// </summary>
    public interface IModuleClient
    {
        int getResourceConsumed(ResourceType eResource);
        int getWholeResourceConsumed(ResourceType eResource);

        int getID();
        ModuleType getType();
        ITileClient tileClient();
        Vector3 getWorldPosition();
    }
}
