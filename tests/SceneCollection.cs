using Xunit;

// The engine's scene is one per process: tests that use it run one after another.
[CollectionDefinition("Scene", DisableParallelization = true)]
public class SceneCollection
{
}
