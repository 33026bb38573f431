using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    public JobTests() => Scene.Build();

    [Fact]
    public void Cameras()
    {
        Program.Run("press RightArrow");
        Assert.True(Engine.Find("Camera1").GetComponent<Camera>().enabled);
    }
}
