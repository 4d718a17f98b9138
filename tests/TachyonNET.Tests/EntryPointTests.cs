using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Jalmetro.TachyonNET;
using Xunit;

namespace TachyonNET.Tests
{
    public class EntryPointTests
    {
        [Fact]
        public void EveryEntryPointOf003IsExported()
        {
            Assembly binding = typeof(Tachyon).Assembly;
            IntPtr library = NativeLibrary.Load("tachyon_api", binding, null);
            string[] missing = binding.GetType("Jalmetro.TachyonNET.NativeInterop").GetMethods(BindingFlags.Static | BindingFlags.Public)
                .Select(m => m.GetCustomAttribute<DllImportAttribute>()).Where(a => a != null)
                .Select(a => a.EntryPoint).Where(e => !NativeLibrary.TryGetExport(library, e, out _)).ToArray();
            Assert.Empty(missing);
        }
    }
}
