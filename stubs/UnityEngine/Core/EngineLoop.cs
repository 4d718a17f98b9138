// Stand-in for the Unity engine's player loop (the engine has no public class for it; this is the entry the
// start, host/, calls). It keeps the scene (root objects, behaviours), calls the lifecycle methods found by
// reflection, runs coroutines, deferred Destroy, scene loads and Quit.
//
// Host-facing API:
//   EngineLoop.RegisterScene(string name, Action build)  scene table used by Application.LoadLevel(Additive);
//       while `build` runs, Awake/OnEnable wait until it returns (as the engine loads a scene whole before
//       its Awake calls), so the builder can set inspector fields after AddComponent.
//   EngineLoop.FrameTime            simulated seconds per frame (default 1/60) so runs repeat exactly.
//   EngineLoop.RunFrame()           one frame: pending scene loads, Start, FixedUpdate steps (Time.fixedDeltaTime),
//       Update, coroutines (null / WaitForSeconds / nested), LateUpdate, OnGUI (once), WaitForEndOfFrame,
//       deferred Destroy, and, after Application.Quit: OnApplicationQuit then destroy all (OnDisable/OnDestroy).
//   EngineLoop.Run(int maxFrames)   frames until Application.Quit or maxFrames; returns the frames run.
//   EngineLoop.IsQuitting           true once Application.Quit was called; HasQuit once shut down.
//   EngineLoop.CreatePrefab(string) a GameObject kept out of the scene (an asset): no lifecycle, not found by
//       Find, survives LoadLevel; Instantiate makes live copies.
//   OnApplicationFocus(true) goes once to the started behaviours in the first frame.
//   EngineLoop.Reset()              a fresh engine for another start in the same process: destroys what is alive in
//       the scene (OnDisable/OnDestroy), empties the scene table, clears time, input and the quit flags.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal sealed class Hooks
		{
			public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationQuit, OnApplicationFocus;
		}

		enum Phase { Outside, Fixed, Update, Late, GUI, EndOfFrame }

		struct PendingDestroy
		{
			public Object target;
			public float dueTime;
		}

		struct PendingLoad
		{
			public string name;
			public bool additive;
		}

		internal static readonly List<Transform> sRootObjects = new List<Transform>();
		internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> sPendingStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<PendingDestroy> sDestroyQueue = new List<PendingDestroy>();
		static readonly List<PendingLoad> sPendingLoads = new List<PendingLoad>();
		static readonly List<string> sSceneNames = new List<string>();
		static readonly Dictionary<string, Action> sSceneBuilders = new Dictionary<string, Action>();
		static readonly Dictionary<Type, Hooks> sHooks = new Dictionary<Type, Hooks>();
		static readonly object[] sFocusArgs = { true };

		static int sSuspendActivation;
		static Phase sPhase = Phase.Outside;
		static bool sFocusSent;

		internal static string sLoadedLevelName = string.Empty;
		internal static int sLoadedLevel = -1;

		/// <summary>
		/// Time moves on by this fixed step each frame, rather than by measured real time as in
		/// Unity. Runs with the same input therefore give the same frames.
		/// </summary>
		public static float FrameTime { get; set; } = 1f / 60f;
		public static bool IsQuitting { get; private set; }
		public static bool HasQuit { get; private set; }

		public static void RegisterScene(string name, Action build)
		{
			if (!sSceneBuilders.ContainsKey(name)) sSceneNames.Add(name);
			sSceneBuilders[name] = build;
		}

		public static void Reset()
		{
			foreach (Transform root in sRootObjects.ToArray())
				if (Object.IsAlive(root)) DestroyNow(root.gameObject);
			sRootObjects.Clear();
			sBehaviours.Clear();
			sPendingStart.Clear();
			sCoroutines.Clear();
			sDestroyQueue.Clear();
			sPendingLoads.Clear();
			sSceneNames.Clear();
			sSceneBuilders.Clear();
			sSuspendActivation = 0;
			sPhase = Phase.Outside;
			sFocusSent = false;
			sLoadedLevelName = string.Empty;
			sLoadedLevel = -1;
			FrameTime = 1f / 60f;
			IsQuitting = false;
			HasQuit = false;
			Time.Reset();
			Input.Reset();
		}

		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.mIsAsset = true;
			sRootObjects.Remove(go.transform);
			return go;
		}

		public static int Run(int maxFrames)
		{
			int frames = 0;
			while (frames < maxFrames && !HasQuit)
			{
				RunFrame();
				frames++;
			}
			return frames;
		}

		public static void RunFrame()
		{
			if (HasQuit) return;
			Time.BeginFrame(FrameTime);
			ProcessPendingLoads();
			DrainStarts();
			// Focus goes out only once, as true, in the first frame. Unity calls
			// OnApplicationFocus again each time the player gains or loses focus, and this loop
			// never sends false.
			if (!sFocusSent)
			{
				sFocusSent = true;
				foreach (MonoBehaviour mb in sBehaviours.ToArray())
					if (IsRunning(mb)) Call(mb, GetHooks(mb).OnApplicationFocus, sFocusArgs);
			}

			sPhase = Phase.Fixed;
			while (Time.NextFixedStep())
			{
				DrainStarts();
				foreach (MonoBehaviour mb in sBehaviours.ToArray())
					if (IsRunning(mb)) Call(mb, GetHooks(mb).FixedUpdate, null);
			}
			Time.EndFixedSteps();

			sPhase = Phase.Update;
			DrainStarts();
			foreach (MonoBehaviour mb in sBehaviours.ToArray())
				if (IsRunning(mb)) Call(mb, GetHooks(mb).Update, null);
			ResumeCoroutines(Phase.Update);

			sPhase = Phase.Late;
			DrainStarts();
			foreach (MonoBehaviour mb in sBehaviours.ToArray())
				if (IsRunning(mb)) Call(mb, GetHooks(mb).LateUpdate, null);

			sPhase = Phase.GUI;
			// Each running behaviour gets exactly one OnGUI call per frame here. Unity can call
			// OnGUI several times a frame, once for each GUI event such as layout, repaint and
			// input.
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in sBehaviours.ToArray())
				if (IsRunning(mb)) Call(mb, GetHooks(mb).OnGUI, null);

			sPhase = Phase.EndOfFrame;
			// End of frame here comes straight after OnGUI, with nothing rendered. In Unity it
			// follows camera and GUI rendering.
			ResumeCoroutines(Phase.EndOfFrame);
			ProcessDestroyQueue();
			sPhase = Phase.Outside;

			sBehaviours.RemoveAll(mb => mb.mDestroyed);
			Input.EndFrame();
			if (IsQuitting) Shutdown();
		}

		internal static void RequestQuit() { IsQuitting = true; }

		static void Shutdown()
		{
			foreach (MonoBehaviour mb in sBehaviours.ToArray())
				if (!mb.mDestroyed && mb.mAwoken) Call(mb, GetHooks(mb).OnApplicationQuit, null);
			foreach (Transform root in sRootObjects.ToArray())
				if (Object.IsAlive(root)) DestroyNow(root.gameObject);
			sDestroyQueue.Clear();
			sCoroutines.Clear();
			HasQuit = true;
		}

		static bool IsRunning(MonoBehaviour mb) { return !mb.mDestroyed && mb.mOnEnableCalled && mb.mStarted; }

		// lifecycle methods

		internal static Hooks GetHooks(MonoBehaviour mb)
		{
			Type type = mb.GetType();
			Hooks h;
			if (sHooks.TryGetValue(type, out h)) return h;
			h = new Hooks
			{
				Awake = FindHook(type, "Awake", Type.EmptyTypes),
				OnEnable = FindHook(type, "OnEnable", Type.EmptyTypes),
				Start = FindHook(type, "Start", Type.EmptyTypes),
				FixedUpdate = FindHook(type, "FixedUpdate", Type.EmptyTypes),
				Update = FindHook(type, "Update", Type.EmptyTypes),
				LateUpdate = FindHook(type, "LateUpdate", Type.EmptyTypes),
				OnGUI = FindHook(type, "OnGUI", Type.EmptyTypes),
				OnDisable = FindHook(type, "OnDisable", Type.EmptyTypes),
				OnDestroy = FindHook(type, "OnDestroy", Type.EmptyTypes),
				OnApplicationQuit = FindHook(type, "OnApplicationQuit", Type.EmptyTypes),
				OnApplicationFocus = FindHook(type, "OnApplicationFocus", new Type[] { typeof(bool) }),
			};
			sHooks[type] = h;
			return h;
		}

		// the most derived declaration wins; invoking a virtual one dispatches to the override
		static MethodInfo FindHook(Type type, string name, Type[] args)
		{
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, flags, null, args, null);
				if (m != null) return m;
			}
			return null;
		}

		static void Call(MonoBehaviour mb, MethodInfo method, object[] args)
		{
			if (method == null) return;
			try
			{
				// Any hook whose method returns an IEnumerator is started as a coroutine here,
				// Awake and Update included. Unity accepts a coroutine only for some messages,
				// such as Start.
				IEnumerator routine = method.Invoke(mb, args) as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogException(ex.InnerException ?? ex, mb);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex, mb);
			}
		}

		// activation: Awake once, OnEnable for enabled behaviours, through the active part of the hierarchy

		internal static void Activate(GameObject go)
		{
			if (sSuspendActivation > 0 || !Object.IsAlive(go) || !go.activeInHierarchy) return;
			ActivateTree(go);
		}

		static void ActivateTree(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				if (!Object.IsAlive(go) || !go.activeInHierarchy) return;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.mDestroyed) continue;
				if (!mb.mAwoken)
				{
					mb.mAwoken = true;
					Call(mb, GetHooks(mb).Awake, null);
				}
				if (mb.mEnabled && !mb.mOnEnableCalled && !mb.mDestroyed && go.activeInHierarchy)
				{
					mb.mOnEnableCalled = true;
					Call(mb, GetHooks(mb).OnEnable, null);
					if (!mb.mStarted && !mb.mStartQueued)
					{
						mb.mStartQueued = true;
						sPendingStart.Add(mb);
					}
				}
			}
			if (!Object.IsAlive(go)) return;
			foreach (Transform child in go.mTransform.mChildren.ToArray())
				if (Object.IsAlive(child) && child.gameObject.mActiveSelf && go.activeInHierarchy) ActivateTree(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				DisableBehaviour(mb);
				StopCoroutines(mb);
			}
			foreach (Transform child in go.mTransform.mChildren.ToArray())
				if (child.gameObject.mActiveSelf) Deactivate(child.gameObject);
		}

		internal static void DisableBehaviour(MonoBehaviour mb)
		{
			if (!mb.mOnEnableCalled) return;
			mb.mOnEnableCalled = false;
			Call(mb, GetHooks(mb).OnDisable, null);
		}

		static void DrainStarts()
		{
			while (sPendingStart.Count > 0)
			{
				MonoBehaviour[] batch = sPendingStart.ToArray();
				sPendingStart.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					mb.mStartQueued = false;
					if (mb.mDestroyed || mb.mStarted || !mb.mOnEnableCalled) continue;
					mb.mStarted = true;
					Call(mb, GetHooks(mb).Start, null);
				}
			}
		}

		internal static void SuspendActivation() { sSuspendActivation++; }
		internal static void ResumeActivation() { sSuspendActivation--; }

		// destruction

		internal static void QueueDestroy(Object target, float delay)
		{
			sDestroyQueue.Add(new PendingDestroy { target = target, dueTime = Time.time + Math.Max(0f, delay) });
		}

		static void ProcessDestroyQueue()
		{
			bool any = true;
			while (any)
			{
				any = false;
				PendingDestroy[] due = sDestroyQueue.ToArray();
				foreach (PendingDestroy p in due)
				{
					if (p.dueTime > Time.time) continue;
					sDestroyQueue.Remove(p);
					if (Object.IsAlive(p.target)) DestroyNow(p.target);
					any = true;
				}
			}
		}

		internal static void DestroyNow(Object target)
		{
			if (!Object.IsAlive(target)) return;
			GameObject go = target as GameObject;
			if (go != null)
			{
				DisableTree(go);
				if (!Object.IsAlive(go)) return;
				go.mTransform.DetachFromParent();
				DestroyTree(go);
				return;
			}
			if (target is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + target.name + "'. Destroy the game object instead.");
				return;
			}
			Component c = target as Component;
			if (c != null)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					DisableBehaviour(mb);
					StopCoroutines(mb);
					if (mb.mAwoken) Call(mb, GetHooks(mb).OnDestroy, null);
				}
				if (c.mGameObject != null) c.mGameObject.mComponents.Remove(c);
				c.MarkDestroyed();
				return;
			}
			target.MarkDestroyed();
		}

		static void DisableTree(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) DisableBehaviour(mb);
			}
			foreach (Transform child in go.mTransform.mChildren.ToArray()) DisableTree(child.gameObject);
		}

		static void DestroyTree(GameObject go)
		{
			if (go.mDestroyed) return;
			go.mDestroyed = true;
			foreach (Component c in go.mComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					StopCoroutines(mb);
					if (mb.mAwoken && !mb.mDestroyed) Call(mb, GetHooks(mb).OnDestroy, null);
				}
			}
			foreach (Transform child in go.mTransform.mChildren.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.mComponents) c.MarkDestroyed();
			go.MarkDestroyed();
		}

		// scenes

		internal static int SceneCount { get { return sSceneNames.Count; } }

		internal static void RequestLoad(string name, bool additive)
		{
			if (name == null || !sSceneBuilders.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			sPendingLoads.Add(new PendingLoad { name = name, additive = additive });
		}

		internal static void RequestLoad(int index, bool additive)
		{
			if (index < 0 || index >= sSceneNames.Count)
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			RequestLoad(sSceneNames[index], additive);
		}

		static void ProcessPendingLoads()
		{
			// loads asked for while these scenes are built wait for the next frame
			PendingLoad[] loads = sPendingLoads.ToArray();
			sPendingLoads.Clear();
			foreach (PendingLoad load in loads)
			{
				if (!load.additive)
				{
					foreach (Transform root in sRootObjects.ToArray())
						if (Object.IsAlive(root) && !root.gameObject.mDontDestroyOnLoad) DestroyNow(root.gameObject);
					sLoadedLevelName = load.name;
					sLoadedLevel = sSceneNames.IndexOf(load.name);
				}
				sSuspendActivation++;
				try
				{
					// A scene is whatever the registered builder creates. No scene asset is read,
					// as Unity would read one.
					sSceneBuilders[load.name]();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
				}
				finally
				{
					sSuspendActivation--;
				}
				foreach (Transform root in sRootObjects.ToArray())
					if (Object.IsAlive(root)) Activate(root.gameObject);
			}
		}

		internal static IEnumerable<Transform> AllSceneTransforms()
		{
			foreach (Transform root in sRootObjects.ToArray())
				foreach (Transform t in Walk(root)) yield return t;
		}

		static IEnumerable<Transform> Walk(Transform t)
		{
			if (!Object.IsAlive(t)) yield break;
			yield return t;
			foreach (Transform c in t.mChildren.ToArray())
				foreach (Transform d in Walk(c)) yield return d;
		}

		// coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine);
			sCoroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in sCoroutines.ToArray())
				if (co.mOwner == owner && !co.mDone) Finish(co);
		}

		static void Finish(Coroutine co)
		{
			co.mDone = true;
			sCoroutines.Remove(co);
			foreach (Coroutine waiter in sCoroutines.ToArray())
				if (waiter.mWait == Coroutine.Wait.OnCoroutine && waiter.mWaitOn == co && !waiter.mDone) Advance(waiter);
		}

		static void Advance(Coroutine co)
		{
			co.mWait = Coroutine.Wait.None;
			while (!co.mDone)
			{
				IEnumerator top = co.mStack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, co.mOwner);
					Finish(co);
					return;
				}
				if (co.mDone) return;
				if (!moved)
				{
					co.mStack.Pop();
					if (co.mStack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null) { co.mStack.Push(nested); continue; }
				Coroutine other = y as Coroutine;
				if (other != null)
				{
					if (other.mDone) continue;
					co.mWait = Coroutine.Wait.OnCoroutine;
					co.mWaitOn = other;
					return;
				}
				co.mResumeFrame = Time.frameCount + 1;
				WaitForSeconds seconds = y as WaitForSeconds;
				if (seconds != null)
				{
					co.mWait = Coroutine.Wait.Seconds;
					co.mResumeAt = Time.time + seconds.mSeconds;
				}
				else if (y is WaitForEndOfFrame)
				{
					co.mWait = Coroutine.Wait.EndOfFrame;
					if (sPhase != Phase.EndOfFrame) co.mResumeFrame = Time.frameCount;
				}
				else co.mWait = Coroutine.Wait.NextFrame;
				return;
			}
		}

		static void ResumeCoroutines(Phase phase)
		{
			foreach (Coroutine co in sCoroutines.ToArray())
			{
				if (co.mDone) continue;
				if (!Object.IsAlive(co.mOwner) || !co.mOwner.gameObject.activeInHierarchy) { Finish(co); continue; }
				bool resume = false;
				switch (co.mWait)
				{
					case Coroutine.Wait.NextFrame: resume = phase == Phase.Update && Time.frameCount >= co.mResumeFrame; break;
					case Coroutine.Wait.Seconds: resume = phase == Phase.Update && Time.frameCount >= co.mResumeFrame && Time.time >= co.mResumeAt; break;
					case Coroutine.Wait.EndOfFrame: resume = phase == Phase.EndOfFrame && Time.frameCount >= co.mResumeFrame; break;
					case Coroutine.Wait.OnCoroutine: resume = co.mWaitOn.mDone; break;
				}
				if (resume) Advance(co);
			}
		}
	}
}
