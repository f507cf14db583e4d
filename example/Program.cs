// Plays the engine's part: builds the scene in code, sends the script messages each 0.02 s frame,
// and turns typed commands into joystick moves, button presses and things touching the triggers.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using uHZD;
using Object = UnityEngine.Object;

/// <summary>
/// Static host for the game scripts: Build sets up one scene, Execute turns a command into input or
/// frames, and Status reports the player in one line; the tests use the same three methods.
/// </summary>
public static class Program
{
	/// <summary>
	/// Set by each Build and read by Execute and Status, so Build must run before either.
	/// </summary>
	public static PlayerController pc;
	static GameManager gm;

	/// <summary>
	/// Command word to the PlayerController method that Call invokes by name, as an on-screen
	/// button would.
	/// </summary>
	static readonly Dictionary<string, string> buttons = new Dictionary<string, string>
	{
		{ "fly", "Fly" }, { "ground", "Ground" }, { "run", "PlayerRun" }, { "heal", "SpellHeal" }, { "attack", "PlayerAttack" },
		{ "swipe", "SpellSwipe" }, { "back", "SpellBeckAttack" }, { "eat", "PlayerFood" }, { "jump", "PlayerJump" },
	};

	public static void Main()
	{
		Build();
		Console.WriteLine(Status());
		for (string line; (line = Console.ReadLine()) != null;)
		{
			Execute(line);
			Console.WriteLine(Status());
		}
	}

	// What the Unity scene holds, with the inspector values; then Awake and Start.
	public static PlayerController Build()
	{
		// Empties the scene, inactive objects included, so each later Build, as every test runs,
		// starts from nothing; the loop walks a copied array, so destroying inside it is fine.
		foreach (GameObject old in Object.FindObjectsOfType<GameObject>(true)) Object.Destroy(old);
		// GameManager and PlayerController share this object, so either is reached from the other
		// with GetComponent.
		GameObject main = Make("GameManager", typeof(GameManager), typeof(PlayerController));
		gm = main.GetComponent<GameManager>();
		pc = main.GetComponent<PlayerController>();
		pc.player = Make("player", typeof(Rigidbody));
		Animation anim = Add<Animation>("pony1");
		foreach (string clip in new[] { "IdleA", "Run", "Walk", "GrazeA", "Buck", "Fly" }) anim.AddClip(new AnimationClip(), clip);
		Make("WingsTypeA", typeof(Animator));
		Make("SingleJoyBack", typeof(GUITexture));
		Make("FadeRed", typeof(Image), typeof(FadeRed));
		pc.lanridor = Add<GBNHZshow>("GBNHZshow");
		Make("LANRIDORFlurry", typeof(LANRIDORFlurry));
		Make("GameMenu");
		// One AudioSource per sound; the stub's Play prints "sound: " and this name, which the
		// tests count.
		foreach (string sound in new[] { "soundPlayerAttack", "soundPunch", "soundJump", "soundEat", "soundLvl", "soundWin", "soundPlayerDamage", "soundDie" })
			Make(sound, typeof(AudioSource));
		pc.PTC = Make("PTC", typeof(BoxCollider), typeof(PlayerTriggerCollider)).GetComponent<PlayerTriggerCollider>();
		pc.PTCBack = Make("PTCBack", typeof(BoxCollider), typeof(PlayerTriggerCollider)).GetComponent<PlayerTriggerCollider>();
		pc.btnFood = Make("btnFood");
		pc.btnFly = Make("btnFly");
		pc.btnGround = Make("btnGround");
		pc.Dust = Make("Dust");
		// These start hidden; Execute refuses the ground command while its button is inactive.
		foreach (GameObject hidden in new[] { pc.btnFood, pc.btnGround, pc.Dust }) hidden.SetActive(false);
		pc.barHealth = Add<Image>("barHealth");
		pc.barEnergy = Add<Image>("barEnergy");
		pc.barFood = Add<Image>("barFood");
		pc.barDust = Add<Image>("barDust");
		pc.counterLEVEL = Add<Text>("counterLEVEL");
		pc.TEXTMISS = Add<Text>("TEXTMISS");
		pc.TEXTINFO = Add<Text>("TEXTINFO");
		pc.inHp = Make("inHp", typeof(Image), typeof(fadeStats)).GetComponent<fadeStats>();
		pc.inFd = Make("inFd", typeof(Image), typeof(fadeStats)).GetComponent<fadeStats>();
		pc.trForward = Make("trForward").transform;
		pc.trJump = Make("trJump").transform;
		pc.trJump.parent = pc.player.transform;
		pc.trJump.localPosition = new Vector3(0, 2, 1);
		pc.stPos = Make("stPos").transform;
		pc.stPos.position = new Vector3(0, 750, 0);
		pc.runSpeed = 5;
		pc.turnSpeed = 2;
		pc.attackSpeed = 5;
		pc.healthMax = 100;
		pc.energyMax = 100;
		pc.foodMax = 100;
		pc.dustMax = 20;
		pc.Damage = 10;
		pc.jumpSpeed = 3;
		// Every Awake runs before any Start, and only on enabled behaviours of active objects.
		Send("Awake");
		Send("Start");
		return pc;
	}

