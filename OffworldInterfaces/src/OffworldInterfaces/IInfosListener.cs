/*
 * Single-callback interface registered through IInfos.AddListener; OnInfosLoaded takes no
 * arguments and returns nothing.
 */
namespace OffworldInterfaces
{
    public interface IInfosListener
    {
        void OnInfosLoaded();
    }
}
