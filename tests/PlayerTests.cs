// The player's jobs: moving (J20), the staff (J21), magic (J22), the ability ring (J23) and pacifist mode (J26).
using UnityEngine;
using Xunit;

public class PlayerTests : Scene
{
	[Fact]
	public void ZoeWalksUntilAWallStopsHer()
	{
		Host.Build(() =>
		{
			Level.Build(5f);
			Level.Ground(12f, 2f, 2f, 4f, "Wall");
		});
		Host.Seconds(0.5f);
		GameObject zoe = pl_Movement.instance.gameObject;
		Assert.True(pl_Movement.instance.grounded);
		Assert.Equal(5f, zoe.transform.position.x, 1);

		Host.Press(KeyCode.RightArrow);
		Host.Seconds(2f);
		Host.Release(KeyCode.RightArrow);
		Host.Frames(2);
		Assert.InRange(zoe.transform.position.x, 9.5f, 10.5f);
	}
}
