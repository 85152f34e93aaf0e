using UnityEngine;
using Xunit;

// The game keeps state in statics: no test runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BallisticTests {
	[Fact]
	public void WorkedExampleGivesBothLaunchAngles() {
		Ballistic ballistic = new GameObject("Gun").AddComponent<Ballistic>();
		ballistic.gunParent = new GameObject("GunParent").transform;
		ballistic.target = new GameObject("Target");
		ballistic.target.transform.position = new Vector3(5, 0, 0);
		Ballistic.bulletSpeed = 10;

		ballistic.CalculateAngleToHitTarget(out float? high, out float? low);

		Assert.Equal(75.3f, high.Value, 0.1f);
		Assert.Equal(14.7f, low.Value, 0.1f);
	}

	[Fact]
	public void BackwardEulerMovesByTheNewVelocity() {
		IntegrationMethods.BackwardEuler(0.5f, new Vector3(0, 10, 0), new Vector3(2, 0, 0), out Vector3 position, out Vector3 velocity);

		Assert.Equal(-4.905f, velocity.y, 0.001f);
		Assert.Equal(7.5475f, position.y, 0.001f);
		Assert.Equal(1f, position.x, 0.001f);
	}
}
