// Stand-in for the engine's player loop: the host calls Frame() once per frame. It calls Start
// before a component's first Update, then Update, FixedUpdate, OnPreCull on cameras' objects,
// renders the cameras, runs OnGUI passes, resumes coroutines and pending Destroys, and moves Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
		/// Exceptions the scripts threw inside engine calls; the engine logs them and goes on.
		public static List<Exception> exceptions = new List<Exception>();
		/// Events the host hands to OnGUI on the next frame, between Layout and Repaint.
		public static List<Event> pendingEvents = new List<Event>();
		/// <summary>
		/// Frame hands this fixed step to Time.Advance on every frame, so game time moves by 1/32 s
		/// per frame however long the frame really took; the engine measures real elapsed time
		/// instead.
		/// </summary>
		public static float deltaTime = 1f / 32f;

		/// Destroys every object and clears the engine's static state, for a new scene.
		public static void Reset()
		{
			foreach (GameObject g in Object.live.OfType<GameObject>().Where(g => g.transform.parent == null).ToArray()) g.DestroyTree();
			Object.live.Clear();
			Object.pendingDestroy.Clear();
			coroutines.Clear();
			exceptions.Clear();
			pendingEvents.Clear();
			Time.Reset();
			GUI.Reset();
			Shader.globals.Clear();
			Resources.registered.Clear();
			Application.Reset();
			Screen.Reset();
			Input.Reset();
			RenderTexture.active = null;
			Gizmos.icons.Clear();
		}

		static bool Runs(Component c)
		{
			if (c.destroyed || c.owner == null || !c.owner.activeInHierarchy) return false;
			if (c is Behaviour && !((Behaviour)c).enabled) return false;
			return Application.isPlaying || c.GetType().IsDefined(typeof(ExecuteInEditMode), true);
		}
		static MonoBehaviour[] Behaviours() { return Object.live.OfType<MonoBehaviour>().Where(Runs).ToArray(); }

		/// Nothing runs once the program has asked to quit.
		public static void Frame()
		{
			if (Application.quitRequested) return;
			Time.Advance(deltaTime);
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
			// FixedUpdate runs exactly once per frame here, just before Update and with the same
			// step; the engine runs it zero or more times per frame on its own fixed timestep.
			foreach (MonoBehaviour b in Behaviours()) if (Runs(b)) Call(b, "FixedUpdate");
			foreach (MonoBehaviour b in Behaviours()) if (Runs(b)) Call(b, "Update");
			ResumeCoroutines(false);
			foreach (MonoBehaviour b in Behaviours()) if (Runs(b)) Call(b, "LateUpdate");
			foreach (Camera cam in Object.live.OfType<Camera>().Where(c => Runs(c)).OrderBy(c => c.depth).ToArray())
			{
				foreach (MonoBehaviour b in cam.gameObject.components.OfType<MonoBehaviour>().ToArray()) if (Runs(b)) Call(b, "OnPreCull");
				cam.Render();
			}
			GUI.BeginFrame();
			List<Event> events = new List<Event> { new Event { type = EventType.Layout } };
			events.AddRange(pendingEvents);
			pendingEvents.Clear();
			events.Add(new Event { type = EventType.Repaint });
			foreach (Event e in events)
			{
				Event.current = e;
				foreach (MonoBehaviour b in Behaviours()) if (Runs(b)) { GUI.BeginCall(); Call(b, "OnGUI"); }
			}
			Event.current = new Event();
			ResumeCoroutines(true);
			Input.EndFrame();
			foreach (KeyValuePair<Object, float> pending in Object.pendingDestroy.ToArray())
				if (pending.Value <= Time.time) { Object.pendingDestroy.Remove(pending); Object.DestroyImmediate(pending.Key); }
		}

		/// Runs frames until the condition holds or the count runs out; true when it held.
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				Frame();
				if (i % 8 == 7) System.Threading.Thread.Sleep(2);
			}
			return condition();
		}
		public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }

		public static void DrawGizmos()
		{
			foreach (MonoBehaviour b in Object.live.OfType<MonoBehaviour>().Where(c => !c.destroyed && c.owner.activeInHierarchy).ToArray()) Call(b, "OnDrawGizmos");
		}

		internal static Type FindType(string name)
		{
			if (!typesByName.ContainsKey(name))
				typesByName[name] = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
					.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
			return typesByName[name];
		}

		/// The most derived declaration of each signature, down to the scripts' own classes.
		static IEnumerable<MethodInfo> Methods(Type type, string name)
		{
			HashSet<string> seen = new HashSet<string>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethod && seen.Add(string.Join(",", m.GetParameters().Select(p => p.ParameterType.FullName))))
						yield return m;
		}

		static object Invoke(Component c, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator && c is MonoBehaviour) Host.StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
				return result;
			}
			catch (TargetInvocationException e) { Fail(e.InnerException); }
			return null;
		}
		internal static void Fail(Exception e)
		{
			exceptions.Add(e);
			Debug.LogError(e.ToString());
		}

		internal static void Awaken(Component c)
		{
			if (c.awoken || !(c is MonoBehaviour)) return;
			if (!Application.isPlaying && !c.GetType().IsDefined(typeof(ExecuteInEditMode), true)) return;
			c.awoken = true;
			Call(c, "Awake");
		}

		/// Calls a parameterless engine message if the component has one.
		internal static void Call(Component c, string name)
		{
			if (!(c is MonoBehaviour)) return;
			MethodInfo m = Methods(c.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m != null) Invoke(c, m, new object[0]);
		}

		/// A method of that name with one parameter gets the value, one with none is called without it.
		internal static bool Send(Component c, string name, object value)
		{
			MethodInfo[] found = Methods(c.GetType(), name).ToArray();
			MethodInfo one = found.FirstOrDefault(x => x.GetParameters().Length == 1 && (value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
			MethodInfo none = found.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (one != null) Invoke(c, one, new object[] { value });
			else if (none != null) Invoke(c, none, new object[0]);
			else return false;
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Fail(e); more = false; }
			if (!more)
			{
				co.done = true;
				coroutines.Remove(co);
				foreach (Coroutine parent in coroutines.Where(p => p.waitFor == co).ToArray()) { parent.waitFor = null; Step(parent); }
				return;
			}
			co.waitFor = co.routine.Current;
			co.yieldFrame = Time.frameCount;
			if (co.waitFor is IEnumerator) co.waitFor = StartCoroutine(co.owner, (IEnumerator)co.waitFor);
			if (co.waitFor is WaitForSeconds) co.waitFor = Time.time + ((WaitForSeconds)co.waitFor).seconds;
			if (co.waitFor is Coroutine && ((Coroutine)co.waitFor).done) { co.waitFor = null; Step(co); }
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.waitFor;
			if (endOfFrame) return w is WaitForEndOfFrame;
			if (w == null) return co.yieldFrame < Time.frameCount;
			if (w is float) return Time.time >= (float)w;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is Coroutine) return false;
			if (w is WaitForEndOfFrame) return false;
			return co.yieldFrame < Time.frameCount;
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				if (co.owner == null || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); co.done = true; continue; }
				if (Ready(co, endOfFrame)) Step(co);
			}
		}
	}
}
