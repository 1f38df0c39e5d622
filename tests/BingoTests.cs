// One test a job of the draw machine, through the example's scenes, then the rules the jobs rest on.
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;

public class BingoTests {
	// A fresh program: nothing saved, no chip listed; the example builds the scenes.
	public BingoTests () {
		// PlayerPrefs is static and outlives each test; in the stub a blank value reads the same
		// as an unsaved key, since GetString returns "" for both.
		foreach (string key in new[] { "AmountofBalls", "FromVal", "ToVal" }) PlayerPrefs.SetString(key, "");
		// The selector's list is static, so it survives scene loads and tests until it is replaced
		// here.
		Ball_Selector.colliders = new UnityScript.Lang.Array();
		Engine.loader = Build;
	}

	static void Frames (int count) { for (int i = 0; i < count; i++) Engine.Step(FrameStep); }

	static string[] Fields () { return new[] { gen.AVal.text, gen.FromVal.text, gen.ToVal.text }; }

	/// <summary>
	/// Splitting on ' ' and '(' makes the number the second part, for example "Chip 7(Clone)" gives
	/// 7; prefabs are not in the scene, so only spawned chips count.
	/// </summary>
	static int[] Spawned () { return GameObject.FindGameObjectsWithTag("Chip").Select(c => int.Parse(c.name.Split(' ', '(')[1])).OrderBy(n => n).ToArray(); }

	/// <summary>
	/// The loop runs at most 1500 ticks (30 s of game time) and stops as soon as the end screen
	/// shows.
	/// </summary>
	static void Draw () { for (int i = 0; i < 1500 && !pick.PlayAgain.enabled; i++) Tick(); }

	/// <summary>
	/// Prefab slot 6 is chip 7; it is spawned straight into the scene at (1, 1), which later marks
	/// where the saw's explosion appears.
	/// </summary>
	static GameObject Chip () { return (GameObject)Object.Instantiate(gen.prefabs[6], new Vector3(1, 1, 0), Quaternion.identity); }

	// Touches the trigger with a ball that is not a chip, then with chip 7.
	static (GameObject ball, GameObject chip) OpenAndTouch (System.Func<MonoBehaviour> trigger) {
		Open();
		GameObject ball = new GameObject("Ball"), chip = Chip();
		ball.AddComponent<Collider2D>();
		// The ball has a collider but keeps the tag "Untagged", so it shows what the trigger does
		// with an object that is not a chip.
		Touch(trigger(), ball);
		Touch(trigger(), chip);
		return (ball, chip);
	}

	[Fact]
	public void PlayLoadsTheBingoScene () {
		Open();
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(GameObject.Find("FINAL PICK"));
	}

	[Fact]
	public void ExitQuits () {
		bool quit = false;
		Application.quitting += () => quit = true;
		Application.LoadLevel(0);
		Press(exitButton, menu, "Exit");
		Assert.True(quit);
	}

	[Fact]
	public void TheSceneShowsTheDefaultsOrTheSavedSettings () {
		Open();
		Assert.Equal(new[] { "6", "1", "56" }, Fields());
		Assert.False(gen.Reset.interactable);
		PlayerPrefs.SetString("FromVal", "3");
		// Reloading level 1 and running its first frame makes Start read the saved From value
		// again.
		Application.LoadLevel(1);
		Frames(1);
		Assert.Equal(new[] { "6", "3", "56" }, Fields());
	}

	[Fact]
	public void StartFillsBlankFieldsSavesThemAndLocksTheControls () {
		Start("", "", "");
		Assert.Equal(new[] { "6", "1", "56" }, Fields());
		Assert.Equal("56", PlayerPrefs.GetString("ToVal"));
		Assert.False(gen.StartButton.interactable || gen.AmountUI.interactable || gen.FromUI.interactable || gen.ToUI.interactable);
		Assert.True(gen.Reset.interactable);
		Assert.Equal(6, pick.AmountToPick);
	}

	[Theory]
	[InlineData("20", "-3", "0", "12", "0", "1")]
	[InlineData("0", "60", "99", "1", "55", "56")]
	public void StartClampsTheFields (string amount, string from, string to, string shownAmount, string shownFrom, string shownTo) {
		// The two rows show clamping: 20, -3, 0 become 12, 0, 1, and 0, 60, 99 become 1, 55, 56.
		// Ten frames later only the two chips of that range exist.
		Start(amount, from, to);
		Assert.Equal(new[] { shownAmount, shownFrom, shownTo }, Fields());
		Assert.Equal(int.Parse(shownAmount), pick.AmountToPick);
		Frames(10);
		Assert.Equal(new[] { int.Parse(shownFrom), int.Parse(shownTo) }, Spawned());
	}

	[Fact]
	public void ChipsSpawnEachOnceFromTheRangeThenStop () {
		Start("3", "5", "10");
		Frames(1);
		Assert.Single(Spawned());
		Frames(9);
		// After 0.2 s four or five chips are out, which leaves room for frame timing.
		Assert.InRange(Spawned().Length, 4, 5);
		Frames(40);
		Assert.Equal(new[] { 5, 6, 7, 8, 9, 10 }, Spawned());
		// Every chip lies within 1.4 of the origin on both axes.
		Assert.All(GameObject.FindGameObjectsWithTag("Chip"), c => Assert.InRange(System.Math.Max(System.Math.Abs(c.transform.position.x), System.Math.Abs(c.transform.position.y)), 0, 1.4f));
		// Start opens the scene again, which clears the earlier chips. From 50 and To 40 still
		// give chips 40 through 50, 11 in all.
		Start("3", "50", "40");
		Frames(50);
		Assert.Equal(Enumerable.Range(40, 11), Spawned());
	}

