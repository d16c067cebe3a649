using Xunit;

// The library keeps its state in statics (the log store, the details settings, Log's flags), so
// the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
