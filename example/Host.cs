// The example host: it plays the engine's part. It opens the menu, runs the frames and takes the
// player's clicks and the physics contacts as typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Turns each typed command into the engine event or script call it names and returns a one-line
/// report; each command reads its argument words by position.
/// </summary>
public static class Host
{
	// An optional seed makes the quests drawn and the game's other chances repeatable.
	public static void Main(string[] args)
	{
		if (args.Length > 0)
			Random.InitState(int.Parse(args[0]));
		Open(0);
		Console.WriteLine("Menu opened. Commands: wait S, click Type.Method [N], touch TAG, leave TAG, hit NAME [OTHER], break, drive KMH GEAR, show");
		string line;
		// The loop stops when a script calls Application.Quit or input ends; blank lines are
		// skipped, so Do always gets a first word.
		while (!Application.quitting && (line = Console.ReadLine()) != null)
			if (line.Trim().Length > 0)
				Console.WriteLine(Do(line));
	}

	public static void Open(int scene)
	{
		Scenes.Register();
		SceneManager.LoadScene(scene);
		// At the default 50 frames a second, 0.04 s is two frames: the first applies the pending
		// load at its end and builds the scene, and the second wakes, starts and updates the new
		// scripts.
		Engine.Run(0.04f);
	}

	/// <summary>
	/// Matches by name among active objects only and gives the first, or null.
	/// </summary>
	public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);

	public static string Do(string line)
	{
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Only a level scene has a Player-tagged man; in the menu this is null.
		var man = GameObject.FindGameObjectWithTag("Player");
		switch (w[0])
		{
			case "wait":
				// The invariant culture means the decimal point is always a dot; "wait 1.5" runs
				// round(1.5 × 50) = 75 frames.
				Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
				return "waited " + w[1] + " s";
			case "click":
				var call = w[1].Split('.');
				// The type is looked up by full name in the game scripts' assembly, and the first
				// active component of that type is the target.
				var type = typeof(MenuController).Assembly.GetType(call[0]);
				var target = type == null ? null : Object.FindObjectOfType(type);
				if (target == null)
					return "no " + w[1] + " in this scene";
				// An optional integer becomes the method's only argument; without one, the method
				// is invoked with no arguments.
				var args = w.Length > 2 ? new object[] { int.Parse(w[2]) } : null;
				// DoNotWrapExceptions lets a script's own exception come out as itself rather than
				// inside a TargetInvocationException.
				type.GetMethod(call[1]).Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
				return "clicked " + string.Join(" ", w.Skip(1));
			case "touch":
			case "leave":
				var trigger = GameObject.FindGameObjectWithTag(w[1]);
				if (man == null || trigger == null)
					return "no " + w[1] + " to " + w[0];
				man.SendMessage(w[0] == "touch" ? "OnTriggerEnter" : "OnTriggerExit", trigger.GetComponent<Collider>());
				return "the man " + (w[0] == "touch" ? "entered " : "left ") + w[1];
			case "hit":
				var a = Find(w[1]);
				// Given one name, the other side is the man's PlayerBody object.
				var b = w.Length > 2 ? Find(w[2]) : GameObject.FindGameObjectWithTag("PlayerBody");
				if (a == null || b == null)
					return "nothing to hit";
				// Both sides get OnCollisionEnter, and each carries the other's collider.
				a.SendMessage("OnCollisionEnter", new Collision { collider = b.GetComponent<Collider>() });
				b.SendMessage("OnCollisionEnter", new Collision { collider = a.GetComponent<Collider>() });
				return a.name + " and " + b.name + " collided";
			case "break":
				// The joint is looked for on the man first and then up through his parents, which
				// in a level means the vehicle.
				var joint = man?.GetComponentInParent<FixedJoint>();
				if (joint == null)
					return "no joint to break";
				joint.gameObject.SendMessage("OnJointBreak", joint.breakForce);
				// The joint is destroyed after the message, so a second break reports that there
				// is no joint.
				Object.Destroy(joint);
				return "the joint broke";
			case "drive":
				var dashboard = (RCCDashboardInputs)Object.FindObjectOfType(typeof(RCCDashboardInputs));
				var motorcycle = (RMCRealisticMotorcycleController)Object.FindObjectOfType(typeof(RMCRealisticMotorcycleController));
				if (dashboard == null)
					return "no vehicle in this scene";
				// The one speed is given both to the dashboard's KMH and to the motorcycle's
				// Speed.
				dashboard.KMH = motorcycle.Speed = float.Parse(w[1], CultureInfo.InvariantCulture);
				dashboard.Gear = int.Parse(w[2]);
				return "driving at " + w[1] + " km/h in gear " + w[2];
			case "show":
				var shown = Engine.objects.Where(o => o.activeInHierarchy).Select(o => "  " + o.name + " " + o.transform.position + " " + o.transform.eulerAngles
					+ (o.GetComponent<Text>() is Text t ? " \"" + t.text.Replace("\n", " ") + "\"" : "")
					+ (o.GetComponent<Toggle>() is Toggle g ? (g.isOn ? " on" : " off") : "")
					+ (o.GetComponent<RectTransform>() is RectTransform r ? " size " + r.sizeDelta.x + "x" + r.sizeDelta.y : ""));
				// The coin count reads 0 when it has never been saved.
				return "scene " + SceneManager.GetActiveScene().name + "\n" + string.Join("\n", shown) + "\n  coins " + PlayerPrefs.GetInt("Coins");
		}
		return "unknown command: " + line;
	}
}