	// One frame: FixedUpdate, then Update.
	public static void Frame()
	{
		// Time.deltaTime is fixed at 0.02, so 50 frames make one second.
		Send("FixedUpdate");
		Send("Update");
	}

	public static void Execute(string line)
	{
		// Extra spaces are dropped; joy holds until the next joy, wait N runs N frames (none when
		// N is 0 or less), and anything unmatched prints the usage line.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 3 && w[0] == "joy" && float.TryParse(w[1], out float x) && float.TryParse(w[2], out float y))
			gm.JoyPos = new Vector2(x, y);
		else if (w.Length == 2 && w[0] == "wait" && int.TryParse(w[1], out int frames))
			for (int i = 0; i < frames; i++) Frame();
		else if (w.Length == 1 && (w[0] == "food" || w[0] == "water"))
			Enter(pc.PTC, Thing(w[0], w[0]));
		else if (w.Length == 2 && (w[0] == "animal" || w[0] == "behind"))
		{
			// Any word becomes the kind, but BotController counts kills only for wolf, bear and
			// stag.
			GameObject animal = Thing(w[1], "Animal");
			BotController bot = animal.AddComponent<BotController>();
			bot.kind = w[1];
			// In the tests one attack takes this to 10 and a second to 0.
			bot.healthCurrent = 20;
			Enter(w[0] == "animal" ? pc.PTC : pc.PTCBack, animal);
		}
		else if (w.Length == 1 && buttons.ContainsKey(w[0]))
		{
			// fly and ground follow their on-screen buttons and do nothing while hidden; other
			// buttons always call.
			if ((w[0] == "fly" && !pc.btnFly.activeSelf) || (w[0] == "ground" && !pc.btnGround.activeSelf))
				Console.WriteLine("that button is hidden");
			else
				Call(pc, buttons[w[0]]);
		}
		else
			Console.WriteLine("commands: joy X Y, fly, ground, run, heal, attack, swipe, back, eat, jump, food, water, animal KIND, behind KIND (KIND: wolf, bear, stag), wait N");
	}

	public static string Status()
	{
		// Stays empty when nothing plays; the stub plays one clip at a time, so at most one name
		// matches.
		string clip = "";
		foreach (AnimationState state in pc.anim) if (pc.anim.IsPlaying(state.name)) clip = state.name;
		return "health " + pc.healthCurrent + " energy " + pc.energyCurrent + " food " + pc.foodCurrent + " dust " + pc.dustCurrent
			+ " XP " + gm.playerInfo.XP + " level " + gm.playerInfo.PLEVEL + " pos " + pc.player.transform.position
			+ " vel " + pc.player.GetComponent<Rigidbody>().velocity + " clip " + clip + " | " + pc.TEXTMISS.text + " | " + pc.TEXTINFO.text
			+ " | buttons:" + (pc.btnFly.activeSelf ? " fly" : "") + (pc.btnGround.activeSelf ? " land" : "") + (pc.btnFood.activeSelf ? " eat" : "")
			+ " | " + gm.gameState;
	}

	static GameObject Make(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	static T Add<T>(string name) where T : Component
	{
		return Make(name, typeof(T)).GetComponent<T>();
	}

	static GameObject Thing(string name, string tag)
	{
		// The BoxCollider gives Enter a Collider to pass; food and water are tagged with their own
		// name, animals with "Animal".
		GameObject go = Make(name, typeof(BoxCollider));
		go.tag = tag;
		return go;
	}

	// What was in the trigger leaves it, and the new thing enters.
	static void Enter(PlayerTriggerCollider trigger, GameObject thing)
	{
		// The old occupant leaves first so the trigger holds only the new thing; an occupant
		// already destroyed compares equal to null and gets no exit call.
		if (trigger.colobj != null) Call(trigger, "OnTriggerExit", trigger.colobj.GetComponent<Collider>());
		Call(trigger, "OnTriggerEnter", thing.GetComponent<Collider>());
	}

	// A message to every enabled behaviour on an active object, over a copy of the list.
	static void Send(string message)
	{
		// The array is built before the loop, so objects made during the message miss it, and
		// behaviours destroyed earlier in the same pass fail the null check.
		foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
			if (behaviour != null && behaviour.enabled) Call(behaviour, message);
	}

	static void Call(object target, string method, params object[] args)
	{
		// Public or private instance methods by name; an unknown name does nothing, because
		// GetMethod gives null and ?. skips the call.
		target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
	}
}
