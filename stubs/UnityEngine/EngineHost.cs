// Stand-in for the Unity engine: THE HOST'S API. The start (example/) and the tests drive the
// engine stand-in through this class only: scenes, frames, input, assets, data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>What Application.OpenURL was asked to open, in order.</summary>
        public static List<string> OpenedUrls { get; } = new List<string>();

        /// <summary>True once Application.Quit was called (the process does not exit).</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Every live scene object (roots and children), in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects => Engine.SceneObjects;

        /// <summary>Ends the current app: scene objects, pending work, assets, input, time, prefs cache.</summary>
        public static void Reset()
        {
            Engine.Clear();
            OpenedUrls.Clear();
            QuitRequested = false;
            Physics.hitCollider = null;
            Input.Reset();
            Time.Reset();
            PlayerPrefs.Unload();
            Resources.cache.Clear();
            // Unity's main thread has a context whose Post runs the callback there at the next frame.
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
        }

        /// <summary>Sets Application.persistentDataPath (created if missing); PlayerPrefs lives there.</summary>
        public static void SetDataFolder(string path)
        {
            PlayerPrefs.Unload();
            Directory.CreateDirectory(path);
            Application.dataFolder = path;
        }

        /// <summary>Until EndScene, AddComponent and SetActive call no Awake/OnEnable.</summary>
        public static void BeginScene() => Engine.building = true;

        /// <summary>Awake, then OnEnable, on every component of every active scene object, in creation order.</summary>
        public static void EndScene() => Engine.EndScene();

        /// <summary>Resources.Load(path) returns the asset; a GameObject becomes a prefab (out of the scene).</summary>
        public static void RegisterAsset(string path, Object asset)
        {
            Engine.assets[path] = asset;
            if (asset is GameObject g)
                foreach (GameObject x in g.Tree(true)) x.isAsset = true;
        }

        public static void RunFrame() => Engine.RunFrame(1f / 30f);
        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) RunFrame();
        }
        public static void RunSeconds(float seconds)
        {
            if (Time.timeScale <= 0f) { RunFrames((int)Math.Ceiling(seconds * 30f - 1e-3)); return; }
            double end = Engine.time + seconds - 1e-6;
            while (Engine.time < end) RunFrame();
        }

        /// <summary>Thread-safe: the action runs on the main thread at the start of the next frame.</summary>
        public static void Post(Action action) => Engine.posts.Enqueue(action);

        public static void SetTouches(params Touch[] touches) => Input.touchList = touches.ToArray();
        public static void SetMouse(Vector3 position, bool leftButtonHeld) => Input.SetMouse(leftButtonHeld);
        public static void PressKey(KeyCode key) => Input.pressed.Add(key);

        /// <summary>What the next Physics.Raycast calls hit (null: nothing).</summary>
        public static void SetRaycastHit(Collider collider) => Physics.hitCollider = collider;

        sealed class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => EngineHost.Post(() => d(state));
        }
    }
}
