// Stands in for the Unity engine's player loop: the part of the engine that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		// The live scene objects; prefabs are kept out of it and get no Awake, Start or Update.
		public static List<GameObject> objects = new List<GameObject>();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float wait;
		}

		static List<Routine> routines = new List<Routine>();

		public static GameObject Prefab(GameObject original)
		{
			objects.Remove(original);
			return original;
		}

		// Runs the given seconds of frames, Application.targetFrameRate a second.
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds * Application.targetFrameRate); n > 0; n--)
				Frame();
		}

		static List<MonoBehaviour> Scripts() => objects.Where(o => o.activeInHierarchy)
			.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(s => s.enabled).ToList();

		static void Frame()
		{
			foreach (var s in Scripts().Where(s => !s.awoken))
			{
				s.awoken = true;
				s.Call("Awake");
			}
			foreach (var s in Scripts().Where(s => !s.started))
			{
				s.started = true;
				s.Call("Start");
			}
			foreach (var s in Scripts().Where(s => !s.destroyed))
				s.Call("Update");
			foreach (var r in routines.ToArray())
			{
				r.wait -= Time.deltaTime;
				if (r.owner.destroyed)
					routines.Remove(r);
				else if (r.wait <= 0.0001f)
				{
					routines.Remove(r);
					Step(r.owner, r.steps);
				}
			}
			foreach (var o in objects.Where(o => o.activeInHierarchy).ToArray())
				foreach (var body in o.components.OfType<Rigidbody>())
					o.transform.position += body.velocity * Time.deltaTime;
			if (SceneManager.pending >= 0)
			{
				objects.ToList().ForEach(Object.Destroy);
				routines.Clear();
				SceneManager.active = SceneManager.pending;
				SceneManager.pending = -1;
				SceneManager.build(SceneManager.active);
			}
		}

		// Runs a coroutine up to its next yield; WaitForSeconds counts scaled time.
		internal static void Step(MonoBehaviour owner, IEnumerator steps)
		{
			if (steps.MoveNext())
				routines.Add(new Routine { owner = owner, steps = steps, wait = (steps.Current as WaitForSeconds)?.seconds ?? 0 });
		}
	}
}
