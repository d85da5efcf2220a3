/*
 * Checks the edge cases behind the game's jobs: level unlocking and saves that only rise, the
 * kit's full-health and 100 limits, death at exactly zero health, the gun's fire rate and pause
 * lock, bullet holes near a wall's edge, a mine's single hit and projectile lifetime. Each test
 * starts from the base class's reset menu scene and sets up its case with saved prefs, moved
 * objects, a changed tag or a forced health value.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on, where a fault could hide.</summary>
public class Rules : Play
{
	[Fact]
	public void ButtonUpToTheSavedLevelUnlocksAndTheSaveNeverMovesBack()
	{
		// A save of 1 unlocks Level2; with a save of 2, finishing level 1, which on its own saves
		// 1, leaves the save at 2.
		PlayerPrefs.SetInt(Menu.levelSaveKey, 1);
		Run("press Play");
		Assert.True(Find("Level2").GetComponent<Button>().interactable);
		PlayerPrefs.SetInt(Menu.levelSaveKey, 2);
		Run("press Level1", "wait 1", "walk Exit", "wait 0.1");
		Assert.Equal((2, 2), (Application.loadedLevel, Saved));
	}

	[Fact]
	public void KitWaitsAtFullHealthAndHealsUpTo100()
	{
		InLevel();
		Run("walk FirstAid", "wait 0.1");
		Assert.Equal(0, Heard("playerHeal"));
		Assert.NotNull(Find("FirstAid"));
		Run("walk LineOfFire", "wait 3", "walk FirstAid", "wait 0.1");
		Assert.Equal("100", Health.text);
		Assert.Null(Find("FirstAid"));
	}

	[Fact]
	public void HealthOfExactlyZeroKillsAndStopsTheBotAndTheGun()
	{
		InLevel();
		// 20 health minus 20 for three seconds in the line of fire leaves exactly 0.
		SetHealth(20);
		Run("walk LineOfFire", "wait 3", "walk DoorButton", "wait 0.1");
		Assert.Equal(1, Heard("playerDeath"));
		Vector3 bot = Find("EnemyBot").transform.position;
		Run("aim EnemyBot", "click", "wait 3");
		Assert.Equal(bot, Find("EnemyBot").transform.position);
		Assert.Equal(0, Heard("gunShot") + Heard("shoot"));
	}

	[Fact]
	public void GunFiresTwiceASecondAtMostAndNotWhilePaused()
	{
		InLevel();
		// A second click 0.45 seconds after the first is ignored; one 0.55 seconds after it fires.
		Run("aim Wall", "click", "wait 0.45", "click", "wait 0.1");
		Assert.Equal(1, Heard("gunShot"));
		Run("click", "wait 0.6");
		Assert.Equal(2, Heard("gunShot"));
		Run("key Escape", "wait 0.1", "click", "wait 0.1");
		Assert.Equal(2, Heard("gunShot"));
	}

	[Fact]
	public void NoBulletHoleNearTheEdgeOfAWallFacingPlusZ()
	{
		InLevel();
		Find("PlayerPrefab").transform.position = new Vector3(3.9f, 1, -7);
		Transform view = Camera.main.transform;
		view.LookAt(view.position + new Vector3(0, 0, -1));
		Run("click", "wait 0.1");
		Assert.Equal(1, Heard("gunShot"));
		Assert.Equal(0, Find("BulletHole1").transform.position.z);
		Assert.Null(Find("WallPieces(Clone)"));
	}

	[Fact]
	public void MineHurtsOnlyOnce()
	{
		InLevel();
		Run("walk Mine", "wait 0.1", "walk Sprite", "wait 0.1", "walk Mine", "wait 2");
		Assert.Equal("25", Health.text);
	}

	[Fact]
	public void ProjectilePassesRespawnObjectsAndVanishesAfterThreeSeconds()
	{
		InLevel();
		Find("TurretWall").tag = "Respawn";
		Run("wait 3.9");
		GameObject projectile = Find("Projectile(Clone)");
		Assert.True(projectile.transform.position.x > -2.25f);
		Assert.Null(Find("WallPieces(Clone)"));
		Run("wait 2.7");
		Assert.True(projectile == null);
	}
}
