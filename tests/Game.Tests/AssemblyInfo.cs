using Xunit;

// The game keeps its application, engine loop and Steam session in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
