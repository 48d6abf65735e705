// J24: damage, drowning, death and the game over that respawns Zoe where she last saved.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HealthTests : Scene
{
	[Fact]
	public void ThornsHurtOncePerCooldownAndAfterDrowningSheRespawnsAtTheSaveWithFullHealth()
	{
		// Valley: she enters at x 35 in the first room; the second holds the first save, thorns and a deep pool.
		Areas.Register("Valley", 2, new[] { Areas.Entrance(35f, 0) }, () =>
		{
			Areas.Chain<EventValleyFirstSave>("FirstSave", 46f, 2f);
			Areas.Zone("Thorns", 52f, 2f, 1f).AddComponent<DamageTrigger>();
			Level.Water(62f, 78f, 10f);
		});
		Areas.Start("Valley");
		GameObject zoe = pl_Movement.instance.gameObject;

		Areas.WalkRightTo(51.5f);
		float savedAt = SaveManager.instance.playerStartX;
		Assert.Equal("Valley", SaveManager.instance.cp_area);
		Assert.InRange(savedAt, 44f, 46f);
		Host.Seconds(0.5f);
		Assert.Equal(2, pl_Health.instance.healthValue);
		Assert.Same(HudManager.instance.healthNumberSprites[2], HudManager.instance.healthNumber.sprite);
		Host.Seconds(1f);
		Assert.Equal(1, pl_Health.instance.healthValue);
		Assert.Same(HudManager.instance.healthNumberSprites[1], HudManager.instance.healthNumber.sprite);

		// Into the pool: the three breaths last two seconds each.
		Areas.WalkRightTo(62f);
		Host.Seconds(6.5f);
		Assert.Equal(0, pl_Health.instance.healthValue);
		Assert.Equal(1, SaveManager.instance.deathCount);
		Assert.Equal(pl_States.ZoeStates.dead, pl_States.instance.state);

		Host.Seconds(5f);
		Assert.Equal("Valley", SceneManager.GetActiveScene().name);
		Assert.NotSame(zoe, pl_Movement.instance.gameObject);
		Assert.Equal(new Vector2(savedAt, Level.StandY(0f)), (Vector2)pl_Movement.instance.transform.position);
		Assert.Equal(new Vector3(60f, 10f, -10f), CameraScript.instance.transform.position);
		Assert.Equal(Areas.Background(1), (Vector2)CameraScript.instance.parallaxObject.transform.position);
		Assert.Equal(3, pl_Health.instance.healthValue);
		Assert.Same(HudManager.instance.healthNumberSprites[3], HudManager.instance.healthNumber.sprite);
	}
}
