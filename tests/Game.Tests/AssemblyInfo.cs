using Xunit;

// The engine stand-in is one global state (one set of scenes, one frame loop): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
