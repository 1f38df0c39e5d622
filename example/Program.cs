// Plays the engine's part with the stand-in in stubs/: builds the scenes as the editor wires them, runs frames,
// types into the fields, presses the buttons and delivers the collisions.
// Usage: dotnet run --project example -- AMOUNT FROM TO
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Console = System.Console;

public static class Program {
	/// <summary>
	/// Each Engine.Step advances game time by this much, so 50 frames make one second and a
	/// 30-second run is 1500 frames.
	/// </summary>
	public const float FrameStep = 0.02f;
	public static MenuListener menu;
	public static Button playButton, exitButton, menuButton;
	public static Infinite_Rotate wheel;
	public static HOSE hose;
	public static Saw saw;
	public static Ball_Selector selector;
	public static FINALPICK pick;
	public static Ball_Gen gen;
	/// <summary>
	/// Chips already handed to the selector or dropped by the pipe, so each chip enters the
	/// selector at most once; Build clears it because loading a level removes every earlier object.
	/// </summary>
	static HashSet<GameObject> seen = new HashSet<GameObject>();
	/// <summary>
	/// Game time at which the pipe may drop its next chip; at 0 the first drop can happen on the
	/// first frame that meets the other conditions.
	/// </summary>
	static float nextDrop;

	static T Add<T> (string name) where T : Component, new() { return new GameObject(name).AddComponent<T>(); }

	/// <summary>
	/// The end-screen parts start disabled so that FINAL PICK can be seen switching them on; Tick
	/// reports the end screen when PlayAgain.enabled goes from false to true.
	/// </summary>
	static T Hidden<T> (string name) where T : Behaviour, new() {
		T c = Add<T>(name);
		c.enabled = false;
		return c;
	}

	/// <summary>
	/// Typing goes through textComponent, so the Text passed here is the one both the generator and
	/// Show read the value from.
	/// </summary>
	static InputField Field (Text shown) {
		InputField field = Add<InputField>(shown.name + " field");
		field.textComponent = shown;
		return field;
	}

	/// <summary>
	/// Chips are assets, not scene objects: they are found by tag only after they are instantiated,
	/// and the tests read the number back from the name "Chip N".
	/// </summary>
	static GameObject Chip (int number) {
		GameObject chip = Engine.Asset("Chip " + number);
		chip.tag = "Chip";
		chip.AddComponent<Rigidbody2D>();
		chip.AddComponent<Collider2D>();
		return chip;
	}

	// Builds the scene that Application.LoadLevel asks for: 0 the menu, 1 the bingo scene.
	public static void Build (int level) {
		seen.Clear();
		if (level == 0) {
			menu = Add<MenuListener>("Menu");
			playButton = Add<Button>("Play");
			exitButton = Add<Button>("Exit");
			return;
		}
		wheel = Add<Infinite_Rotate>("Wheel");
		hose = Add<HOSE>("HOSE");
		saw = Add<Saw>("Saw");
		saw.explosion = Engine.Asset("Explosion");
		saw.explosion.tag = "Explosion";
		selector = Add<Ball_Selector>("Selector");
		selector.pipe = hose.gameObject;
		pick = Add<FINALPICK>("FINAL PICK");
		pick.exit = new GameObject("Exit");
		pick.fireworks = Engine.Asset("Fireworks");
		pick.PlayAgain = Hidden<Image>("Play again");
		pick.PlayAgainBut = Hidden<Button>("Play again button");
		pick.PlayAgainText = Hidden<Text>("Play again text");
		pick.Board = Hidden<Image>("Board");
		pick.Blue = Hidden<Image>("Blue");
		pick.WinningComboText = Hidden<Text>("Winning combo");
		menuButton = Add<Button>("Menu button");
		gen = Add<Ball_Gen>("Generator");
		gen.SLOT = Engine.Asset("SLOT");
		gen.CROOKED = new GameObject("CROOKED");
		// One Text serves both the generator's Amount value and FINAL PICK's staticAmount, so a
		// value written by either one is seen by the other.
		gen.AVal = pick.staticAmount = Add<Text>("Amount");
		gen.FromVal = Add<Text>("From");
		gen.ToVal = Add<Text>("To");
		gen.AmountUI = Field(gen.AVal);
		gen.FromUI = Field(gen.FromVal);
		gen.ToUI = Field(gen.ToVal);
		// The Start and Reset buttons are each shared by the generator and FINAL PICK, so locking
		// a button through one script also locks it for the other.
		gen.StartButton = pick.StartBut = Add<Button>("Start");
		gen.Reset = pick.ResetBut = Add<Button>("Reset");
		gen.ZERO = Chip(0);
		// Slot n-1 holds chip n for n from 1 to 56; chip 0 is kept apart as ZERO.
		gen.prefabs = new GameObject[56];
		for (int n = 1; n <= 56; n++) gen.prefabs[n - 1] = Chip(n);
	}

	public static void Press (Button button, MonoBehaviour target, string method) {
		// A click reaches the target only when the button is enabled and interactable, and it goes
		// to every component on the target's object that has the method.
		if (button.enabled && button.interactable) target.gameObject.SendMessage(method);
	}

