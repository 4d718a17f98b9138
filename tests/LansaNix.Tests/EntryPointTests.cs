using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using LansaNix;
using Xunit;

namespace LansaNix.Tests
{
    public class EntryPointTests
    {
        [Fact]
        public void EveryEntryPointOf001IsExported()
        {
            Assembly binding = typeof(View).Assembly;
            IntPtr library = NativeLibrary.Load("LansaNix_Native", binding, null);
            string[] missing = binding.GetType("LansaNix.LansaNix_NativePINVOKE").GetMethods(BindingFlags.Static | BindingFlags.Public)
                .Select(m => m.GetCustomAttribute<DllImportAttribute>()).Where(a => a != null)
                .Select(a => a.EntryPoint).Where(e => !NativeLibrary.TryGetExport(library, e, out _)).ToArray();
            Assert.Empty(missing);
        }
    }
}
