/*
 * Checks Entity's health and noise rules on the stub frame loop. Damage and Heal use the absolute
 * value of the amount, and health stays between 0 and 100. Damage ends the tagged object only when
 * the entity is killable, and noise is capped at 1, then fades as frames pass.
 */
using UnityEngine;
using Xunit;

public class EntityTests : SceneTest {
	[Fact]
	public void DamageNeverHealsAndKillsOnlyAKillableEntityAtZero () {
		var go = new GameObject("player") { tag = "Player" };
		var entity = go.AddComponent<Entity>();

		entity.isDamageable = false;
		entity.Damage(50f);
		Assert.Equal(100f, entity.health);

		entity.isDamageable = true;
		entity.Damage(-30f);
		Assert.Equal(70f, entity.health);

		entity.isKillable = false;
		entity.Damage(100f);
		Assert.Equal(0f, entity.health);
		Assert.Same(go, GameObject.FindGameObjectWithTag("Player"));

		entity.isKillable = true;
		entity.Damage();
		Assert.Null(GameObject.FindGameObjectWithTag("Player"));
	}

	[Fact]
	public void HealIsCappedAndNoiseIsCappedThenFades () {
		var entity = new GameObject("player").AddComponent<Entity>();
		entity.health = 50f;
		entity.Heal(-20f);
		Assert.Equal(70f, entity.health);
		entity.Heal(100f);
		Assert.Equal(100f, entity.health);

		entity.MakeNoise(0.6f);
		entity.MakeNoise(0.6f);
		Assert.Equal(1f, entity.curSoundLevel);
		Engine.Step(0.25f);
		// Fading works out to 1 per second: 0.25 s takes 1 down to 0.75, and the next full second
		// stops at 0 rather than going below.
		Assert.Equal(0.75f, entity.curSoundLevel, 3);
		Engine.Step(1f);
		Assert.Equal(0f, entity.curSoundLevel);
	}
}
