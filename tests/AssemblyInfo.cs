// The game's state is static (config tables, the engine stand-in's scene), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
