namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///A managed class over a native callback struct T. Callback and CallResult create it with its
    ///parameterless constructor and hand it the struct read from native memory.
    ///</summary>
    public interface ICallWraper<T>
    {
        void Wrap(T wrapee);
    }
}