	public static void Type (InputField field, string value) {
		// A locked field ignores typing, so a value typed after Start leaves the shown value
		// unchanged.
		if (field.interactable) field.textComponent.text = value;
	}

	public static void Touch (MonoBehaviour trigger, GameObject other) {
		// The other object's Collider2D is what arrives, so an object without one delivers null.
		trigger.gameObject.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
	}

	/// <summary>
	/// The fireworks asset itself is never in the scene, so only a spawned copy, named with
	/// "(Clone)", counts.
	/// </summary>
	static bool Fireworks () { return GameObject.Find("Fireworks(Clone)") != null; }

	// One frame, with the physics kept to what the draw needs: new chips enter the selector; once the slide is up
	// the pipe drops one every 0.25 s into FINAL PICK; when the end screen starts the listed chips fall on the saw.
	public static void Tick () {
		// seen.Add is true only the first time a chip is met, so each new chip is touched into the
		// selector once.
		foreach (GameObject chip in GameObject.FindGameObjectsWithTag("Chip")) if (seen.Add(chip)) {
			Console.WriteLine($"chip spawns: {chip.name} at {chip.transform.position}");
			Touch(selector, chip);
		}
		// A drop needs the slide up (switcher false), FINAL PICK still open, at least one listed
		// chip and 0.25 s since the last drop.
		if (!gen.switcher && pick.onOff && Ball_Selector.colliders.length > 0 && Time.time >= nextDrop) {
			nextDrop = Time.time + 0.25f;
			GameObject drop = selector.SpawnRandom();
			// Marked as seen so that the next frame's scan does not send the dropped chip back
			// into the selector.
			seen.Add(drop);
			// Comparing the count before and after the touch shows whether FINAL PICK kept the
			// chip.
			int caught = pick.colliders.length;
			Touch(pick, drop);
			if (pick.colliders.length > caught) Console.WriteLine("FINAL PICK catches " + drop.name);
			// FINAL PICK closing on this touch means the draw is over, so every chip still listed
			// by the selector is touched onto the saw.
			if (!pick.onOff) {
				foreach (object listed in Ball_Selector.colliders) Touch(saw, (GameObject)listed);
				Console.WriteLine("the saw's explosions: " + GameObject.FindGameObjectsWithTag("Explosion").Length);
			}
		}
		// Snapshots taken before the frame, so that the lines below report only the changes that
		// this frame made.
		bool slide = gen.switcher, screen = pick.PlayAgain.enabled, fireworks = Fireworks();
		Engine.Step(FrameStep);
		if (slide && !gen.switcher) Console.WriteLine("the slide pops up under CROOKED");
		if (!screen && pick.PlayAgain.enabled) Console.WriteLine($"end screen: winning numbers {pick.WinningComboText.text}; Play again {pick.PlayAgainBut.enabled}; Start {pick.StartBut.interactable}, Reset {pick.ResetBut.interactable}");
		if (fireworks != Fireworks()) Console.WriteLine(fireworks ? "fireworks gone" : "fireworks shown at the origin");
	}

	static void Show (string when) {
		Console.WriteLine($"{when}: Amount {gen.AVal.text}, From {gen.FromVal.text}, To {gen.ToVal.text}; Start {gen.StartButton.interactable}, Reset {gen.Reset.interactable}, fields {gen.AmountUI.interactable}");
	}

	// Opens the menu and presses Play; the bingo scene's first frame runs Start.
	public static void Open () {
		Engine.loader = Build;
		Application.LoadLevel(0);
		Press(playButton, menu, "Play");
		Engine.Step(FrameStep);
		Show("bingo scene");
	}

	public static void Start (string amount, string from, string to) {
		Open();
		Type(gen.AmountUI, amount);
		Type(gen.FromUI, from);
		Type(gen.ToUI, to);
		Press(gen.StartButton, gen, "spawnBingoBalls");
		Show("Start pressed");
	}

	public static int Main (string[] args) {
		bool quit = false, fireworks = false;
		Application.quitting += () => quit = true;
		System.Array.Resize(ref args, 3);
		Start(args[0] ?? "", args[1] ?? "", args[2] ?? "");
		// The loop stops after 30 s of game time, or once fireworks have appeared and then gone
		// again; the Tick in the loop header runs after each check.
		for (float end = Time.time + 30; Time.time < end && !(fireworks && !Fireworks()); Tick()) fireworks |= Fireworks();
		Console.WriteLine($"wheel at {wheel.transform.rotation.eulerAngles.z:0}°, saw at {saw.transform.rotation.eulerAngles.z:0}°, hose x {hose.transform.position.x:0.00}");
		Press(pick.PlayAgainBut, pick, "PLAYNOW");
		Engine.Step(FrameStep);
		Show("Play again");
		Press(menuButton, pick, "LOADMENU");
		Console.WriteLine("Menu: scene " + Application.loadedLevel);
		Press(exitButton, menu, "Exit");
		Console.WriteLine("quit " + quit);
		// The exit code is 0 only if pressing Exit raised Application.quitting.
		return quit ? 0 : 1;
	}
}
