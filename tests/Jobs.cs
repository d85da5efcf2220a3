/*
 * Drives the game with typed commands from a freshly reset main menu, one scenario per test, and
 * checks the outcome through found objects, sound lines counted in the printed output, the health
 * text, the loaded level, time scale and saved progress. Most tests begin with InLevel, which
 * presses into the first level and waits one second there, and expected values depend on the waits
 * between commands.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

/// <summary>One test for each job of the game.</summary>
public class Jobs : Play
{
	[Fact]
	public void MainMenuFadesInAndSwitchesPanels()
	{
		Run("wait 0.6");
		Assert.Null(Find("Fade"));
		Run("press About", "press Back", "press Play");
		Assert.Equal(2, Heard("button"));
		Assert.Null(Find("Play"));
		Assert.Equal(new[] { true, false }, new[] { "Level1", "Level2" }.Select(n => Find(n).GetComponent<Button>().interactable));
		Run("key Escape", "wait 0.1");
		Assert.NotNull(Find("Play"));
		Run("press Quit");
		Assert.True(Host.Quitted);
	}

	[Fact]
	public void UnlockedLevelFadesOutThenLoads()
	{
		// Level2 is locked, so a whole second passes with no load; Level1 then loads after more
		// than 0.45 and at most 0.55 seconds.
		Run("press Play", "press Level2", "wait 1");
		Assert.Equal(0, Application.loadedLevel);
		Run("press Level1", "wait 0.45");
		Assert.Equal(0, Application.loadedLevel);
		Run("wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.False(Cursor.visible);
	}

	[Fact]
	public void FiringAtAWallLeavesAHoleAndPieces()
	{
		InLevel();
		Run("aim Wall", "click", "wait 0.1");
		Assert.Equal(1, Heard("gunShot"));
		Assert.Equal(-7.75f, Find("BulletHole1").transform.position.z, 3);
		Assert.NotNull(Find("WallPieces(Clone)"));
		Assert.Equal(1.15f, Find("PlayerPrefab").transform.position.y, 3);
		Assert.True(Find("Weapon").transform.localPosition.z < 0.5f);
	}

	[Fact]
	public void EnemyBotFiresOnceTheDoorIsGoneAndDiesOfFiveHits()
	{
		InLevel();
		float x = Find("EnemyBot").transform.position.x;
		Run("walk DoorButton", "wait 3.9");
		Assert.NotEqual(x, Find("EnemyBot").transform.position.x);
		// Each enemy shot costs 12 to 21 health: one shot heard means 79 to 88 health, two mean 58
		// to 76.
		Assert.InRange(int.Parse(Health.text), 100 - 21 * Heard("shoot"), 100 - 12 * Heard("shoot"));
		Assert.InRange(Heard("shoot"), 1, 2);
		Shoot("EnemyBot", 5);
		// Five hits give four damage sounds, then one explosion as the fifth kills the bot.
		Assert.Equal(4, Heard("botTakesDamage"));
		Assert.Equal(1, Heard("explosion"));
		Assert.Null(Find("EnemyBot"));
		Run("wait 0.9");
		// The block's alpha is partway at 0.9 seconds after the kill, and the death effect is gone
		// by 1.5.
		Assert.InRange(Find("Block1").GetComponent<MeshRenderer>().material.color.a, 0.3f, 0.7f);
		Run("wait 0.6");
		Assert.Null(Find("DieEffect(Clone)"));
	}

	[Fact]
	public void CratesBreakOnTheThirdHitAndDropTheirContents()
	{
		InLevel();
		ParticleSystem smoke = Find("CrateSmoke").GetComponent<ParticleSystem>();
		Shoot("Crate", 3);
		Shoot("MineCrate", 3);
		// Five trigger sounds in all, less the one the turret test already hears by 3.9 seconds;
		// this test waits 1 + 6 × 0.6 = 4.6 seconds.
		Assert.Equal(4, Heard("trigger") - 1);
		Assert.Equal(2, Heard("explosion"));
		Assert.Null(Find("Crate"));
		Assert.Equal(1.3f, Find("FirstAid(Clone)").transform.position.y, 3);
		Assert.Equal(-0.3f, Find("Mine(Clone)").transform.position.y, 3);
		Assert.NotNull(Find("Debris(Clone)"));
		Assert.True(smoke.isPlaying);
	}

	[Fact]
	public void DamagePainsThenBeatsThenKillsAndSpaceRestarts()
	{
		InLevel();
		Run("walk Mine", "wait 0.1");
		// The mine costs 75 of 100 health, giving one pain sound and no heartbeat yet; three
		// seconds in the line of fire then take 25 down to 5 and start the heartbeat.
		Assert.Equal((1, 0), (Heard("playerPain"), Heard("heartbeats")));
		Run("walk LineOfFire", "wait 3");
		Assert.Equal(1, Heard("heartbeats"));
		Run("wait 3");
		Assert.Equal((1, 1), (Heard("stop"), Heard("playerDeath")));
		Assert.Equal(0, Time.timeScale);
		Run("key Space", "wait 0.1");
		Assert.Equal("100", Health.text);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void FirstAidHealsTwentyFiveAndGoes()
	{
		InLevel();
		Run("walk Mine", "wait 0.1", "walk FirstAid", "wait 0.1");
		// 25 left by the mine plus 25 from the kit.
		Assert.Equal("50", Health.text);
		Assert.Equal(1, Heard("playerHeal"));
		Assert.Null(Find("FirstAid"));
	}

	[Fact]
	public void MineTurnsRedThenExplodesAndGoes()
	{
		InLevel();
		Run("walk Mine", "wait 0.1");
		Assert.Equal("25", Health.text);
		Assert.Equal(Color.red, Find("Mine").GetComponent<MeshRenderer>().material.color);
		Assert.Equal(1, Heard("trigger"));
		Run("wait 1");
		Assert.Equal(1, Heard("explosion"));
		Assert.NotNull(Find("Explosion"));
		Run("wait 0.5");
		Assert.Null(Find("Mine"));
	}

	[Fact]
	public void DoorButtonRemovesTheDoorAndItself()
	{
		InLevel();
		Run("walk DoorButton", "wait 0.1");
		Assert.Null(Find("Door"));
		Assert.Null(Find("DoorButton"));
		// Play and Level1 from InLevel, then the door button.
		Assert.Equal(3, Heard("button"));
	}

	[Fact]
	public void TurretProjectileHurtsThePlayerOrBreaksOnTheWall()
	{
		InLevel();
		// The projectile has broken on the wall near x = -2.25 by 3.9 seconds; three seconds in
		// the line of fire then cost 20 health.
		Run("wait 3.9");
		Assert.Equal(1, Heard("trigger"));
		Assert.Null(Find("Projectile(Clone)"));
		Assert.Equal(-2.25f, Find("WallPieces(Clone)").transform.position.x, 2);
		Run("walk LineOfFire", "wait 3");
		Assert.Equal("80", Health.text);
		Assert.Null(Find("Projectile(Clone)"));
	}

	[Fact]
	public void ExitSavesProgressAndLoadsTheNextSceneThenTheMenu()
	{
		InLevel();
		Run("walk Exit", "wait 0.1");
		// Leaving level 1 loads scene 2 and saves 1; leaving scene 2 returns to the menu and saves
		// 2, unlocking Level2.
		Assert.Equal((2, 1, 1), (Application.loadedLevel, Saved, Heard("levelComplete")));
		Run("walk Exit", "wait 0.1");
		Assert.Equal((0, 2), (Application.loadedLevel, Saved));
		Run("press Play");
		Assert.True(Find("Level2").GetComponent<Button>().interactable);
	}

	[Fact]
	public void HudFadesInShowsHealthAndDeath()
	{
		// 0.55 seconds after pressing Level1 the fade is nearly opaque; by the end of InLevel's
		// wait it is clear.
		Run("press Play", "press Level1", "wait 0.55");
		Assert.True(Find("Fade").GetComponent<Image>().color.a > 0.8f);
		InLevel();
		Assert.Equal(0, Find("Fade").GetComponent<Image>().color.a);
		Run("walk Mine", "wait 0.05");
		Assert.NotNull(Find("DamageVignette"));
		Assert.Equal(("25", Color.white), (Health.text, Health.color));
		Run("walk LineOfFire", "wait 3");
		// At 5 health the text turns red; on death the fade turns half-clear red and the crosshair
		// gives way to the restart text.
		Assert.Equal(("5", Color.red), (Health.text, Health.color));
		Run("wait 3");
		Assert.Equal(new Color(1, 0, 0, 0.5f), Find("Fade").GetComponent<Image>().color);
		Assert.NotNull(Find("RestartText"));
		Assert.Null(Find("Crosshair"));
	}

	[Fact]
	public void EscapePausesAndEachMenuButtonResumes()
	{
		InLevel();
		// Pausing sets time scale to 0, shows the cursor and disables the first-person controller.
		Run("walk Mine", "key Escape", "wait 0.1");
		Assert.NotNull(Find("GameMenuBackground"));
		Assert.Equal(0, Time.timeScale);
		Assert.True(Cursor.visible);
		Assert.False(Find("PlayerPrefab").GetComponent<FirstPersonController>().enabled);
		Run("press Resume");
		Assert.Null(Find("GameMenu"));
		Assert.Equal(1, Time.timeScale);
		Assert.True(Find("PlayerPrefab").GetComponent<FirstPersonController>().enabled);
		Run("key Escape", "wait 0.1", "press Restart", "wait 0.1");
		Assert.Equal(("100", 1f), (Health.text, Time.timeScale));
		Run("key Escape", "wait 0.1", "press MainMenu", "wait 0.1");
		Assert.Equal((0, 1f), (Application.loadedLevel, Time.timeScale));
		// Three more after InLevel's two: Resume, Restart and MainMenu.
		Assert.Equal(3, Heard("button") - 2);
	}

	[Fact]
	public void OneAudioSystemOutlivesSceneLoads()
	{
		AudioSystem first = AudioSystem.Instance;
		InLevel();
		// Single fails unless exactly one AudioSystem object exists after the load.
		Assert.Same(first, Host.Objects.Single(g => g.name == "AudioSystem").GetComponent<AudioSystem>());
		Assert.Same(first, AudioSystem.Instance);
	}

	[Fact]
	public void EffectsScrollFaceThePlayerAndExpire()
	{
		InLevel();
		Material water = Find("Water").GetComponent<MeshRenderer>().material;
		float offset = ((Vector2)water.values["_MainTex"]).x;
		Run("aim Wall", "click", "wait 1");
		// One second of waiting scrolls the water's texture offset by 0.2.
		Assert.Equal(offset + 0.2f, ((Vector2)water.values["_MainTex"]).x, 2);
		Assert.Equal(1500, water.renderQueue);
		Assert.Equal(-1, Find("Sprite").transform.forward.z, 3);
		Assert.Null(Find("WallPieces(Clone)"));
	}
}
