using System;
using System.Reflection;
using System.Runtime.InteropServices;
using LansaNix;

namespace LansaNix.Tests
{
    /// <summary>
    /// The test-only entry points of the renderer stand-in (stubs/LansaNix_Native), which the program
    /// never calls: a factory behind the licence check, the page's part in a binding, and the events
    /// C# triggered on a page. Views are addressed by View.GetId().
    /// </summary>
    internal static class NativeStandIn
    {
        [DllImport("LansaNix_Native")]
        static extern IntPtr LansaNixStub_CreateFactoryForTests();

        /// <summary>The loaded page calls name with a JSON array of arguments: handlers run, 0 none, -1 a handler failed.</summary>
        [DllImport("LansaNix_Native")]
        internal static extern int LansaNixStub_CallBound(uint viewId, string name, string jsonArgs);

        [DllImport("LansaNix_Native")]
        internal static extern string LansaNixStub_LastEvent(uint viewId, string name);

        /// <summary>
        /// The factory the licence check would have given, wrapped as 001 wraps the one from
        /// InitializeLansaNix (not owned).
        /// </summary>
        internal static ViewContextFactory Factory()
        {
            return (ViewContextFactory)Activator.CreateInstance(typeof(ViewContextFactory), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { LansaNixStub_CreateFactoryForTests(), false }, null);
        }

        /// <summary>A view of the page, created and loaded by one Update of a new context.</summary>
        internal static View Open(string page, ViewListener listener)
        {
            ViewContext context = Factory().CreateViewContext();
            View view = null;
            listener.ViewCreated += created => view = created;
            using (ViewInfo info = new ViewInfo { Width = 1280, Height = 720 })
                context.CreateView(info, page, listener);
            context.Update();
            return view;
        }
    }
}
