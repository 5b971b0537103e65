// The host's own entry points into the Unity stand-in: what Unity does itself and has no API for
// (stepping frames, scene builders, prefabs, physics contacts, a new start). Not part of Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>The scene loaded last.</summary>
        public static string Scene { get; private set; }

        /// <summary>SceneManager.LoadScene(name) runs this builder, which creates the scene's objects.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Makes an object a prefab: out of the scene, its scripts don't run; Instantiate copies it in.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.asset = true;
            Engine.roots.Remove(go);
            return go;
        }

        /// <summary>
        /// One frame of 1/60 s: a scene load asked for, Start for scripts not yet started, Update,
        /// due invokes and coroutines, then the destroys asked for.
        /// </summary>
        public static void Step()
        {
            Engine.frame++;
            Time.deltaTime = Time.timeScale / 60f;
            Engine.clock += Time.deltaTime;
            if (Engine.pendingScene != null)
            {
                Load(Engine.pendingScene);
            }
            foreach (var mb in Engine.behaviours.ToList())
            {
                if (!mb.started && mb.IsActiveAndEnabled)
                {
                    mb.started = true;
                    Engine.Call(mb, "Start");
                }
            }
            foreach (var mb in Engine.behaviours.ToList())
            {
                if (mb.started && mb.IsActiveAndEnabled)
                {
                    Engine.Call(mb, "Update");
                }
            }
            // A small margin keeps float sums of frame times from putting a due call a frame late.
            foreach (var p in Engine.invokes.Where(p => p.at <= Engine.clock + 1e-4).OrderBy(p => p.at).ToList())
            {
                if (Engine.invokes.Remove(p) && !p.owner.destroyed)
                {
                    Engine.Call(p.owner, p.method);
                }
            }
            foreach (var r in Engine.routines.ToList())
            {
                if (r.owner.destroyed)
                {
                    Engine.routines.Remove(r);
                }
                else if (r.frame < Engine.frame && r.at <= Engine.clock + 1e-4 && !Engine.Advance(r))
                {
                    Engine.routines.Remove(r);
                }
            }
            Engine.behaviours.RemoveAll(mb => mb.destroyed);
            Engine.ProcessDestroys();
        }

        /// <summary>Runs the frames of that many seconds.</summary>
        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
            {
                Step();
            }
        }

        static void Load(string name)
        {
            Engine.pendingScene = null;
            foreach (var root in Engine.roots.Where(r => !r.kept).ToList())
            {
                Engine.DestroyNow(root);
            }
            Engine.ProcessDestroys();
            Scene = name;
            Engine.loading = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                Engine.loading = false;
            }
            foreach (var root in Engine.roots.ToList())
            {
                Engine.Enable(root, true, true);
            }
        }

        /// <summary>
        /// A new start of the program: every object goes (OnDestroy runs), with pending invokes,
        /// coroutines and loaded assets; time, volume and the store's payments are as at launch.
        /// PlayerPrefs stay, as they do on a device.
        /// </summary>
        public static void Reset()
        {
            foreach (var root in Engine.roots.ToList())
            {
                Engine.DestroyNow(root);
            }
            Engine.ProcessDestroys();
            Engine.behaviours.Clear();
            Engine.invokes.Clear();
            Engine.routines.Clear();
            Engine.pendingScene = null;
            Resources.loaded.Clear();
            Time.timeScale = 1;
            AudioListener.volume = 1;
            StandardPurchasingModule.ApprovesPayments = false;
        }

        /// <summary>The scene's root objects, in the order they came.</summary>
        public static IEnumerable<GameObject> Roots => Engine.roots.ToList();

        /// <summary>The first active scene object of that name.</summary>
        public static GameObject Find(string name) => Engine.All().FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        /// <summary>Physics: a's collider enters b's trigger; both hear OnTriggerEnter2D with the other's collider.</summary>
        public static void Enter(GameObject a, GameObject b)
        {
            Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
            a.SendMessage("OnTriggerEnter2D", cb);
            b.SendMessage("OnTriggerEnter2D", ca);
        }

        /// <summary>Physics: a and b collide; both hear OnCollisionEnter2D.</summary>
        public static void Hit(GameObject a, GameObject b)
        {
            Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
            a.SendMessage("OnCollisionEnter2D", new Collision2D { collider = cb });
            b.SendMessage("OnCollisionEnter2D", new Collision2D { collider = ca });
        }

        /// <summary>The clip that the source played last.</summary>
        public static AudioClip LastPlayed(AudioSource source) => source.lastPlayed;
    }
}
