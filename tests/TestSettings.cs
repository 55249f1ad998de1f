using Xunit;

// The tests start real programs, ports and network namespaces, and several of them wait on timings
// (discovery windows, named events), so the collections run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
