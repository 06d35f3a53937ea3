using Xunit;

// The product keeps its connection and logs in static state, and the tests drive modal windows
// on one thread: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
