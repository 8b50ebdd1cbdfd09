using UnityEngine;
using Xunit;

// The engine is one scene for the whole process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests
{
	[Fact]
	public void RotateThisTurnsNinetyDegreesAboutItsOwnXInOneSecond()
	{
		EngineHost.Reset();
		var cube = new GameObject("cube", typeof(FS_rotateThis));
		cube.transform.rotation = Quaternion.Euler(0, 90, 0);
		EngineHost.Run(1);
		Assert.True(Quaternion.Angle(cube.transform.rotation, Quaternion.Euler(0, 90, 0) * Quaternion.Euler(90, 0, 0)) < 0.1f);
		Assert.Equal(0, EngineHost.Errors);
	}
}
