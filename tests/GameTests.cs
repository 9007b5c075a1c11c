using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts and the stand-in keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game through the example's scenes with the stand-in's frames and input.
public class GameTests {
	/// <summary>
	/// Console text since the last Open; Sounds counts the "sound NAME" lines that AudioSource.Play
	/// writes here.
	/// </summary>
	static StringWriter output;

	static GameTests () {
		// Register's order makes Engine.Load(0) the title scene and Engine.Load(1) the play scene
		// for every test.
		Scenes.Register();
	}

	// Loads a scene as a fresh start would find it, with the saved settings given, and runs a frame.
	static void Open (int scene, int highestScore = 0, int se = 0) {
		// SetInt rewrites the prefs file each time, so values left by an earlier test or run are
		// replaced here.
		PlayerPrefs.SetInt("highestScore", highestScore);
		PlayerPrefs.SetInt("se", se);
		// Engine.Load keeps static fields, so values that an earlier test left are reset by hand.
		GameManager.fadeState = 3;
		GameManager.alpha = 0;
		GameManager.fadeToBlack = false;
		// Frame sets deltaTime to frameTime times timeScale, so a 0 left by the pause test would
		// freeze all motion.
		Time.timeScale = 1;
		Engine.quit = false;
		output = new StringWriter();
		System.Console.SetOut(output);
		Engine.Load(scene);
		// This first frame runs Start and OnGUI, which fills Engine.drawn so that Press can find
		// the buttons.
		Engine.Frame();
	}

	// Taps the middle of a texture that the last frame drew.
	static void Press (string texture) {
		// First throws if the texture was not drawn; a rect of (100, 200, 80, 40) is tapped at
		// (140, 220).
		Rect rect = Drawn(texture).rect;
		Engine.Tap(rect.x + rect.width / 2, rect.y + rect.height / 2);
	}

	static (string texture, Rect rect, float alpha) Drawn (string texture) {
		return Engine.drawn.First(drawn => drawn.texture == texture);
	}

	// The first object of each scene is the one that holds its script.
	static string Scene () {
		return Engine.objects[0].name;
	}

	static GameObject Player () {
		return Engine.objects.First(obj => obj.name == "player");
	}

	static GameObject[] Clones () {
		return Engine.objects.Where(obj => obj.name.EndsWith("(Clone)")).ToArray();
	}

	static int Sounds (string name) {
		// Lines are trimmed so that "\r\n" line endings still match.
		return output.ToString().Split('\n').Count(line => line.Trim() == "sound " + name);
	}

	// Digits and badges drawn at or below the height top, as texture@x,y.
	static string Marks (float top = 0) {
		// Marks(100) leaves out the HUD score, which the play scene draws at y 30.
		return string.Join(" ", Engine.drawn.Where(drawn => drawn.rect.y >= top && (drawn.texture.StartsWith("num") || drawn.texture.StartsWith("ch")))
			.Select(drawn => FormattableString.Invariant($"{drawn.texture}@{drawn.rect.x},{drawn.rect.y}")));
	}

	// Taps whenever the player sinks below the gap of the nearest obstacle ahead, as a player would.
	static void Fly (float seconds) {
		// This truncates where Engine.Wait rounds, so a quotient just under a whole number loses a
		// frame.
		for(int i = (int)(seconds / Engine.frameTime); i > 0; i--){
			// The gap's centre is the clone root's y, because the top box spans 1.5 to 21.5 above
			// the root and the bottom box spans the same distance below it. Clones are taken in
			// spawn order, and 4.5 is the player's start height.
			float gap = Clones().Where(obj => obj.transform.position.z > -1).Select(obj => obj.transform.position.y).DefaultIfEmpty(4.5f).First();
			// The tap lands low on the screen, well away from the top-left corner, where TapFlaps
			// shows that a tap does not flap.
			if(Player().transform.position.y < gap - 0.4f)
				Engine.Tap(360, 900);
			else
				Engine.Frame();
		}
	}

	[Fact]
	public void PlayFadesTheMenuOutThenLoadsPlay () {
		Open(0);
		Press("btn_play");
		// This press lands while the menu fades; the checks below expect no statistics panel and
		// still a change of scene.
		Press("btn_statistics");
		Assert.Equal(1, Drawn("title").alpha);
		Assert.InRange(Drawn("btn_play").alpha, 0.85f, 0.9f);
		// 0.24 s is 12 frames; the scene changes at the end of the frame that calls LoadLevel.
		Engine.Wait(0.24f);
		Assert.DoesNotContain(Engine.drawn, drawn => drawn.texture == "text_statistics");
		Assert.Equal("begin", Scene());
		Engine.Wait(0.04f);
		Assert.Equal("GameManager", Scene());
	}

