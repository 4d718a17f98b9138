namespace OffworldInterfaces
{
    /// <summary>
    /// A group of connected tiles, kept on the server only.
    /// </summary>
    public interface ITileGroupServer
    {
        int getID();
    }
}
