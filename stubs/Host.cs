// Plain stand-in for the Unity engine, written from what src/ calls; no engine code is in it.
// The player loop and the calls the host program makes: step a frame, set a key, make a prefab,
// clear the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private sealed class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public object Wait;
            public int Frame;
            public double Until;
        }

        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
        private static readonly List<Routine> _routines = new List<Routine>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static readonly HashSet<(BoxCollider2D, BoxCollider2D)> _contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static int _frame;
        internal static double Now;

        /// <summary>Set by Application.Quit: the host should stop.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Empties the scene and resets time, keys and coroutines for a fresh level.
        /// </summary>
        public static void Reset()
        {
            Scene.Clear();
            Held.Clear();
            Down.Clear();
            _pressed.Clear();
            _routines.Clear();
            _toDestroy.Clear();
            _contacts.Clear();
            _frame = 0;
            Now = 0;
            QuitRequested = false;
        }

        /// <summary>
        /// An asset outside the scene: never updated or touched by physics, only copied by Instantiate.
        /// </summary>
        public static GameObject MakePrefab(string name) => new GameObject(name, false);

        public static void SetKey(KeyCode key, bool down)
        {
            if (!down)
            {
                Held.Remove(key);
            }
            else if (Held.Add(key))
            {
                _pressed.Add(key);
            }
        }

        /// <summary>
        /// One frame: Awake for new components, Start, physics, Update, coroutines, end of frame.
        /// </summary>
        public static void Step(float deltaTime)
        {
            _frame++;
            Now += deltaTime;
            Time.deltaTime = deltaTime;
            Down.Clear();
            Down.UnionWith(_pressed);
            _pressed.Clear();

            List<MonoBehaviour> waking;
            // Awake reaches objects made by Instantiate only at the next Step, whereas Unity calls
            // Awake inside Instantiate. OnEnable, OnDisable and OnDestroy are never sent here,
            // though Unity sends them.
            while ((waking = Behaviours().Where(b => !b._awoken).ToList()).Count > 0)
            {
                foreach (var behaviour in waking)
                {
                    behaviour._awoken = true;
                    Send(behaviour, "Awake");
                }
            }
            foreach (var behaviour in Behaviours().Where(b => !b._started).ToList())
            {
                if (Runs(behaviour))
                {
                    behaviour._started = true;
                    Send(behaviour, "Start");
                }
            }

            // Physics runs once per frame with that frame's time step and moves bodies by velocity
            // alone. There is no gravity and nothing blocks a body, unlike Unity's fixed-step
            // physics.
            Simulate(deltaTime);

            foreach (var behaviour in Behaviours().Where(b => b._started).ToList())
            {
                if (Runs(behaviour)) Send(behaviour, "Update");
            }

            Resume(r => r.Wait is WaitForSeconds ? Now >= r.Until - 1e-6 : r.Wait is null && r.Frame < _frame);
            Resume(r => r.Wait is WaitForEndOfFrame);

            foreach (var obj in _toDestroy)
            {
                MarkDestroyed(obj);
            }
            _toDestroy.Clear();
        }

        internal static IEnumerable<GameObject> ActiveObjects() => Scene.Where(g => g.activeInHierarchy);

        internal static IEnumerable<BoxCollider2D> Colliders() =>
            ActiveObjects().SelectMany(g => g._components.OfType<BoxCollider2D>()).Where(c => c.enabled);

        internal static Camera MainCamera() =>
            ActiveObjects().Where(g => g.tag == "MainCamera")
                .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        private static IEnumerable<MonoBehaviour> Behaviours() =>
            ActiveObjects().SelectMany(g => g._components.OfType<MonoBehaviour>());

        private static bool Runs(MonoBehaviour behaviour) =>
            behaviour.enabled && !behaviour._destroyed && behaviour.gameObject.activeInHierarchy;

        private static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var key = (behaviour.GetType(), message);
            if (!_messages.TryGetValue(key, out var method))
            {
                _messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) =>
            Advance(new Routine { Owner = owner, Body = body });

        internal static void StopCoroutines(MonoBehaviour owner) => _routines.RemoveAll(r => r.Owner == owner);

        /// <summary>
        /// Runs a coroutine to its next yield and notes what it waits for.
        /// </summary>
        private static void Advance(Routine routine)
        {
            _routines.Remove(routine);
            if (!routine.Body.MoveNext()) return;
            routine.Wait = routine.Body.Current;
            routine.Frame = _frame;
            routine.Until = Now + (routine.Wait is WaitForSeconds wait ? wait.Seconds : 0);
            _routines.Add(routine);
        }

        private static void Resume(Func<Routine, bool> due)
        {
            foreach (var routine in _routines.Where(due).ToList())
            {
                // Only destruction stops a routine here. Unity also stops an object's coroutines
                // when the object is deactivated.
                if (routine.Owner._destroyed)
                {
                    _routines.Remove(routine);
                }
                else if (_routines.Contains(routine))
                {
                    Advance(routine);
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!_toDestroy.Contains(obj)) _toDestroy.Add(obj);
        }

        private static void MarkDestroyed(Object obj)
        {
            obj._destroyed = true;
            if (obj is GameObject gameObject)
            {
                Scene.Remove(gameObject);
                gameObject._components.ForEach(c => c._destroyed = true);
                gameObject.transform._children.ForEach(c => MarkDestroyed(c.gameObject));
            }
            else if (obj is Component component)
            {
                component.gameObject._components.Remove(component);
            }
        }

        /// <summary>
        /// Puts a copy of the object and its children into the scene; references among them point to
        /// the copies.
        /// </summary>
        internal static GameObject Instantiate(GameObject original, Vector3 position)
        {
            var copies = new Dictionary<Object, Object>();
            var copy = Copy(original, original.name + "(Clone)", copies);
            copy.transform.position = position;
            foreach (var component in copies.Values.OfType<Component>())
            {
                for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object target && copies.TryGetValue(target, out var mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                    }
                }
            }
            return copy;
        }

        private static GameObject Copy(GameObject original, string name, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (var component in original._components.Skip(1))
            {
                var clone = (Component)component.Clone();
                clone._gameObject = copy;
                if (clone is MonoBehaviour behaviour) behaviour._awoken = behaviour._started = false;
                copy._components.Add(clone);
                copies[component] = clone;
            }
            foreach (var child in original.transform._children)
            {
                Copy(child.gameObject, child.gameObject.name, copies).transform.parent = copy.transform;
            }
            return copy;
        }

        /// <summary>
        /// Moves simulated bodies, then sends trigger messages for box overlaps: exits, enters, stays.
        /// A pair with a body that is not simulated gets nothing and keeps its contact as it was.
        /// </summary>
        private static void Simulate(float deltaTime)
        {
            foreach (var body in ActiveObjects().Select(g => g.GetComponent<Rigidbody2D>()).Where(b => !(b is null) && b.simulated).ToList())
            {
                body.transform.position += (Vector3)body.velocity * deltaTime;
            }

            var colliders = Colliders().ToList();
            var touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = colliders[i]._id < colliders[j]._id ? (colliders[i], colliders[j]) : (colliders[j], colliders[i]);
                    var bodyA = Body(a);
                    var bodyB = Body(b);
                    if ((bodyA is null && bodyB is null) || ReferenceEquals(bodyA, bodyB) || Frozen((a, b))) continue;
                    // Every overlapping pair gets trigger messages whether or not either collider
                    // is a trigger. Unity sends them only when one collider is a trigger and
                    // resolves the other pairs as collisions.
                    if (Overlap(a, b)) touching.Add((a, b));
                }
            }

            var exits = _contacts.Where(c => !Frozen(c) && !touching.Contains(c)).ToList();
            var stays = _contacts.Where(touching.Contains).ToList();
            var enters = touching.Where(c => !_contacts.Contains(c)).ToList();
            _contacts.ExceptWith(exits);
            _contacts.UnionWith(enters);
            Notify(exits, "OnTriggerExit2D");
            Notify(enters, "OnTriggerEnter2D");
            Notify(stays, "OnTriggerStay2D");
        }

        private static void Notify(List<(BoxCollider2D, BoxCollider2D)> pairs, string message)
        {
            foreach (var (a, b) in pairs)
            {
                a.gameObject._components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, message, b));
                b.gameObject._components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, message, a));
            }
        }

        private static Rigidbody2D Body(Collider2D collider) => collider.gameObject.GetComponentInParent<Rigidbody2D>();

        private static bool Frozen((BoxCollider2D, BoxCollider2D) pair) =>
            Body(pair.Item1)?.simulated == false || Body(pair.Item2)?.simulated == false;

        private static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 ca = a.Center, cb = b.Center, ha = a.HalfSize, hb = b.HalfSize;
            return Math.Abs(ca.x - cb.x) < ha.x + hb.x && Math.Abs(ca.y - cb.y) < ha.y + hb.y;
        }
    }
}
