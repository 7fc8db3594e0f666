/*
 * Drives the game through text commands and checks its scene, screen and drawing state from xUnit
 * tests. The static Game helpers are shared by every test class. Start redirects console output to
 * a new writer and calls Play.Start. Then splits a command string on "; " and passes each piece to
 * Play.Do in order. The lookup helpers query Engine.objects and Engine.drawn. Each test calls
 * Start before Then or any lookup, and some add keys to Input.keys and call Engine.Frame directly
 * to hold a state across frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The assembly turns off test parallelization because tests share this static writer, the
/// process-wide console output and the static engine lists; tests running at once would mix their
/// logs and scene state.
/// </summary>
static class Game {
	public const string TutorialDone = "mouse 400 360; click 0; press d; press a; click 0; press q; click 1";
	/// <summary>
	/// Win and ShootRight both begin with TutorialDone, so each starts after the tutorial is
	/// finished.
	/// </summary>
	public const string Win = TutorialDone + "; mouse 229 480; click 0; click 0; wait 3";
	public const string ShootRight = TutorialDone + "; mouse 400 180; click 0; click 0";
	/// <summary>
	/// Only Start replaces this writer, so the text Then returns holds everything logged since the
	/// last Start, not just the latest commands.
	/// </summary>
	static StringWriter output;

	public static string Start(string commands) {
		Console.SetOut(output = new StringWriter());
		Play.Start();
		return Then(commands);
	}

	public static string Then(string commands) {
		foreach (var c in commands.Split("; ")) Play.Do(c);
		return output.ToString();
	}

	/// <summary>
	/// First throws when no object has the name, while Shown just returns false; Shown also needs
	/// the object to be active in the hierarchy.
	/// </summary>
	public static GameObject Named(string name) { return Engine.objects.First(g => g.name == name); }

	public static bool Shown(string name) { return Engine.objects.Any(g => g.name == name && g.activeInHierarchy); }

	/// <summary>
	/// Entries are matched by prefix, so a test can check only the start of a drawn entry, such as
	/// its first coordinates.
	/// </summary>
	public static bool Drawn(string text) { return Engine.drawn.Any(d => d.StartsWith(text)); }

	/// <summary>
	/// The as cast yields null when FindObjectOfType finds no object of type T.
	/// </summary>
	public static T Find<T>() where T : class { return UnityEngine.Object.FindObjectOfType(typeof(T)) as T; }
}

public class PlayTests {
	[Fact]
	public void MainMenuButtonsHoverPressAndAct() {
		Start("mouse 400 300");
		var fullscreen = Named("Fullscreen").GetComponent<ButtonLogic>();
		Assert.True(Shown("Fullscreen hover") && fullscreen.buttonSound.isPlaying);
		// Holds the key down for one frame without further commands, so the pressed sprite can be
		// checked before the click that follows.
		Input.keys.Add("mouse0");
		Engine.Frame();
		Assert.True(Shown("Fullscreen pressed") && !Shown("Fullscreen idle"));
		Then("click 0");
		Assert.True(Screen.fullScreen && Shown("Fullscreen idle"));
		Then("click 0; mouse 400 240; click 0");
		Assert.True(!Screen.fullScreen && Application.hasQuit);
		Then("mouse 400 360; click 0");
		Assert.Equal("Level_01", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeMenuOpensClosesAndHoldsTheShot() {
		Start(TutorialDone + "; press escape");
		Assert.True(Find<EscapeMenu>().isActive && Shown("Continue") && !Drawn("q"));
		Then("mouse 700 500; click 0; click 0");
		// While the escape menu is open, clicks must not fire: no bullet appears and the gun sound
		// is silent.
		Assert.False(Shown("Bullet(Clone)") || Find<PlayerController>().gunFire.isPlaying);
		Then("press escape");
		Assert.True(!Shown("Continue") && Drawn("q"));
		Then("press escape; mouse 400 360; click 0");
		Assert.False(Shown("Escape menu"));
		Then("press escape; mouse 400 300; click 0");
		Assert.True(Shown("Tutorial move") && !Shown("Escape menu"));
		Then("press escape; mouse 400 240; click 0");
		Assert.Equal("Main", Application.loadedLevelName);
	}

	[Fact]
	public void TutorialFollowsThePlayerThenLetsHimShoot() {
		Start("mouse 400 360; click 0");
		Assert.True(Shown("Tutorial move"));
		Then("press w");
		Assert.True(Shown("Tutorial lock") && !Shown("Tutorial move"));
		Then("click 0; click 0");
		Assert.True(Shown("Tutorial bounces") && !Shown("Bullet(Clone)"));
		Then("press e");
		Assert.True(Shown("Tutorial unlock") && !Find<PlayerController>().enableShooting);
		Then("click 1");
		Assert.True(Shown("Tutorial shoot") && Find<PlayerController>().enableShooting);
		Then("wait 3");
		Assert.False(Shown("Tutorial"));
	}

	[Fact]
	public void WalkingMovesAnimatesAndMovesTheBackground() {
		Start("mouse 400 360; click 0");
		var player = Find<PlayerController>();
		Input.keys.Add("d");
		Engine.Frame();
		Engine.Frame();
		Assert.True(player.GetComponent<Animator>().GetBool("isWalking") && player.footsteps.isPlaying);
		Input.keys.Clear();
		Then("hold w 0.5; wait 0.1");
		Assert.True(player.transform.position.x > -3 && player.transform.position.y > -1.1f);
		Assert.False(player.GetComponent<Animator>().GetBool("isWalking") || player.footsteps.isPlaying);
		// The background is expected at exactly -0.1 times the player's position, so it moves
		// opposite to the player at a tenth of the distance.
		Assert.Equal(player.transform.position * -0.1f, Named("Background").transform.position);
	}

	[Fact]
	public void AimingTurnsLocksAndDrawsTheCrosshair() {
		Start("mouse 400 360; click 0; mouse 400 180");
		var player = Find<PlayerController>();
		Assert.Equal(-90, player.transform.eulerAngles.z, 3);
		Assert.True(!Screen.showCursor && Drawn("crosshair [384, 404, 32, 32]"));
		Then("click 0");
		Assert.True(player.isAiming && Shown("Player locked") && player.GetComponent<LineRenderer>().enabled);
		Then("click 1");
		Assert.True(!player.isAiming && Shown("Player standing") && !player.GetComponent<LineRenderer>().enabled);
	}

	[Fact]
	public void RicochetPathBouncesAndCountsBetweenOneAndFive() {
		Start(TutorialDone + "; click 0; press e");
		var line = Find<LineRenderer>();
		Assert.Equal(4, line.positions.Length);
		Assert.Equal(new Vector3(-2.85f, -2, 0), line.positions[0]);
		Assert.True(Drawn("\"2\"") && Drawn("q [30") && Drawn("e [140"));
		// The count starts at the drawn 2, so four more e presses would reach 6; the assertion
		// requires it to stop at 5.
		Then("press e; press e; press e; press e");
		Assert.Equal(5, Find<RaycastReflection>().nReflections);
		// Five q presses from 5 would reach 0; the assertion requires it to stop at 1.
		Then("press q; press q; press q; press q; press q; wait 0.1");
		Assert.Equal(1, Find<RaycastReflection>().nReflections);
		Then("mouse 700 390; click 0");
		Assert.True(!line.enabled && Find<PlayerController>().isAimingOutsideLevel && !Shown("Bullet(Clone)"));
	}

	[Fact]
	public void ReflectionLeavesAtTheAngleItCameIn() {
		Start(TutorialDone + "; press e; mouse 340 360; click 0; wait 0.1");
		var path = Find<LineRenderer>().positions;
		Assert.Equal(new Vector3(1, 4, 0), path[1]);
		Assert.Equal(new Vector3(5, -2, 0), path[2]);
		// The step from (1, 4) to (5, -2) is (4, -6); bouncing at x = 5 flips it to (-4, -6), and
		// dropping 2 to y = -4 moves x back by 4/3, so x = 5 - 4/3 = 11/3.
		Assert.Equal(new Vector3(11 / 3f, -4, 0), path[3]);
	}

	[Fact]
	public void EnemyPatrolsItsWayPointsShowingTheirIcons() {
		Start("mouse 400 360; click 0; wait 0.5");
		var walker = Find<EnemyAI>().transform;
		Assert.Equal(new Vector3(-3, 3.5f, 0), walker.position);
		Then("wait 1");
		// The walker is at y 3.5 after 0.5 seconds and at y 2.5 one second later, and a way point
		// icon is drawn at each spot.
		Assert.Equal(new Vector3(-3, 2.5f, 0), walker.position);
		Assert.True(Drawn("icon wayPoint.png (-3.00, 3.50") && Drawn("icon wayPoint.png (-3.00, 2.50"));
	}
}
