/*
 * Drives the whole game through Levels and checks it with xUnit. Each test builds mainGame with
 * seed 1 and a difficulty, runs frames with held keys or clicks, and checks positions, components,
 * GUI.shown and PlayerPrefs. Engine, PlayerPrefs and Time are static and shared by every test, so
 * each test relies on Levels.Start to reset them. The helpers move an object and then run one
 * frame, so that physics and the behaviours react to the new place.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	// Starts mainGame at a difficulty and runs until the player and the guards have started.
	static playerStats Game(int difficulty = 0)
	{
		Levels.Start("mainGame", 1);
		// Set after Start, whose DeleteAll would erase it, and before the first frame runs.
		PlayerPrefs.SetInt("gameDifficulty", difficulty);
		Levels.Run(0.1);
		return GameObject.FindGameObjectWithTag("Player").GetComponent<playerStats>();
	}

	static List<GameObject> Tagged(string tag) => Engine.scene.Where(g => g.CompareTag(tag)).ToList();

	static List<T> All<T>() where T : Component => Engine.scene.Select(g => g.GetComponent<T>()).Where(c => c).ToList();

	static mobsterControl FirstGuard() => Tagged("mob")[0].GetComponent<mobsterControl>();

	// Puts an object there and runs a frame.
	static void Put(Component c, Vector3 position)
	{
		c.transform.position = position;
		Levels.Run(0.02);
	}

	/// <summary>
	/// The columns are the difficulty, then the counts of keys, gates, hiding spots and guards, and
	/// the patrol speed. Each count is below the 4, 5, 8 and 6 that Levels builds, so the extras
	/// must be gone after the first frames.
	/// </summary>
	[Theory]
	[InlineData(0, 3, 3, 7, 3, 3)]
	[InlineData(1, 3, 4, 6, 4, 4)]
	[InlineData(2, 2, 4, 5, 5, 5)]
	public void LevelIsSetUpForTheDifficulty(int difficulty, int keys, int gates, int hides, int guards, float patrolSpeed)
	{
		var player = Game(difficulty);
		var control = All<gameControl>().Single();
		Assert.True(control.point.CompareTag("zone" + control.spawnZone));
		Assert.Equal(control.point.position, player.transform.position);
		var exit = Tagged("Finish").Single().transform.position;
		Assert.Equal(Levels.Zone(control.goalZone), exit);
		// Zone markers are 20 apart, so a distance of 40 or more rules out zones next to each
		// other, straight or diagonal; for example, zone 1 to zone 3 is exactly 40.
		Assert.True(Vector3.Distance(exit, player.transform.position) >= 40);
		Assert.DoesNotContain(Engine.scene, g => g.tag.StartsWith("zone"));
		Assert.Equal(new[] { keys, gates, hides, guards }, new[] { "key", "gate", "hidingSpot", "mob" }.Select(t => Tagged(t).Count));
		var spawns = All<patrols>();
		// Each route is the spawn's children in order, then the spawn itself.
		Assert.All(spawns, s => Assert.Equal(s.transform.Cast<Transform>().Append(s.transform), s.bits));
		Assert.Equal(spawns.Select(s => s.bits), All<mobsterControl>().Select(m => m.nodes));
		Assert.All(All<mobsterControl>(), m => Assert.Equal(patrolSpeed, m.NMA.speed));
		Assert.All(All<wallRandomization>(), w => Assert.Contains(w.mesh.material, w.matList));
		var music = All<musicControl>().Single();
		Assert.True(music.audio.isPlaying);
		Assert.Contains(music.audio.clip, music.songs);
	}

	/// <summary>
	/// Yaw is in degrees, and x and z say which way each axis moves. At moveSpeed 5 for 50 frames,
	/// each pressed axis must move 5 units, so W+D ends 5 east and 5 north, not 5 along the
	/// diagonal.
	/// </summary>
	[Theory]
	[InlineData("W", 0, 0, 1)]
	[InlineData("W+A", 315, -1, 1)]
	[InlineData("W+D", 45, 1, 1)]
	[InlineData("S", 180, 0, -1)]
	[InlineData("S+A", 225, -1, -1)]
	[InlineData("S+D", 135, 1, -1)]
	[InlineData("A", 270, -1, 0)]
	[InlineData("D", 90, 1, 0)]
	public void PlayerWalksAndTurnsWithTheKeysAndTheCameraLeadsHer(string keys, float yaw, int x, int z)
	{
		var player = Game();
		var start = player.transform.position;
		Levels.Run(1, keys);
		Assert.True(Vector3.Distance(start + new Vector3(x, 0, z) * 5, player.transform.position) < 0.01f);
		Assert.Equal(yaw, player.theSprite.localEulerAngles.y);
		Assert.True(player.herAnim.GetBool("isMoving"));
		Assert.False(player.footsteps.mute);
		Levels.Run(2);
		Assert.False(player.herAnim.GetBool("isMoving"));
		Assert.True(player.footsteps.mute);
		var camera = GameObject.FindGameObjectWithTag("MainCamera").transform.position;
		// After 2 s standing still, the camera must have closed to within 0.15 of the player plus
		// 2 per moved axis and 15 up.
		Assert.True(Vector3.Distance(player.transform.position + new Vector3(x * 2, 15, z * 2), camera) < 0.15f);
	}

	[Fact]
	public void SpaceTakesAKeyThatOpensAGateButNoKeyOpensNone()
	{
		var player = Game();
		var gate = Tagged("gate")[0];
		var key = Tagged("key")[0];
		Put(player, gate.transform.position);
		Levels.Run(0.02, "Space");
		Assert.True(gate.GetComponent<BoxCollider>().enabled);
		Put(player, key.transform.position);
		Levels.Run(0.02, "Space");
		// The key object has been destroyed, so its implicit bool is false.
		Assert.False(key);
		Assert.Contains("texture key", GUI.shown);
		Put(player, gate.transform.position);
		Levels.Run(0.02, "Space");
		Assert.False(gate.GetComponent<BoxCollider>().enabled || gate.GetComponent<MeshRenderer>().enabled);
		Assert.True(gate.audio.isPlaying);
		Assert.DoesNotContain("texture key", GUI.shown);
	}

	[Fact]
	public void HoldingSpaceAtADumpsterHidesThePlayerUntilItIsReleased()
	{
		var player = Game();
		var spot = Tagged("hidingSpot")[0].GetComponent<MeshRenderer>();
		// The actTrig box (2 wide) and the spot (1.5 wide) overlap while their centres are less
		// than 1.75 apart along both x and z.
		Put(player, spot.transform.position);
		Levels.Run(0.1, "Space");
		Assert.True(player.isHidden);
		Assert.False(player.herSprite.enabled || player.herCol.enabled);
		Assert.Equal("dumpster_occ", spot.material.name);
		Levels.Run(0.02);
		Assert.False(player.isHidden);
		Assert.True(player.herSprite.enabled && player.herCol.enabled);
		Assert.Equal("dumpster", spot.material.name);
		// Moving 5 away ends the overlap, so the trigger exit runs, and the test expects the
		// interaction's empty material on the spot.
		Put(player, spot.transform.position + new Vector3(0, 0, -5));
		Assert.Equal("empty", spot.material.name);
	}

	[Fact]
	public void TouchingAGuardSpendsABulletAndWithNoneLeftTheGameIsLost()
	{
		var player = Game();
		var guard = FirstGuard();
		// At 0.6 apart, the two 1-wide boxes overlap, since 0.6 is under 1.
		Put(guard, player.transform.position + new Vector3(0.6f, 0, 0));
		Assert.False(guard);
		// Bullets go from 5 to 4, matching the rev4 sprite checked below.
		Assert.Equal(4, player.bulletsLeft);
		Assert.True(player.gunShot.isPlaying);
		Assert.Contains("texture flash", GUI.shown);
		Levels.Run(0.2);
		Assert.DoesNotContain("texture flash", GUI.shown);
		Assert.Equal("rev4", GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<SpriteRenderer>().sprite.name);
		player.bulletsLeft = 0;
		Put(FirstGuard(), player.transform.position + new Vector3(0.6f, 0, 0));
		Assert.Equal(1, PlayerPrefs.GetInt("gameEnd"));
		Levels.Run(0.02);
		// The next frame shows the loaded level's lost page and nothing else.
		Assert.Equal(new[] { "texture lost" }, GUI.shown);
	}

	[Fact]
	public void WalkingIntoTheExitWinsAndPlaysTheEnding()
	{
		var player = Game();
		// Set first, so that a reset to 0 can be seen as the win.
		PlayerPrefs.SetInt("gameEnd", 1);
		// Walking south at 5 per second, the player's 1-wide box meets the exit's 2-wide one once
		// the gap is under 1.5, after about 0.3 s of the 0.5.
		Put(player, Tagged("Finish")[0].transform.position + new Vector3(0, 0, 3));
		Levels.Run(0.5, "S");
		Assert.Equal(0, PlayerPrefs.GetInt("gameEnd"));
		Levels.Run(0.02);
		Assert.Contains("texture page1", GUI.shown);
	}

	[Fact]
	public void ArrowPointsAtTheExitForThreeSecondsThenHidesForThirty()
	{
		var player = Game();
		var pointer = player.GetComponentInChildren<arrow>();
		var way = Tagged("Finish")[0].transform.position - pointer.transform.position;
		Assert.True(Vector3.Angle(new Vector3(way.x, 0, way.z), pointer.transform.forward) < 0.1f);
		Assert.True(pointer.mR.enabled);
		// 3 s is 150 frames. The next 29.5 s still keep it hidden, and one more second, reaching
		// 33.5 s, shows it again.
		Levels.Run(3);
		Assert.False(pointer.mR.enabled);
		Levels.Run(29.5);
		Assert.False(pointer.mR.enabled);
		Levels.Run(1);
		Assert.True(pointer.mR.enabled);
	}

	[Fact]
	public void EscapePausesUntilResumedAndQuitGoesToTheMenu()
	{
		var player = Game();
		var at = player.transform.position;
		Levels.Run(0.02, "Escape");
		Assert.Equal(new[] { "texture pauseOverlay", "label PAUSED", "button Resume", "button Quit" }, GUI.shown);
		Levels.Run(0.5, "D");
		Assert.Equal(at, player.transform.position);
		Levels.Run(0.02, click: "Resume");
		Assert.Equal(1, Time.timeScale);
		// The empty run between the two Escape frames releases the key, since GetKeyDown needs it
		// up in the frame before. Escape pressed twice thus pauses and then unpauses.
		Levels.Run(0.02, "Escape");
		Levels.Run(0.02);
		Levels.Run(0.02, "Escape");
		Assert.Equal(1, Time.timeScale);
		Levels.Run(0.02);
		Levels.Run(0.02, "Escape");
		Levels.Run(0.02, click: "Quit");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Levels.Run(0.02);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void GuardWalksItsRouteRoundWithFootstepsAndOneOfTwoLooks()
	{
		Game();
		var guard = FirstGuard();
		Assert.Contains(guard.GetComponentInChildren<Animator>().runtimeAnimatorController, new[] { guard.mob1, guard.mob2 });
		var visits = new List<Transform>();
		// 400 frames is 8 s. Each node the guard comes within 0.5 of is recorded once per arrival.
		for (int frame = 0; frame < 400; frame++)
		{
			Levels.Run(0.02);
			Assert.False(guard.footsteps.mute);
			var near = guard.nodes.FirstOrDefault(n => Vector3.Distance(n.position, guard.transform.position) < 0.5f);
			if (near && (visits.Count == 0 || visits[^1] != near)) visits.Add(near);
		}
		var n = guard.nodes;
		// n[2] is the spawn itself, so the first node reached is the spawn, and the guard then
		// loops through its two child nodes.
		Assert.Equal(new[] { n[2], n[0], n[1], n[2], n[0], n[1] }, visits.Take(6));
	}

	[Fact]
	public void GuardChasesWhomItSeesButNotThroughAWall()
	{
		var player = Game().transform;
		var guard = FirstGuard();
		var wall = All<wallRandomization>()[2].transform; // the east wall, thin along x
		var east = wall.position;
		// Thin along x, the moved wall stands 2.5 east of the guard, between it and the player 5
		// east, and hides her.
		wall.position = guard.transform.position + new Vector3(2.5f, 0, 0);
		Put(player, guard.transform.position + new Vector3(5, 0, 0));
		Assert.Equal(mobsterControl.BehaviorState.Patrolling, guard.currentState);
		wall.position = east;
		// With the wall back in place, 7.5 is too far for the player to be seen, while 5 is near
		// enough.
		Put(player, guard.transform.position + new Vector3(7.5f, 0, 0));
		Assert.Equal(mobsterControl.BehaviorState.Patrolling, guard.currentState);
		Put(player, guard.transform.position + new Vector3(5, 0, 0));
		Assert.Equal(mobsterControl.BehaviorState.Pursuing, guard.currentState);
		Assert.Equal(6, guard.NMA.speed);
		Assert.True(guard.yell.isPlaying);
	}

	[Fact]
	public void GuardNeverSeesAHiddenPlayerButSeesAnyoneWithinThreeFromAnySide()
	{
		var player = Game();
		var guard = FirstGuard();
		var spot = Tagged("hidingSpot")[0].transform.position;
		Put(player, spot);
		Levels.Run(0.02, "Space");
		// At 2 away the player is within 3, yet unseen while Space keeps her hidden; releasing
		// Space lets the guard chase.
		guard.transform.position = spot + new Vector3(2, 0, 0);
		Levels.Run(0.1, "Space");
		Assert.Equal(mobsterControl.BehaviorState.Patrolling, guard.currentState);
		Levels.Run(0.02);
		Assert.Equal(mobsterControl.BehaviorState.Pursuing, guard.currentState);
	}

	[Fact]
	public void GuardLosesAHiddenOrFarPlayerAndPatrolsOnAfterTenSeconds()
	{
		var player = Game();
		var guard = FirstGuard();
		var near = guard.transform.position + new Vector3(3, 0, 0);
		Tagged("hidingSpot")[0].transform.position = near;
		Put(player, near);
		Assert.Equal(mobsterControl.BehaviorState.Pursuing, guard.currentState);
		Levels.Run(0.02);
		Levels.Run(0.02, "Space");
		Assert.Equal(mobsterControl.BehaviorState.Lost, guard.currentState);
		Levels.Run(0.02);
		Assert.Equal(mobsterControl.BehaviorState.Pursuing, guard.currentState);
		Put(player, guard.transform.position + new Vector3(6, 0, 0));
		Assert.Equal(mobsterControl.BehaviorState.Lost, guard.currentState);
		// Far away, the guard is expected to go silent after 2 s, and to patrol again at speed 3
		// toward node 1 once more than 10 s have passed.
		player.transform.position = new Vector3(0, 0, 40);
		Levels.Run(2);
		Assert.True(guard.footsteps.mute);
		Levels.Run(8.1);
		Assert.Equal(mobsterControl.BehaviorState.Patrolling, guard.currentState);
		Assert.Equal(3, guard.NMA.speed);
		Assert.True(Vector3.Angle(guard.NMA.velocity, guard.nodes[1].position - guard.transform.position) < 1);
	}
}
