/*
 * Checks what a fired shot does to enemies, barrels and hostages, and how the end screen, score
 * and level loading follow. Some tests bypass commands and call TriggerDeath,
 * CheckWinningConditions or ScoreKeeping directly to set up a state.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class ShotTests {
	[Fact]
	public void ShotStopsTheEnemiesAndKillsThoseOnItsPath() {
		Start(TutorialDone + "; mouse 229 480; click 0; click 0; wait 0.1");
		var walker = Find<EnemyAI>().transform.position;
		var bullet = Named("Bullet(Clone)").transform;
		// The expected x works out to -2.8495. Precision 2 rounds both values to two decimals, so
		// the bullet's x must round to -2.85.
		Assert.Equal(-2.85f + 0.1f * (-2.82f + 2.85f) / 6, bullet.position.x, 2);
		Assert.Equal(-1, bullet.position.y, 1);
		Then("wait 2");
		// The walker's position was captured before the two-second wait and must not change,
		// because the shot stops the enemies.
		Assert.Equal(walker, Find<EnemyAI>().transform.position);
		Assert.True(UnityEngine.Object.FindObjectsOfType(typeof(EnemyBehaviour)).All(e => ((EnemyBehaviour)e).isDead));
	}

	[Fact]
	public void BarrelExplodesAndKillsNearbyAfterADelay() {
		var log = Start(ShootRight + "; wait 0.6");
		Assert.Contains("BOOM!", log);
		Assert.False(Shown("Window") || Find<HostageBehaviour>().isDead);
		// The hostage is still alive at 0.6 seconds and must be dead by 0.9 seconds.
		Then("wait 0.3");
		Assert.True(Find<HostageBehaviour>().isDead);
	}

	[Fact]
	public void WonLevelShowsNextReplayPictureVoiceAndScore() {
		Start(Win);
		Assert.True(Shown("Next") && Shown("Replay") && Shown("Mission accomplished(Clone)"));
		Assert.True(Drawn("win [20, 50") && Drawn("\"Final Score: ") && Find<GameLogic>().voiceClips.Any(v => v.isPlaying));
	}

	[Fact]
	public void NextLoadsTheFollowingLevelAndReplayThisOne() {
		Start(Win + "; mouse 520 120; click 0");
		Assert.Equal("Level_02", Application.loadedLevelName);
		Assert.False(Find<ScoreKeeping>().displayScore || Shown("Next"));
		// This second Start replaces the console writer and calls Play.Start again, so the replay
		// run is checked apart from the first run.
		Start(Win + "; mouse 280 120; click 0; wait 0.1");
		Assert.True(Application.loadedLevelName == "Level_01" && Shown("Tutorial move"));
		Assert.False(Find<ScoreKeeping>().displayScore || Shown("Replay") || Drawn("\"Final"));
	}

	[Fact]
	public void TVFlickersAndShowsTheDeadEnemy() {
		Start("mouse 400 360; click 0; wait 0.1");
		Assert.False(Shown("TV glare"));
		Then("wait 0.3");
		Assert.True(Shown("TV glare") && Shown("TV enemy"));
		Find<EnemyBehaviour>().TriggerDeath();
		Assert.True(Shown("TV dead enemy") && !Shown("TV enemy"));
	}

	[Fact]
	public void MultiplierFallsWithEachBounce() {
		var score = new ScoreKeeping();
		score.IncreaseEnemiesShot();
		// Points drop by 20 per bounce, which is 320 minus 20 times the bounces. CalculateScore
		// runs again and again on one instance, so each result must replace the score, not add to
		// it.
		foreach (var (bounces, points) in new[] { (1, 300), (2, 280), (3, 260), (4, 240), (5, 220) }) {
			score.CalculateScore(bounces);
			Assert.Equal(points, score.score, 3);
		}
	}

	[Fact]
	public void LevelIsLostToADeadHostageOrALivingEnemy() {
		var log = Start(ShootRight + "; wait 2");
		Assert.Contains("Hostage DIED!", log);
		Assert.True(Find<GameLogic>().lostLevel && Shown("Replay") && !Shown("Next"));
		// This case has every enemy dead but the hostage dead too, and it must still count as
		// lost.
		Start("mouse 400 360; click 0");
		foreach (EnemyBehaviour e in UnityEngine.Object.FindObjectsOfType(typeof(EnemyBehaviour))) e.TriggerDeath();
		Find<HostageBehaviour>().TriggerDeath();
		Find<GameLogic>().CheckWinningConditions();
		Assert.True(Find<GameLogic>().lostLevel && !Shown("Next"));
		// In a fresh run with nothing killed, the check must also report a lost level.
		Start("mouse 400 360; click 0");
		Find<GameLogic>().CheckWinningConditions();
		Assert.True(Find<GameLogic>().lostLevel && Shown("Replay"));
	}

	[Fact]
	public void EnemyMetTwiceOnOnePathCountsOnce() {
		Start(Win);
		Assert.True(Drawn("\"Enemies killed: 2 X 1.5\"") && Drawn("\"Final Score: 600\""));
	}
}