	[Theory]
	[InlineData(7, "num7@400,665 chenghao0@400,760")]
	[InlineData(42, "num4@400,665 num2@440,665 chenghao1@400,760")]
	[InlineData(365, "num3@400,665 num6@440,665 num5@480,665 chenghao2@400,760")]
	[InlineData(1234, "num1@400,665 num2@440,665 num3@480,665 num4@520,665 chenghao3@400,760")]
	[InlineData(12345, "chenghao4@335,650 chenghao4@335,762")]
	public void StatisticsShowTheBestScoreAndRankUntilClosed (int best, string marks) {
		Open(0, highestScore: best);
		Press("btn_statistics");
		Engine.Frame();
		Assert.Equal(marks, Marks());
		Press("close");
		Engine.Frame();
		Assert.Contains(Engine.drawn, drawn => drawn.texture == "btn_play");
	}

	[Fact]
	public void EscapeClosesStatisticsThenQuitsAsExitDoes () {
		Open(0);
		Press("btn_statistics");
		Engine.Key(KeyCode.Escape);
		Engine.Frame();
		Assert.False(Engine.quit);
		Engine.Key(KeyCode.Escape);
		// Key runs a frame itself, so quit is already set when it returns.
		Assert.True(Engine.quit);
		Open(0);
		Press("btn_exit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void RoundStartsAtZeroAndSpawnsObstacleZeroEveryTwoSeconds () {
		GameManager.score = 7;
		Open(1);
		Assert.Equal(0, GameManager.score);
		Assert.Empty(Clones());
		Engine.Frame();
		Vector3 first = Clones().Single().transform.position;
		Assert.Equal(28, first.z);
		Assert.InRange(first.y, 1.5f, 7.5f);
		Fly(1.9f);
		Assert.Single(Clones());
		Fly(0.2f);
		Assert.Equal(new[] { "obstacle(Clone)", "obstacle(Clone)" }, Clones().Select(obj => obj.name));
	}

	[Fact]
	public void ObstaclesScrollAtFiveAndAreGonePastTheEnd () {
		Open(1);
		// Without the player, no collision can end the round while the obstacles scroll.
		Engine.Remove(Player());
		Engine.Frame();
		GameObject first = Clones().Single();
		// obstacle[1] is the obstacle1 prototype that Play keeps out of the scene; its clone's
		// name still ends in "(Clone)".
		GameObject bouncer = UnityEngine.Object.Instantiate(Engine.objects[0].GetComponent<GameManager>().obstacle[1], new Vector3(0, 4.5f, 28), new Quaternion());
		float low = 9, high = 0;
		// 250 frames is 5 s, and at a speed of 5 both clones go from z 28 to 28 - 25 = 3.
		for(int i = 0; i < 250; i++){
			Engine.Frame();
			low = Math.Min(low, bouncer.transform.position.y);
			high = Math.Max(high, bouncer.transform.position.y);
		}
		Assert.InRange(low, 1.4f, 1.5f);
		Assert.InRange(high, 7.5f, 7.6f);
		Assert.Equal(3, first.transform.position.z, 0.01);
		Assert.Equal(3, bouncer.transform.position.z, 0.01);
		// 2.2 s more is 110 frames, which brings z from 3 to -8, past the -7 bound below.
		Engine.Wait(2.2f);
		Assert.DoesNotContain(first, Engine.objects);
		Assert.DoesNotContain(bouncer, Engine.objects);
		Assert.DoesNotContain(Engine.objects, obj => obj.transform.position.z < -7);
	}

	[Fact]
	public void TapFlapsOutsideThePauseSquareWithSoundWhenOn () {
		Open(1, se: 0);
		Engine.Tap(640, 500);
		Assert.Equal(5, Player().GetComponent<Rigidbody>().velocity.y);
		Assert.Equal(1, Sounds("se_jump"));
		PlayerPrefs.SetInt("se", 1);
		Engine.Tap(100, 80);
		Assert.Equal(5, Player().GetComponent<Rigidbody>().velocity.y);
		Assert.Equal(1, Sounds("se_jump"));
		Engine.Tap(640, 80);
		Assert.True(Player().GetComponent<Rigidbody>().velocity.y < 5);
	}

	[Fact]
	public void PassingAScoreLineScoresWithSound () {
		Open(1, se: 0);
		Fly(6.5f);
		Assert.Equal(1, GameManager.gameState);
		Assert.Equal(1, GameManager.score);
		Assert.Equal(1, Sounds("se_getScore"));
		Assert.Equal("num1@320,30", Marks());
	}

	[Theory]
	[InlineData(42, "num4@280,30 num2@360,30")]
	[InlineData(365, "num3@240,30 num6@320,30 num5@400,30")]
	[InlineData(1234, "num1@200,30 num2@280,30 num3@360,30 num4@440,30")]
	[InlineData(12345, "chaoshen@191.25,20")]
	public void HudDrawsTheScoreCentred (int score, string marks) {
		Open(1);
		GameManager.score = score;
		Engine.Frame();
		Assert.Equal(marks, Marks());
	}

	[Fact]
	public void HittingAnObstacleEndsTheRoundThenRetryAndExitFadeToBlack () {
		Open(1, se: 0);
		Engine.Frame();
		// Player-relative, the root sits 3 up and 0.5 ahead, so the player lies in the bottom box.
		// On y it is 8.5 from the box's centre with a reach of 10.4, and on z it is 0.5 away with
		// a reach of 0.9.
		Clones().Single().transform.position = Player().transform.position + new Vector3(0, 3, 0.5f);
		Engine.Frame();
		Assert.Equal(3, GameManager.gameState);
		Engine.Wait(1);
		Assert.Equal(1, Sounds("se_hit"));
		Press("btn_retry");
		Engine.Wait(0.18f);
		Assert.Equal(3, GameManager.gameState);
		Assert.InRange(Drawn("black").alpha, 0.6f, 0.7f);
		Engine.Wait(0.14f);
		Assert.Equal(1, GameManager.gameState);
		Assert.InRange(Drawn("black").alpha, 0.8f, 0.95f);
		Engine.Wait(1.2f);
		Press("btn_exit");
		Engine.Wait(0.34f);
		Assert.Equal("begin", Scene());
		Assert.InRange(Drawn("black").alpha, 0.8f, 0.95f);
	}

	// The floor ends each round; the best score is saved only when beaten.
	[Theory]
	[InlineData(0, 5, "num0@415,507 num5@415,619")]
	[InlineData(1234, 1000, "num1@415,507 num2@455,507 num3@495,507 num4@535,507 num1@415,619 num2@455,619 num3@495,619 num4@535,619")]
	[InlineData(42, 12345, "chaoshen@340,604 num4@340,507 num2@380,507")]
	public void GameOverPanelShowsScoreAndBest (int score, int best, string marks) {
		Open(1, highestScore: best);
		GameManager.score = score;
		// The player falls from 4.5 until its box meets the floor's top at 0.5, which takes about
		// 0.86 s.
		Engine.Wait(1.2f);
		Assert.Equal(3, GameManager.gameState);
		Assert.Equal(Math.Max(score, best), PlayerPrefs.GetInt("highestScore"));
		Assert.Equal(marks, Marks(100));
	}

	[Fact]
	public void PauseStopsTimeAndSwitchesSoundUntilResumedOrExited () {
		Open(1);
		Engine.Frame();
		Press("btn_pause");
		// With timeScale 0, deltaTime is 0, so this position must stay the same through the wait.
		Vector3 obstacle = Clones().Single().transform.position;
		Engine.Wait(0.5f);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(obstacle.z, Clones().Single().transform.position.z);
		Press("btn_seOn");
		Assert.Equal(1, PlayerPrefs.GetInt("se"));
		Engine.Frame();
		Press("btn_seOff");
		Assert.Equal(0, PlayerPrefs.GetInt("se"));
		Press("btn_play");
		Engine.Frame();
		Assert.True(Clones().Single().transform.position.z < obstacle.z);
		Engine.Key(KeyCode.Escape);
		Assert.Equal(2, GameManager.gameState);
		Engine.Frame();
		Press("btn_play");
		Engine.Key(KeyCode.Home);
		Assert.Equal(2, GameManager.gameState);
		Engine.Frame();
		Press("btn_exit");
		Engine.Wait(0.34f);
		Assert.Equal("begin", Scene());
	}

	[Fact]
	public void KeysAAndBFadeTheHudInAndOut () {
		Open(1);
		Engine.Key(KeyCode.A);
		Assert.InRange(Drawn("num0").alpha, 0.05f, 0.1f);
		Engine.Wait(0.3f);
		Assert.Equal(1, Drawn("num0").alpha);
		Engine.Key(KeyCode.B);
		Engine.Wait(0.3f);
		Assert.Equal(0, Drawn("num0").alpha);
		Assert.Equal(2, GameManager.fadeState);
	}
}
