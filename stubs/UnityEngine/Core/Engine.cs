// Stand-in for Unity's player loop and message dispatch (Unity engine): the frame order, the
// lifecycle messages, coroutines, Invoke and deferred Destroy, on a simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
            public bool cancelled;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        public static bool HasQuit { get; private set; }
        public static event Action BeforeUpdate;
        public static event Action AfterUpdate;
        public static event Action AfterLateUpdate;
        public static SceneManagement.Scene activeScene;

        // ---- the loop

        public static void Frame()
        {
            if (HasQuit)
                return;
            RunDestroys();      // asked between frames (scene built by the start, tests)
            Time.Advance();
            RunStarts();
            Raise(BeforeUpdate);
            // Frame itself sends only Update and LateUpdate; Unity's loop also has FixedUpdate,
            // physics and rendering steps.
            SendToAll("Update");
            RunCoroutines(false);
            RunInvokes();
            Raise(AfterUpdate);
            SendToAll("LateUpdate");
            Raise(AfterLateUpdate);
            RunCoroutines(true);
            RunDestroys();
        }

        public static void Run(float seconds)
        {
            double end = Time.now + seconds - 1e-6;
            double unscaledEnd = Time.unscaledNow + seconds - 1e-6;
            while (!HasQuit && Time.now < end && (Time.timeScale > 0f || Time.unscaledNow < unscaledEnd))
                Frame();
        }

        public static void Reset()
        {
            foreach (GameObject go in Roots())
                DestroyNow(go);
            coroutines.Clear();
            invocations.Clear();
            pendingDestroy.Clear();
            pendingStart.Clear();
            Time.ResetClock();
            Input.Reset();
            HasQuit = false;
            activeScene = default(SceneManagement.Scene);
            Resources.DestroyLoaded();
        }

        public static List<GameObject> Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in objects)
                if (go.transform.parentValue == null && !go.isTemplate && !go.destroyed)
                    roots.Add(go);
            return roots;
        }

        internal static void Quit()
        {
            // Quitting sends only OnApplicationQuit and leaves the objects alive; Unity then also
            // sends OnDisable and OnDestroy as the scene is unloaded.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.gameObject.inScene)
                    CallMessage(mb, "OnApplicationQuit");
            HasQuit = true;
        }

        static void Raise(Action hook)
        {
            if (hook == null)
                return;
            try { hook(); }
            catch (Exception e) { LogException(e); }
        }

        static void RunStarts()
        {
            bool ran = true;
            while (ran)
            {
                ran = false;
                foreach (MonoBehaviour mb in pendingStart.ToArray())
                {
                    if (mb.destroyed) { pendingStart.Remove(mb); continue; }
                    if (mb.started || !mb.isActiveAndEnabled)
                        continue;
                    mb.started = true;
                    pendingStart.Remove(mb);
                    ran = true;
                    if (Send(mb, "Start") is IEnumerator routine)
                        mb.StartCoroutine(routine);
                }
            }
        }

        static void SendToAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled && FindMethod(mb.GetType(), message, 0) != null)
                    Send(mb, message);
        }

        // ---- objects and lifecycle

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Register(MonoBehaviour mb) { behaviours.Add(mb); }

        internal static IEnumerable<GameObject> AllObjects() { return objects.ToArray(); }

        // The object has just become active in the scene: Awake and OnEnable down its active subtree.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.isLive)
                    return;
                if (c is MonoBehaviour mb && !mb.destroyed)
                    Awaken(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelfValue && go.isLive)
                    Activate(child.gameObject);
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                pendingStart.Add(mb);
                Send(mb, "Awake");
            }
            if (mb.enabledValue && !mb.enableCalled && !mb.destroyed && mb.gameObject.isLive)
            {
                mb.enableCalled = true;
                Send(mb, "OnEnable");
            }
        }

        // The object has just stopped being active in the scene: OnDisable and coroutines stopped.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, null);
                    Disable(mb);
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelfValue)
                    Deactivate(child.gameObject);
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableCalled)
                return;
            mb.enableCalled = false;
            Send(mb, "OnDisable");
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
        }

        static void RunDestroys()
        {
            while (true)
            {
                List<Object> due = new List<Object>();
                for (int i = 0; i < pendingDestroy.Count; i++)
                    if (pendingDestroy[i].Value <= Time.now + 1e-6)
                    {
                        due.Add(pendingDestroy[i].Key);
                        pendingDestroy.RemoveAt(i--);
                    }
                if (due.Count == 0)
                    return;
                foreach (Object obj in due)
                    DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                if (go.isLive)
                    Deactivate(go);
                SendDestroy(go);
                MarkDestroyed(go);
                Transform parent = go.transform.parentValue;
                if (parent != null)
                    parent.children.Remove(go.transform);
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, null);
                    Disable(mb);
                    if (mb.awoken)
                        Send(mb, "OnDestroy");
                    Forget(mb);
                }
                c.destroyed = true;
                if (c.gameObject != null)
                    c.gameObject.components.Remove(c);
            }
            else
                obj.destroyed = true;
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                    Send(mb, "OnDestroy");
            foreach (Transform child in go.transform.children.ToArray())
                SendDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb)
                    Forget(mb);
            }
            foreach (Transform child in go.transform.children)
                MarkDestroyed(child.gameObject);
        }

        static void Forget(MonoBehaviour mb)
        {
            mb.destroyed = true;
            behaviours.Remove(mb);
            pendingStart.Remove(mb);
            StopCoroutines(mb, null);
            CancelInvokes(mb, null);
        }

        // ---- messages

        public static bool CallMessage(object target, string method, params object[] args)
        {
            if (args == null)
                args = new object[] { null };
            MethodInfo m = FindMethod(target.GetType(), method, args.Length);
            if (m == null)
                return false;
            Invoke(target, m, args);
            return true;
        }

        static object Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, 0);
            return m == null ? null : Invoke(mb, m, new object[0]);
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] call = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                if (i < args.Length)
                    call[i] = args[i];
                else if (ps[i].HasDefaultValue)
                    call[i] = ps[i].DefaultValue;
                else if (ps[i].ParameterType.IsValueType)
                    call[i] = Activator.CreateInstance(ps[i].ParameterType);
            }
            try
            {
                return m.Invoke(target, call);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                LogException(e);
            }
            return null;
        }

        // The most derived declaration of that name (public or not); among its overloads the one
        // taking argCount parameters, else the first.
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methodCache.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                        continue;
                    if (found == null || m.GetParameters().Length == argCount)
                        found = m;
                }
            }
            methodCache[key] = found;
            return found;
        }

        internal static void LogException(Exception e)
        {
            // Writes straight to standard error, whereas Unity logs such exceptions to its console
            // through Debug.LogException.
            Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.gameObject.isLive)
            {
                Debug.LogWarning("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.done)
                return;
            co.waitFor = null;
            co.endOfFrame = false;
            co.lastStepFrame = Time.frameCount;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (co.done)
                return;
            if (!more)
            {
                Finish(co);
                return;
            }
            object y = co.routine.Current;
            if (y is WaitForSeconds wait)
            {
                co.resumeAt = Time.now + wait.seconds;
                co.waitFor = wait;
            }
            else if (y is WaitForEndOfFrame)
                co.endOfFrame = true;
            else if (y is Coroutine other)
            {
                if (!other.done)
                {
                    co.waitFor = other;
                    if (other.continuation == null)
                        other.continuation = co;
                }
            }
            else if (y is AsyncOperation || y is CustomYieldInstruction)
                co.waitFor = y;
            else if (y is IEnumerator nested)
            {
                Coroutine child = new Coroutine { owner = co.owner, routine = nested };
                coroutines.Add(child);
                Step(child);
                if (!child.done)
                {
                    co.waitFor = child;
                    child.continuation = co;
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            Coroutine next = co.continuation;
            if (next != null && !next.done && next.waitFor == co)
                Step(next);
        }

        static bool Ready(Coroutine co)
        {
            object w = co.waitFor;
            if (w == null)
                return co.lastStepFrame != Time.frameCount;
            if (w is WaitForSeconds)
                return Time.now >= co.resumeAt - 1e-6;
            if (w is Coroutine other)
                return other.done;
            if (w is AsyncOperation op)
                return op.isDone;
            if (w is CustomYieldInstruction custom)
            {
                try { return !custom.keepWaiting; }
                catch (Exception e) { LogException(e); return true; }
            }
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.endOfFrame != endOfFrame)
                    continue;
                if (co.owner.destroyed || !co.owner.gameObject.isLive)
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
                else if (endOfFrame || Ready(co))
                    Step(co);
            }
        }

        // Stops the owner's coroutines: all of them (match null), or the one started from that
        // IEnumerator or that Coroutine.
        internal static void StopCoroutines(MonoBehaviour owner, object match)
        {
            for (int i = coroutines.Count - 1; i >= 0; i--)
            {
                Coroutine co = coroutines[i];
                if (co.owner == (object)owner && (match == null || match == co || match == co.routine))
                {
                    co.done = true;
                    coroutines.RemoveAt(i);
                }
            }
        }

        // ---- Invoke

        internal static void Schedule(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invocations.Add(new Invocation { owner = owner, method = method, due = Time.now + delay, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            for (int i = invocations.Count - 1; i >= 0; i--)
                if (invocations[i].owner == (object)owner && (method == null || invocations[i].method == method))
                {
                    invocations[i].cancelled = true;
                    invocations.RemoveAt(i);
                }
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invocations.ToArray())
            {
                if (inv.cancelled || inv.due > Time.now + 1e-6)
                    continue;
                if (inv.repeat > 0f)
                    inv.due += inv.repeat;
                else
                    invocations.Remove(inv);
                if (!CallMessage(inv.owner, inv.method))
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }
    }
}
