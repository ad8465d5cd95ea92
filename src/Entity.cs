using UnityEngine;

public class Entity : MonoBehaviour
{
	public float curSoundLevel;

	public bool isKillable = true;
	public bool isDamageable = true;

	public float health = 100f;
	public float maxHealth = 100f;

	public float maxSoundLevel = 1f;

	/// <summary>
	/// The noise level fades linearly at one unit per second and is clamped at zero, so a full
	/// level of 1 fades out in one second.
	/// </summary>
	private void Update()
	{
		// decrease sound level
		curSoundLevel -= Time.deltaTime;

		if (curSoundLevel < 0f)
		{
			curSoundLevel = 0f;
		}
	}
	
	public void Damage(float damageTaken = 10f)
	{
		if (isDamageable == false)
		{
			return;
		}

		// Abs treats negative damage as positive, so Damage can never heal.
		health -= Mathf.Abs(damageTaken);

		// Health is clamped to 0 before Kill, so an entity that cannot be killed stays at 0 health
		// and keeps receiving damage.
		if (health <= 0)
		{
			health = 0;
			Kill();
		}
	}

	public void Heal(float additionalHealth = 10f)
	{
		// Abs means Heal can never deal damage. Healing is not blocked by isDamageable or at zero
		// health.
		health += Mathf.Abs(additionalHealth);

		if (health > maxHealth)
		{
			health = maxHealth;
		}
	}

	/// <summary>
	/// Kill this instance.
	/// </summary>
	public void Kill()
	{
		if (isKillable)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Add a noise level to this entity. Can be detected by AI.
	/// </summary>
	/// <param name="level">Noise Level.</param>
	public void MakeNoise(float level = 1f)
	{
		// Noise adds up across calls but is capped at maxSoundLevel; a negative level lowers it
		// without a floor until the next Update.
		curSoundLevel += level;

		// if max noise has been reached, set to max sound level
		if (curSoundLevel > maxSoundLevel)
		{
			curSoundLevel = maxSoundLevel;
		}
	}
}
