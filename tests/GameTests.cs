using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts and the stand-in keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game through the example's scenes with the stand-in's frames and input.
public class GameTests {
	static StringWriter output;

	static GameTests () {
		Scenes.Register();
	}

	// Loads a scene as a fresh start would find it, with the saved settings given, and runs a frame.
	static void Open (int scene, int highestScore = 0, int se = 0) {
		PlayerPrefs.SetInt("highestScore", highestScore);
		PlayerPrefs.SetInt("se", se);
		GameManager.fadeState = 3;
		GameManager.alpha = 0;
		GameManager.fadeToBlack = false;
		Time.timeScale = 1;
		Engine.quit = false;
		output = new StringWriter();
		System.Console.SetOut(output);
		Engine.Load(scene);
		Engine.Frame();
	}

	// Taps the middle of a texture that the last frame drew.
	static void Press (string texture) {
		Rect rect = Drawn(texture).rect;
		Engine.Tap(rect.x + rect.width / 2, rect.y + rect.height / 2);
	}

	static (string texture, Rect rect, float alpha) Drawn (string texture) {
		return Engine.drawn.First(drawn => drawn.texture == texture);
	}

	static bool Playing () {
		return Engine.objects.Any(obj => obj.name == "GameManager");
	}

	[Fact]
	public void PlayFadesTheMenuOutThenLoadsPlay () {
		Open(0);
		Press("btn_play");
		Engine.Frame();
		Assert.Equal(1, Drawn("title").alpha);
		Assert.InRange(Drawn("btn_play").alpha, 0.9f, 0.95f);
		Engine.Wait(0.26f);
		Assert.False(Playing());
		Engine.Wait(0.04f);
		Assert.True(Playing());
	}
}
