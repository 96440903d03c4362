// Stand-in for the Unity engine (not the real thing): the host's side (frames, scene load, prefabs, reset), the
// life cycle, coroutines, destruction and cloning as Unity's serialization does it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame here lasts exactly this long, whereas Unity's frame time varies from frame
        /// to frame.
        /// </summary>
        public const float DeltaTime = 0.02f;
        public static bool ThrowExceptions = false;

        internal static long frame;
        internal static double time => frame * 0.02;
        static bool loading;
        static int cloning;
        static List<Object> allObjects = new List<Object>();
        static List<GameObject> gameObjects = new List<GameObject>();
        static List<Component> components = new List<Component>();
        static List<ScriptableObject> pendingAssets = new List<ScriptableObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Assembly StubAssembly = typeof(Object).Assembly;
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // ---------------- host API ----------------
        public static void Reset()
        {
            bool wasThrowing = ThrowExceptions;
            ThrowExceptions = false;
            try
            {
                loading = false; cloning = 0;
                foreach (var go in gameObjects.ToList()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
                foreach (var o in allObjects.ToList()) if (!o.destroyed) DestroyNow(o);
            }
            finally { ThrowExceptions = wasThrowing; }
            allObjects = new List<Object>(); gameObjects = new List<GameObject>(); components = new List<Component>();
            pendingAssets = new List<ScriptableObject>(); coroutines = new List<Coroutine>(); destroyQueue = new List<(Object, double)>();
            frame = 0;
            Input.ResetAll();
            Physics2D.ResetAll();
            DG.Tweening.DOTween.ResetAll();
            Animator.ResetAll();
            ReloadDomain();
        }

        // Entering play mode reloads the scripting domain: the game's static fields start again from their
        // initial values.
        static void ReloadDomain()
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name == "Assembly-CSharp"))
                foreach (var type in asm.GetTypes().Where(t => !t.ContainsGenericParameters))
                {
                    foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    if (type.TypeInitializer != null) RunTypeInitializer(type);
                }
        }

        // The runtime runs a type initializer once; a call emitted to it runs it again.
        static void RunTypeInitializer(Type type)
        {
            var method = new System.Reflection.Emit.DynamicMethod("cctor", null, Type.EmptyTypes, type.Module, true);
            var il = method.GetILGenerator();
            il.Emit(System.Reflection.Emit.OpCodes.Call, type.TypeInitializer);
            il.Emit(System.Reflection.Emit.OpCodes.Ret);
            ((Action)method.CreateDelegate(typeof(Action)))();
        }

        /// <summary>
        /// When no active object has the name, this falls back to an inactive one, whereas Unity's
        /// GameObject.Find returns only active objects.
        /// </summary>
        public static GameObject Find(string name) => gameObjects.FirstOrDefault(g => !g.destroyed && !IsPrefab(g) && g.name == name && g.activeInHierarchy)
            ?? gameObjects.FirstOrDefault(g => !g.destroyed && !IsPrefab(g) && g.name == name);
        public static IEnumerable<GameObject> Roots() => LiveObjects().Where(g => g.transform.parent == null);

        public static void BeginLoad() => loading = true;
        public static void EndLoad()
        {
            loading = false;
            var assets = pendingAssets; pendingAssets = new List<ScriptableObject>();
            foreach (var so in assets) WakeAsset(so);
            foreach (var c in components.ToList()) Sync(c);
        }

        public static void Step()
        {
            if (loading) throw new InvalidOperationException("Engine.Step inside BeginLoad/EndLoad");
            frame++;
            for (int pass = 0; pass < 10; pass++)
            {
                var toStart = components.Where(c => !c.started && c is MonoBehaviour && CanRun(c)).ToList();
                if (toStart.Count == 0) break;
                foreach (var c in toStart) if (!c.started && CanRun(c)) { c.started = true; Call(c, "Start"); }
            }
            // Only Start, Update and LateUpdate reach scripts in this loop, whereas Unity also
            // sends FixedUpdate.
            foreach (var c in components.ToList()) if (c is MonoBehaviour && c.started && CanRun(c)) Call(c, "Update");
            StepCoroutines();
            Animator.Tick();
            DG.Tweening.DOTween.Step(DeltaTime);
            // Physics runs here after Update, coroutines and tweens, whereas Unity steps physics
            // in its fixed-update phase before Update.
            Physics2D.Step();
            foreach (var c in components.ToList()) if (c is MonoBehaviour && c.started && CanRun(c)) Call(c, "LateUpdate");
            var due = destroyQueue.Where(d => d.due <= time + 1e-6).ToList();
            destroyQueue.RemoveAll(d => d.due <= time + 1e-6);
            foreach (var d in due) DestroyNow(d.obj);
            Input.EndFrame();
            allObjects.RemoveAll(o => o.destroyed); gameObjects.RemoveAll(o => o.destroyed); components.RemoveAll(o => o.destroyed);
            coroutines.RemoveAll(co => co.done);
        }

        public static void Run(float seconds)
        {
            long n = (long)Math.Ceiling(seconds / 0.02 - 1e-4);
            for (long i = 0; i < n; i++) Step();
        }

        public static void MarkAsPrefab(GameObject go) { go.isPrefab = true; Refresh(go); }
        internal static bool IsPrefab(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent) if (t.gameObject.isPrefab) return true;
            return false;
        }

        public static void SetField(object target, string fieldName, object value)
        {
            FieldInfo f = null;
            for (var t = target.GetType(); t != null && f == null; t = t.BaseType) f = t.GetField(fieldName, Declared);
            if (f == null) throw new ArgumentException($"{target.GetType().Name} has no field {fieldName}");
            f.SetValue(target, Convert(value, f.FieldType));
        }
        static object Convert(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            if (t.IsEnum) return v is string s ? Enum.Parse(t, s) : Enum.ToObject(t, v);
            if (t.IsArray && v is IEnumerable e && !(v is string))
            {
                var items = e.Cast<object>().Select(x => Convert(x, t.GetElementType())).ToList();
                var a = Array.CreateInstance(t.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            if (IsList(t) && v is IEnumerable e2 && !(v is string))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in e2) l.Add(Convert(x, t.GetGenericArguments()[0]));
                return l;
            }
            if (v is IConvertible && (t.IsPrimitive || t == typeof(string))) return System.Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
            return v;
        }

        public static void Validate(GameObject go)
        {
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true)) Call(mb, "OnValidate");
        }
        public static void Validate(ScriptableObject asset) => Call(asset, "OnValidate");

        internal static IEnumerable<GameObject> LiveObjects() => gameObjects.Where(g => !g.destroyed && !IsPrefab(g)).ToList();

        // Sent to every MonoBehaviour of an active object (as Unity, disabled ones included).
        internal static void SendMessage(GameObject go, string method, params object[] args)
        {
            // If no component has the method, nothing happens here, whereas Unity's SendMessage by
            // default logs an error when no receiver is found.
            if (go == null || !go.activeInHierarchy || IsPrefab(go)) return;
            foreach (var c in go.components.ToList())
                if (c is MonoBehaviour && c.awoken && !c.destroyed) Call(c, method, args);
        }

        // ---------------- registration and life cycle ----------------
        internal static void RegisterObject(Object o) => allObjects.Add(o);
        internal static void RegisterGameObject(GameObject go) => gameObjects.Add(go);
        internal static void Attach(GameObject go, Component c) { c.go = go; go.components.Add(c); components.Add(c); }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
            if (type == typeof(Transform)) return go.transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (rt != null && !rt.IsAbstract && !rt.IsInterface && typeof(Component).IsAssignableFrom(rt) && go.GetComponent(rt) == null)
                        AddComponent(go, rt);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            Sync(c);
            return c;
        }

        internal static void WakeAsset(ScriptableObject so)
        {
            if (so.destroyed || so.awoken) return;
            if (loading) { if (!pendingAssets.Contains(so)) pendingAssets.Add(so); return; }
            so.awoken = true; Call(so, "Awake");
            if (so.destroyed) return;
            so.enabledCalled = true; Call(so, "OnEnable");
        }

        static bool IsEnabled(Component c) => !(c is Behaviour b) || b.enabledFlag;
        static bool CanRun(Component c) => c.enabledCalled && !c.destroyed && !IsPrefab(c.go);

        internal static void Refresh(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var c in go.components.ToList()) Sync(c);
            foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static void Sync(Component c)
        {
            if (c.destroyed || c.go == null || c.go.destroyed || c is Transform) return;
            bool blocked = loading || cloning > 0, prefab = IsPrefab(c.go);
            bool active = c.go.activeInHierarchy;
            if (active && !c.awoken)
            {
                if (blocked || prefab) return;
                c.awoken = true;
                Call(c, "Awake");
                if (c.destroyed) return;
                active = c.go.activeInHierarchy;
            }
            bool want = active && c.awoken && IsEnabled(c) && !prefab;
            if (want && !c.enabledCalled)
            {
                if (blocked) return;
                c.enabledCalled = true;
                Call(c, "OnEnable");
            }
            else if (!want && c.enabledCalled)
            {
                c.enabledCalled = false;
                if (!active && c is MonoBehaviour mb) StopCoroutines(mb, null);
                Call(c, "OnDisable");
            }
        }

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(Object) && m == null; t = t.BaseType)
                m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethodDefinition);
            return methodCache[key] = m;
        }

        internal static void Call(Object target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name, args?.Length ?? 0);
            if (m == null) return;
            // The return value is dropped, so a Start written as an IEnumerator never runs its
            // body here, whereas Unity runs such a Start as a coroutine.
            try { m.Invoke(target, args == null || args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { HandleException(e.InnerException ?? e); }
        }

        internal static void HandleException(Exception e)
        {
            if (ThrowExceptions) ExceptionDispatchInfo.Capture(e).Throw();
            Debug.LogError(e);
        }

        // ---------------- destruction ----------------
        internal static void QueueDestroy(Object obj, float t) => destroyQueue.Add((obj, time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            switch (obj)
            {
                case GameObject go:
                    var all = new List<GameObject>();
                    void Collect(GameObject g) { all.Add(g); foreach (var ch in g.transform.children) Collect(ch.gameObject); }
                    Collect(go);
                    foreach (var g in all) foreach (var c in g.components.ToList()) if (c.enabledCalled && !c.destroyed) Disable(c);
                    foreach (var g in all) foreach (var c in g.components.ToList()) if (c.awoken && !c.destroyed) { c.awoken = false; Call(c, "OnDestroy"); }
                    foreach (var g in all) { foreach (var c in g.components) c.destroyed = true; g.destroyed = true; }
                    go.transform.SetParentRaw(null);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c.enabledCalled) Disable(c);
                    if (c.awoken) { c.awoken = false; Call(c, "OnDestroy"); }
                    c.destroyed = true;
                    c.go?.components.Remove(c);
                    break;
                case ScriptableObject so:
                    if (so.enabledCalled) { so.enabledCalled = false; Call(so, "OnDisable"); }
                    if (so.awoken) { so.awoken = false; Call(so, "OnDestroy"); }
                    so.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }
        static void Disable(Component c)
        {
            c.enabledCalled = false;
            if (c is MonoBehaviour mb) StopCoroutines(mb, null);
            Call(c, "OnDisable");
        }

        // ---------------- coroutines ----------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, object which)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)owner && (which == null || which == (object)co || (which is IEnumerator ie && co.stack.Contains(ie)))) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = frame; co.wait = null;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { co.done = true; HandleException(e); return; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); if (co.stack.Count == 0) co.done = true; continue; }
                var cur = top.Current;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = cur;
                return;
            }
        }

        static void StepCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.lastFrame == frame) continue;
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                // Any yielded value other than a Coroutine lets the routine go on next frame,
                // whereas Unity holds it for as long as a wait instruction such as WaitForSeconds
                // asks.
                bool ready = !(co.wait is Coroutine other) || other.done;
                if (ready) Advance(co);
            }
        }

        // ---------------- cloning (as Unity's serialization) ----------------
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            cloning++;
            Object result;
            GameObject root = null;
            try
            {
                if (original is GameObject || original is Component)
                {
                    var src = original is GameObject g ? g : ((Component)original).gameObject;
                    root = CloneStructure(src, map);
                    root.name = src.name + "(Clone)";
                    foreach (var pair in map.ToList())
                        if (pair.Key is Component sc && !(sc is Transform)) CopyObject(sc, pair.Value, map);
                    if (worldStays || parent == null) { root.transform.lp = src.transform.position; root.transform.lr = src.transform.rotation; }
                    if (parent != null) root.transform.SetParent(parent, worldStays);
                    if (pos.HasValue) root.transform.position = pos.Value;
                    if (rot.HasValue) root.transform.rotation = rot.Value;
                    result = (Object)map[original];
                }
                else
                {
                    result = (Object)Activator.CreateInstance(original.GetType(), true);
                    map[original] = result;
                    CopyObject(original, result, map);
                    result.name = original.name + "(Clone)";
                }
            }
            finally { cloning--; }
            if (root != null && cloning == 0) Refresh(root);
            if (result is ScriptableObject so) WakeAsset(so);
            return result;
        }

        static GameObject CloneStructure(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name) { layer = src.layer, tag = src.tag };
            dst.activeSelfFlag = src.activeSelfFlag;
            map[src] = dst; map[src.transform] = dst.transform;
            dst.transform.lp = src.transform.lp; dst.transform.lr = src.transform.lr; dst.transform.ls = src.transform.ls;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (nc is Behaviour nb) nb.enabledFlag = ((Behaviour)c).enabledFlag;
                Attach(dst, nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children) CloneStructure(child.gameObject, map).transform.SetParentRaw(dst.transform);
            return dst;
        }

        static bool IsCoreBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
            || t == typeof(ScriptableObject) || t == typeof(GameObject) || t == typeof(Transform);
        static bool IsBcl(Type t) => t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."));
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static void CopyObject(object src, object dst, Dictionary<object, object> map)
        {
            if (src is ISerializationCallbackReceiver r) Guard(r.OnBeforeSerialize);
            CopyFields(src, dst, src.GetType(), map, 0);
            if (dst is ISerializationCallbackReceiver r2) Guard(r2.OnAfterDeserialize);
        }
        static void Guard(Action a) { try { a(); } catch (Exception e) { HandleException(e); } }

        // The fields Unity serializes (the engine's own types in this stub follow the same rules), base classes included.
        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType) && !IsCoreBase(t) && !IsBcl(t); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                    if (IsSerializedField(f)) f.SetValue(dst, UnityClone(f.GetValue(src), f.FieldType, map, depth));
        }

        static bool IsSerializedField(FieldInfo f) => !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);

        static readonly Dictionary<Type, bool> serializableCache = new Dictionary<Type, bool>();
        static bool IsSerializableType(Type t)
        {
            if (serializableCache.TryGetValue(t, out var ok)) return ok;
            bool Elem(Type e) => !e.IsArray && !IsList(e) && IsSerializableType(e);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) ok = t != typeof(IntPtr) && t != typeof(UIntPtr);
            else if (typeof(Object).IsAssignableFrom(t)) ok = true;
            else if (t.IsArray) ok = t.GetArrayRank() == 1 && Elem(t.GetElementType());
            else if (IsList(t)) ok = Elem(t.GetGenericArguments()[0]);
            else if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition || t.IsPointer) ok = false;
            else ok = !IsBcl(t) && t.IsDefined(typeof(SerializableAttribute), false);
            return serializableCache[t] = ok;
        }

        static object Remap(Object o, Dictionary<object, object> map)
            => o == null ? null : map.TryGetValue(o, out var c) ? c : o;

        static readonly Dictionary<Type, bool> plainStructCache = new Dictionary<Type, bool>();
        static bool IsPlainStruct(Type t)
        {
            if (plainStructCache.TryGetValue(t, out var ok)) return ok;
            ok = t.Assembly == StubAssembly && t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .All(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || (f.FieldType.IsValueType && f.FieldType != t && IsPlainStruct(f.FieldType)));
            return plainStructCache[t] = ok;
        }

        // A value as Unity's serializer writes then reads it: Unity objects remapped into the clone, strings, arrays,
        // lists and [Serializable] classes never null, [Serializable] classes deep-copied (by their declared type).
        static object UnityClone(object v, Type t, Dictionary<object, object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t)) return Remap(v as Object, map);
            if (t == typeof(string)) return v ?? "";
            if (t.IsPrimitive || t.IsEnum || (t.IsValueType && IsPlainStruct(t))) return v;
            if (t.IsArray || IsList(t))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var src = v as IList;
                int n = src?.Count ?? 0;
                if (t.IsArray)
                {
                    var a = Array.CreateInstance(et, n);
                    for (int i = 0; i < n; i++) a.SetValue(UnityClone(src[i], et, map, depth), i);
                    return a;
                }
                var l = (IList)Activator.CreateInstance(t);
                for (int i = 0; i < n; i++) l.Add(UnityClone(src[i], et, map, depth));
                return l;
            }
            // Nesting stops at seven levels here, whereas Unity's serializer allows ten before it
            // cuts off.
            if (depth >= 7) return t.IsValueType ? Activator.CreateInstance(t) : null;
            var dst = t.IsValueType || t.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            if (v != null)
            {
                if (v is ISerializationCallbackReceiver r) Guard(r.OnBeforeSerialize);
                CopyFields(v, dst, t, map, depth + 1);
            }
            if (dst is ISerializationCallbackReceiver r2) Guard(r2.OnAfterDeserialize);
            return dst;
        }
    }
}
