/*
 * Client-side entry point for game events, whose only member registers an IGameEventListener.
 */
namespace OffworldInterfaces
{
    public interface IGameEventsClient
    {
        void addGameEventListener(IGameEventListener gameEventListener);
    }
}