	[Fact]
	public void FromZeroBringsChipZero () {
		// A From of 0 brings in the separate ZERO chip as well.
		Start("1", "0", "3");
		Frames(50);
		Assert.Equal(new[] { 0, 1, 2, 3 }, Spawned());
	}

	[Fact]
	public void TheSlidePopsUpOnceAfterFourSeconds () {
		Start("3", "5", "10");
		// At 3.9 s there is no slot yet, and at 4.1 s there is one.
		Frames(195);
		Assert.Null(GameObject.Find("SLOT(Clone)"));
		Frames(10);
		GameObject slot = GameObject.Find("SLOT(Clone)");
		Assert.Equal("(0.05, 2.20)", slot.transform.position.ToString());
		Assert.Same(gen.CROOKED.transform, slot.transform.parent);
		Object.Destroy(slot);
		// Running popUp a second time after the first slot is destroyed brings no new slot within
		// 4.1 s.
		gen.StartCoroutine(gen.popUp());
		Frames(205);
		Assert.Null(GameObject.Find("SLOT(Clone)"));
	}

	[Fact]
	public void TheWheelTheHoseAndTheSawMove () {
		Open();
		Frames(24);
		// Rotate keeps angles in 0..360, so these values are the wrapped results after 0.48 s.
		Assert.Equal(300, wheel.transform.rotation.eulerAngles.z, 1);
		Assert.Equal(270, saw.transform.rotation.eulerAngles.z, 1);
		Assert.Equal(-0.25f, hose.transform.position.x, 2);
		// The hose stays within 1.25 of x = 0 over the next four seconds.
		for (int i = 0; i < 200; i++, Frames(1)) Assert.InRange(hose.transform.position.x, -1.25f, 1.25f);
	}

	[Fact]
	public void TheSelectorListsAndMovesChipsOnlyAndDropsThemAtThePipe () {
		var (ball, chip) = OpenAndTouch(() => selector);
		Vector3 pipe = hose.transform.position;
		Assert.Equal(new Vector3(), ball.transform.position);
		Assert.Equal(1, Ball_Selector.colliders.length);
		Assert.InRange(chip.transform.position.x - pipe.x, -1.2f, 1.2f);
		Assert.Equal(pipe.y - 0.5f, chip.transform.position.y);
		Assert.Equal(0.015f, chip.transform.localScale.x);
		GameObject drop = selector.SpawnRandom();
		// The selector's chip was already a copy, and SpawnRandom copies it again at the pipe
		// while emptying the list.
		Assert.Equal("Chip 7(Clone)(Clone)", drop.name);
		Assert.Equal(pipe, drop.transform.position);
		Assert.Equal(0, Ball_Selector.colliders.length);
	}

	[Fact]
	public void TheSawDestroysChipsOnlyWithAShortExplosion () {
		var (ball, chip) = OpenAndTouch(() => saw);
		Frames(1);
		// The saw's Destroy takes effect in the next frame; the ball that is not a chip remains.
		Assert.Null(GameObject.Find(chip.name));
		Assert.NotNull(GameObject.Find(ball.name));
		Assert.Equal(new Vector3(1, 1, 0), GameObject.Find("Explosion(Clone)").transform.position);
		// After 0.6 s the explosion has been destroyed.
		Frames(30);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Explosion"));
	}

	[Fact]
	public void FinalPickCatchesTheAmountThenShowsTheEndScreenOnce () {
		Start("3", "5", "10");
		Draw();
		Assert.Equal(3, pick.colliders.length);
		foreach (GameObject caught in pick.colliders) {
			Assert.Equal(0.045f, caught.transform.localScale.x);
			Vector2 velocity = caught.GetComponent<Rigidbody2D>().velocity;
			Assert.Equal((20f, -2f), (velocity.x, velocity.y));
		}
		string[] numbers = pick.WinningComboText.text.Split(',');
		// The winning numbers are distinct and lie within From 5 to To 10.
		Assert.Equal(3, numbers.Distinct().Count());
		Assert.All(numbers, n => Assert.InRange(int.Parse(n), 5, 10));
		Assert.True(pick.PlayAgainBut.enabled && pick.PlayAgainText.enabled && pick.Board.enabled && pick.Blue.enabled && pick.WinningComboText.enabled);
		Assert.False(pick.StartBut.interactable || pick.ResetBut.interactable);
		Assert.Equal(new Vector3(), GameObject.Find("Fireworks(Clone)").transform.position);
		// A chip that arrives after the end leaves the three picked numbers unchanged, and the
		// fireworks are gone 2.2 s later.
		Touch(pick, Chip());
		Frames(110);
		Assert.Equal(3, pick.stringer.length);
		Assert.Null(GameObject.Find("Fireworks(Clone)"));
	}

	[Fact]
	public void PlayAgainShowsWhatWasUsedAndMenuLoadsTheMenu () {
		Start("4", "2", "9");
		Draw();
		Press(pick.PlayAgainBut, pick, "PLAYNOW");
		Frames(1);
		// The reloaded scene shows the settings from the last Start rather than the defaults.
		Assert.Equal(new[] { "4", "2", "9" }, Fields());
		Press(menuButton, pick, "LOADMENU");
		Assert.Equal(0, Application.loadedLevel);
	}
}
