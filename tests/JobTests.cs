/*
 * Plays each game job from a fresh scene with a frame script, then checks the scene objects,
 * statics and console output. Play starts a scene and redirects the console, then feeds a script
 * to Host. Passing a null scene continues the running game, so one test can assert midway and then
 * play on. Frame counts line up with a 0.02 s step, which the knockback test's gravity term shows:
 * 200 frames make four seconds and 350 make seven.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps state in statics: no test runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game played from the start through the example, as a player would, then read
/// back from the objects.
/// </summary>
public class JobTests {
	/// <summary>
	/// Grabs the lantern and aims 30° down as in the aim test. It then charges with both buttons
	/// for 80 frames and throws on the last line. Several tests start from this script.
	/// </summary>
	const string Throw = "x10\nmouse0\nMouseY=-15 mouse0\nx80 mouse0 mouse1\nmouse0";
	/// <summary>
	/// Each touch is followed by 120 frames, longer than the 111 a bear visit takes in the bear
	/// test. After all eight touches the bait doll is tagged "Active Bait".
	/// </summary>
	static readonly string EightBearTouches = string.Concat(Enumerable.Repeat("enter Player Bear\nx120\n", 8));

	/// <summary>
	/// Replaced on each scene start, so Contains and EndsWith checks only see the current run's
	/// output.
	/// </summary>
	StringWriter output;

	// Starts the scene unless it is null, then plays the frame script.
	void Play(string script, string scene = "MainScene") {
		// A null scene keeps the running game and the current writer, so the script continues
		// where the last one stopped.
		if (scene != null) {
			Console.SetOut(output = new StringWriter());
			Host.Start(scene);
		}
		Host.Play(new StringReader(script));
	}

	static GameObject Find(string name) => Host.Find(name);

	[Fact]
	public void WalkMovesAlongTheFacingAndPlaysSteps() {
		// After the turn, 20 moving frames at 0.1 units a frame (as in the sprint test) give x =
		// 2.
		Play("x10\nMouseX=45\nx20 Vertical=1");

		Assert.Equal(2f, Find("Player").transform.position.x, 2);
		Assert.Contains("Player plays step", output.ToString());
	}

	[Fact]
	public void LookTurnsThePlayerAndPitchesTheCameraButNotWhilePaused() {
		Play("x10\nMouseX=10 MouseY=5\nCancel\nMouseX=10");

		// Each 10° of yaw and 5° of pitch (350 is −10) come from the single look frame before
		// Cancel. The MouseX sent while paused adds nothing.
		Assert.Equal(20f, Find("Player").transform.eulerAngles.y, 2);
		Assert.Equal(350f, Find("PlayerCam").transform.localEulerAngles.x, 2);
	}

	[Fact]
	public void JumpInsideClimbZoneThrowsUpSlowsAndLands() {
		Play("x10\nenter Player ClimbZone\nstay Player ClimbZone\nJump\nx5");
		FPS_Controller controller = Find("PlayerCam").GetComponent<FPS_Controller>();
		// The player stands at y = 1, so being above 1.3 five frames after the jump shows the
		// throw upward.
		Assert.True(Find("Player").transform.position.y > 1.3f);
		Assert.Equal(5 / 1.5f, controller.playerSpeed, 3);

		Play("x60", null);
		Assert.Equal(1f, Find("Player").transform.position.y, 3);
		Assert.True(CheckIfGrounded.playerGrounded);
		Assert.Equal(5f, controller.playerSpeed);
	}

	[Fact]
	public void JumpAfterLeavingClimbZoneDoesNothing() {
		Play("x10\nenter Player ClimbZone\nstay Player ClimbZone\nexit Player ClimbZone\nJump\nx5");

		Assert.Equal(1f, Find("Player").transform.position.y, 3);
	}

	[Fact]
	public void SprintDoublesTheSpeedUntilReleased() {
		// A press or release changes the speed after that frame's move.
		Play("x10\nx50 LShift Vertical=1");
		// The first frame still moves at 0.1, because the press only takes effect after it. The
		// other 49 move at 0.2, giving 9.9.
		Assert.Equal(0.1f + 49 * 0.2f, Find("Player").transform.position.z, 2);

		Play("x50 Vertical=1", null);
		// The release frame still moves at 0.2, then 49 frames at 0.1 follow: 9.9 + 0.2 + 4.9 =
		// 15.0.
		Assert.Equal(9.9f + 0.2f + 49 * 0.1f, Find("Player").transform.position.z, 2);
	}

	[Fact]
	public void GrabPutsTheLanternOnTheGun() {
		Play("x10\nmouse0\nx1");
		GameObject lantern = Find("Lantern");

		Assert.Equal("GunParent", lantern.transform.parent.name);
		Assert.Equal("Gun", lantern.transform.parent.parent.name);
		Assert.Null(lantern.GetComponent<Rigidbody>());
		// Layer 2 is Unity's built-in Ignore Raycast layer.
		Assert.Equal(2, lantern.layer);

		// Grabbing the second lantern after a throw leaves the thrown one where it landed.
		Play(Throw + "\nx150\nMouseX=-14.87 MouseY=15\nx120 Vertical=1\nmouse0\nx1");
		Assert.Equal("GunParent", Find("SecondLantern").transform.parent.name);
		// 0.25 is the resting height of a lantern on the floor.
		Assert.Equal(0.25f, Find("Lantern").transform.position.y, 3);
	}

	[Fact]
	public void GrabLookingElsewhereGrabsNothing() {
		// The floor, within reach below the lantern.
		Play("x10\nMouseY=-15\nmouse0\nx1");

		Assert.Null(Find("Lantern").transform.parent);
		// A static, which is why the assembly runs tests one at a time.
		Assert.False(Ballistic.isHoldingLantern);
	}

	[Fact]
	public void AimShowsTheTargetAndTheHighArcToIt() {
		Play("x10\nmouse0\nMouseY=-15 mouse0\nx5 mouse0");
		GameObject target = Find("Target");
		LineRenderer line = Find("Gun").GetComponent<LineRenderer>();

		// The camera 1.5 above the floor, pitched 30° down, looks at the floor 2.6 ahead; pushed 2 on.
		Assert.True(target.activeSelf && line.enabled);
		// 1.5 / tan 30° ≈ 2.598, plus 2, gives z ≈ 4.598.
		Assert.Equal(1.5f / MathF.Tan(MathF.PI / 6) + 2, target.transform.position.z, 2);
		// A local x between 270 and 315 is a pitch of 45° to 90° upward, the high arc.
		Assert.InRange(Find("GunParent").transform.localEulerAngles.x, 270, 315);
		Vector3 end = line.GetPosition(line.positionCount - 1);
		// The arc's last point lies on the floor within 0.3 of the target.
		Assert.Equal(target.transform.position.z, end.z, 0.3f);
		Assert.Equal(0, end.y, 0.3f);
	}

	[Fact]
	public void AimPastTenUnitsPutsTheTargetAtNullTargetPos() {
		// Turned sideways and pitched only slightly down, the look ray meets nothing within ten
		// units.
		Play("x10\nmouse0\nMouseX=45 mouse0\nMouseY=-3 mouse0\nx2 mouse0");

		Assert.Equal(Find("NullTargetPos").transform.position, Find("Target").transform.position);
	}

	[Fact]
	public void ChargeAndThrowFliesAlongTheLineAndLands() {
		Play(Throw);
		GameObject lantern = Find("Lantern");
		Rigidbody body = lantern.GetComponent<Rigidbody>();
		// The speed reached after the 80-frame charge.
		Assert.InRange(Ballistic.bulletSpeed, 13, 13.1f);
		Assert.True(body.useGravity);
		Assert.Equal(Ballistic.bulletSpeed * Find("GunParent").transform.forward, body.velocity);
		Assert.False(Find("Target").activeSelf || Find("Gun").GetComponent<LineRenderer>().enabled);

		Play("x20", null);
		// Point 20 of the drawn arc is where the lantern is after 20 frames, so the arc traces the
		// flight frame by frame.
		Assert.Equal(0, Vector3.Distance(Find("Gun").GetComponent<LineRenderer>().GetPosition(20), lantern.transform.position), 3);

		Play("x150", null);
		Assert.Equal(0.25f, lantern.transform.position.y, 3);
		Assert.Equal(Find("Target").transform.position.z, lantern.transform.position.z, 0.3f);

		// Walking up to it, the thrown lantern can be grabbed again.
		Play("x50 Vertical=1\nmouse0\nx1", null);
		Assert.True(Ballistic.isHoldingLantern);
	}

	[Fact]
	public void BearForcesTheViewThenTravelsToItsNextPosition() {
		Play("x10\nenter Player Bear\nx1");
		FPS_Controller controller = Find("PlayerCam").GetComponent<FPS_Controller>();
		Assert.False(controller.inputAllowed);
		Assert.Equal("TeddyViewPos", controller.camTarget.name);
		Assert.True(Find("TeddyParticles").activeSelf);

		// After 101 frames the bear is hidden with its sphere trigger off. Ten frames later it
		// sits at BearPos1.
		Play("x100", null);
		Assert.False(Find("Teddy").activeSelf || Find("Bear").GetComponent<SphereCollider>().enabled);

		Play("x10", null);
		Assert.Equal(Find("BearPos1").transform.position, Find("Bear").transform.position);
		Assert.True(Find("Teddy").activeSelf && Find("Bear").GetComponent<MeshCollider>().enabled);
		Assert.False(Find("TeddyParticles").activeSelf);

		// After 6 s the player faces the view point, now at the bear's next position.
		Play("x200", null);
		Assert.True(controller.inputAllowed);
		// Atan2(−5, 10) ≈ −26.57°, read back as 360 − 26.57 ≈ 333.43°.
		Assert.Equal(360 + MathF.Atan2(-5, 10) * Mathf.Rad2Deg, Find("Player").transform.eulerAngles.y, 1);
	}

	[Fact]
	public void BearTouchesSwitchTheLevelPieces() {
		// Seven touches in all. The seventh is checked one frame in.
		Play("x10\n" + string.Concat(Enumerable.Repeat("enter Player Bear\nx120\n", 6)) + "enter Player Bear\nx1");
		Assert.False(Find("BearFindWall").activeSelf || Find("SecondLantern").activeSelf || Find("BearFindWallTwo").activeSelf);
		Assert.True(Find("CutOff0203").activeSelf);
		Assert.False(Find("CutOffFloor").activeSelf || Find("JumpHazardText").activeSelf);

		// Two more touches make nine. Rubic stays at z = 40 until the following 60 frames move it.
		Play("x150\nenter Player Bear\nx120\nenter Player Bear\nx150", null);
		Assert.True(Find("JumpHazardText").activeSelf);
		Assert.Equal("Active Bait", Find("BaitDoll").tag);
		Assert.Equal(40f, Find("Rubic").transform.position.z);

		Play("x60", null);
		Assert.True(Find("Rubic").transform.position.z > 40.1f);
	}

	[Fact]
	public void ActiveBaitLuresMonstersInRangeUntilHit() {
		// Eight touches activate the bait, and Revert makes the monster pick its target anew.
		Play("x10\n" + EightBearTouches + "call Monster Revert\nx1");
		Assert.Equal("BaitDoll", Find("Monster").GetComponent<MonsterBehaviour>().currentTarget.name);

		// Once hit, the bait no longer draws the monster.
		Play("call BaitDoll Hit\ncall Monster Revert\nx1", null);
		Assert.Null(Find("Monster").GetComponent<MonsterBehaviour>().currentTarget);
	}

	[Fact]
	public void BaitLuresNobodyWhileInactiveOrOutOfRange() {
		// The monster starts within range of the inactive bait, and has chased the player far from it
		// by the time the bait is active.
		Play("x10");
		Assert.Equal("Player", Find("Monster").GetComponent<MonsterBehaviour>().currentTarget.name);

		Play(EightBearTouches, null);
		Assert.Equal("Active Bait", Find("BaitDoll").tag);
		Assert.Equal("Player", Find("Monster").GetComponent<MonsterBehaviour>().currentTarget.name);
	}

	[Fact]
	public void MonsterMovesTowardsItsTargetAndRevertsToItsStart() {
		Play("x50");
		Transform monster = Find("Monster").transform;
		Vector3 player = Find("Player").transform.position;
		// From its start at (20, 1, 20), the monster has closed exactly 1 unit on the player in 50
		// frames.
		Assert.Equal(Vector3.Distance(new Vector3(20, 1, 20), player) - 1, Vector3.Distance(monster.position, player), 3);

		Play("call Monster Revert\nx10", null);
		Assert.Equal(new Vector3(20, 1, 20), monster.position);
	}

	[Fact]
	public void GlowGivesARendererTheGlowShaderForFourSeconds() {
		Play("x10\nparticle GlowEmitter Crate\nx100");
		Renderer crate = Find("Crate").GetComponent<Renderer>();
		Assert.Equal("Custom/GlowEffect", crate.material.shader.name);

		// 200 frames in all, four seconds, after which the shader is back to Standard.
		Play("x100", null);
		Assert.Equal("Standard", crate.material.shader.name);
	}

	[Fact]
	public void GlowRevertsAMonsterInsteadOfMakingItGlow() {
		Play("x50\nparticle GlowEmitter Monster\nx1");

		Assert.Equal(new Vector3(20, 1, 20), Find("Monster").transform.position);
		Assert.Equal("Standard", Find("Monster").GetComponent<Renderer>().material.shader.name);
	}

	[Fact]
	public void KnockbackFlingsAndHurtsThePlayerUntilGameOver() {
		Play("x10\nenter Player MonsterHand\nx1");
		Assert.Equal(5, Find("Player").GetComponent<PlayerHealth>().health);
		// The knockback velocity (0, 2, 2) after one frame of gravity: 2 − 9.81 × 0.02 ≈ 1.804
		// upward. Health is down to 5.
		Assert.Equal(new Vector3(0, 2 - 9.81f * 0.02f, 2), Find("Player").GetComponent<Rigidbody>().velocity);

		Play("enter Player MonsterHand\nx1", null);
		// A second hand touch ends the run.
		Assert.Equal("GameOver", Engine.scene);
	}

	[Fact]
	public void CollisionPutsTheLanternBackAtItsStartSevenSecondsLater() {
		Play(Throw + "\nx150");
		Assert.Equal(0.25f, Find("Lantern").transform.position.y, 3);

		Play("x350", null);
		// 350 frames, seven seconds after landing, the lantern is back at (0, 1.5, 4) and at rest.
		Assert.Equal(0, Vector3.Distance(new Vector3(0, 1.5f, 4), Find("Lantern").transform.position), 3);
		Assert.Equal(Vector3.zero, Find("Lantern").GetComponent<Rigidbody>().velocity);
	}

	[Fact]
	public void DebrisIsGoneOnceItsTimerRunsOut() {
		Play("x140");
		// Present at 140 frames and gone by 160, so its timer ends between 2.8 and 3.2 seconds.
		Assert.NotNull(Find("Debris"));

		Play("x20", null);
		Assert.Null(Find("Debris"));
	}

	[Fact]
	public void Level01EntranceIsHiddenAndSwapsTheWalls() {
		Play("x1\nenter Player Level01Entrance");

		Assert.False(Find("Level01Entrance").GetComponent<MeshRenderer>().enabled);
		Assert.False(Find("LegoWall").activeSelf);
		Assert.True(Find("NormalWall").activeSelf);
	}

	[Fact]
	public void FallZoneRespawnsThePlayerAndTheLantern() {
		Play("x10\nenter Player FallZone\nenter Lantern FallZone\nx45");
		// 45 frames after the fall the player has not moved yet. The respawn comes by frame 55.
		Assert.Equal(new Vector3(0, 1, 0), Find("Player").transform.position);

		Play("x10", null);
		Assert.Equal(Find("RespawnPos").transform.position, Find("Player").transform.position);
		Assert.Equal(Find("LaunchPoint").transform.position, Find("Lantern").transform.position);
		Assert.Contains("FallZone plays fall", output.ToString());
	}

	[Fact]
	public void GameOverFreesTheCursorAndRestartsLevel01() {
		// The second hand touch ends the game, then two frames let the game-over screen free the
		// cursor.
		Play("x10\nenter Player MonsterHand\nx1\nenter Player MonsterHand\nx2");
		Assert.Equal(CursorLockMode.None, Cursor.lockState);

		Play("call GameOverScreen Restart\nx1", null);
		Assert.Equal("Level01", Engine.scene);
	}

	[Fact]
	public void CheatsMoveThePlayerAndLoadFloatingFloor() {
		// The "1" key cheat places the player at CheatPos00 facing 90° with the lantern active.
		// The "2" key loads FloatingFloor.
		Play("x10\n1\nx1");
		Assert.Equal(Find("CheatPos00").transform.position, Find("Player").transform.position);
		Assert.Equal(90, Find("Player").transform.eulerAngles.y, 2);
		Assert.True(Find("Lantern").activeSelf);

		Play("2\nx1", null);
		Assert.Equal("FloatingFloor", Engine.scene);
	}

	[Fact]
	public void CancelPausesAndResumes() {
		Play("x5\nCancel");
		// A time scale of 0 stops the game clock while the menu is open.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Assert.True(Cursor.visible && Find("BG_Basic").GetComponent<UnityEngine.UI.Image>().enabled && Find("QuitButton").GetComponent<UnityEngine.UI.Button>().enabled);

		Play("x1\nCancel", null);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.False(Cursor.visible || Find("BG_Basic").GetComponent<UnityEngine.UI.Image>().enabled || Find("QuitButton").GetComponent<UnityEngine.UI.Button>().enabled);
	}

	[Fact]
	public void SettingsShowTheSliderAndSetTheBrightness() {
		Play("x5\nCancel\ncall Canvas openSettings\ncall Canvas brightnessAdjustment 0.5");

		Assert.True(Find("BG_Settings").GetComponent<UnityEngine.UI.Image>().enabled && Find("BrightnessSlider").activeSelf);
		// A slider value of 0.5 becomes an ambient grey of 0.5 in each channel, with alpha 1.
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), RenderSettings.ambientLight);
	}

	[Fact]
	public void ControlsShowTheControlsPanelAlone() {
		Play("x5\nCancel\ncall Canvas openSettings\ncall Canvas openControls");

		Assert.True(Find("BG_Controls").GetComponent<UnityEngine.UI.Image>().enabled);
		Assert.False(Find("BG_Settings").GetComponent<UnityEngine.UI.Image>().enabled || Find("BG_Basic").GetComponent<UnityEngine.UI.Image>().enabled);
		Assert.False(Find("BrightnessSlider").activeSelf);
	}

	[Fact]
	public void QuitEndsTheGame() {
		Play("x5\ncall Canvas quitGame\nshow");

		Assert.True(Engine.quit);
		// "show" is the last script line, so the output must end with the quit line.
		Assert.EndsWith("quit" + Environment.NewLine, output.ToString());
	}

	[Fact]
	public void RestartFromThePauseMenuLoadsAFreshRunningLevel() {
		Play("x10\nx10 Vertical=1\nCancel\ncall Canvas Restart\nx12\nx10 Vertical=1");

		Assert.Equal("MainScene", Engine.scene);
		Assert.Equal(1, Time.timeScale);
		Assert.False(UI_Manager.gamePaused);
		// A z of 1 is 10 frames at 0.1 from a fresh start. The walk before the pause is gone, and
		// time runs again after a restart from pause.
		Assert.Equal(1f, Find("Player").transform.position.z, 2);
	}
}
