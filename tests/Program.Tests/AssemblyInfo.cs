using Xunit;

// The program keeps its state in statics (settings, managers, the engine): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
