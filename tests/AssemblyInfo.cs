// The engine stand-in is one static world: tests run one at a time, each on a fresh world.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
