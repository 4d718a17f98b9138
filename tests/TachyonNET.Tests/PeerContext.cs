using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace TachyonNET.Tests
{
    /// <summary>
    /// A load context with its own copy of 003 and of this assembly, whose DllImport("tachyon_api")
    /// binds to its own copy of the native library: one more client of the service in this process.
    /// </summary>
    public class PeerContext : AssemblyLoadContext
    {
        readonly IntPtr mLibrary;

        /// <summary>
        /// The library is loaded here, so the file may be deleted once this returns.
        /// </summary>
        public PeerContext(string library) : base("peer:" + library)
        {
            mLibrary = LoadUnmanagedDllFromPath(library);
        }

        protected override Assembly Load(AssemblyName name)
        {
            if (name.Name == "Jalmetro.TachyonNET" || name.Name == typeof(Peer).Assembly.GetName().Name)
            {
                return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
            }
            return null;
        }

        protected override IntPtr LoadUnmanagedDll(string name)
        {
            return name == "tachyon_api" ? mLibrary : IntPtr.Zero;
        }
    }
}
