using System;
using System.Reflection;
using System.Runtime.InteropServices;
using LansaNix;

// The renderer stand-in's test-only entries (stubs/LansaNix_Native), which the program never calls: a factory that
// puts LansaNixSystem behind the licence check, the page's calls to what the game bound, and the events the game
// triggered on a page. Views are addressed by View.GetId().
internal static class RendererStandIn
{
	[DllImport("LansaNix_Native")]
	static extern IntPtr LansaNixStub_CreateFactoryForTests();

	// handlers run; 0 none (nothing bound under the name, or no such view); -1 a handler failed
	[DllImport("LansaNix_Native", EntryPoint = "LansaNixStub_CallBound")]
	public static extern int CallBound(uint viewId, string name, string jsonArgs);

	// the JSON array of the last event `name` triggered on the view's page, or null
	[DllImport("LansaNix_Native", EntryPoint = "LansaNixStub_LastEvent")]
	public static extern string LastEvent(uint viewId, string name);

	// the factory InitializeLansaNix would have given, wrapped as 001 wraps that one (internal constructor, not owned)
	public static void GiveFactory()
	{
		LansaNixSystem.SetFactoryForTests((ViewContextFactory)Activator.CreateInstance(typeof(ViewContextFactory),
			BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { LansaNixStub_CreateFactoryForTests(), false }, null));
	}

	// back to the licence check (the factory is process-wide and outlives a test)
	public static void TakeFactory()
	{
		LansaNixSystem.SetFactoryForTests(null);
	}
}
