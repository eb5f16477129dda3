using UnityEngine;

/// <summary>
/// Gameplay settings read by LevelManager and Player2D. Times and rates are in seconds.
/// </summary>
public class SettingsGamePlayManager : MonoSingleton<SettingsGamePlayManager>
{
	// Junk spawn rate: starts at 1.0 s, each speed-up takes 0.1 off, never below 0.4.
	public float SpawnRateDecrease = 1.0f;
	public float SpawnRateDecreaseSubstract = 0.1f;
	public float SpawnRateDecreaseMin = 0.4f;

	public float dechetRespawnTime = 0.5f;
	public float dechetRespawnSpeedUpTime = 0.5f;
	public float dechetRespawnAfterDogTime = 2f;

	public float dogRespawnTime = 6f;
	public float dogRespawnRepeatRate = 12f;

	public float speedUpTime = 10f;
	public float speedUpRepeatRate = 10f;

	public float propsGravityScale = 0.3f;

	public float playerSpeed = 10f;
	public float playerJumpSpeed = 300f;
	public float playerGravityScale = 1f;
}
