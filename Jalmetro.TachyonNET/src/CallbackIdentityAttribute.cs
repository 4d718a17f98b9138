using System;

namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///The callback id (field type of the common header) of a native callback struct. Callback and
    ///CallResult read it to know which native messages they receive.
    ///</summary>
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class, AllowMultiple = false)]
    public class CallbackIdentityAttribute : Attribute
    {
        public uint Identity { get; set; }

        public CallbackIdentityAttribute(uint callbackNum)
        {
            Identity = callbackNum;
        }
    }
}
