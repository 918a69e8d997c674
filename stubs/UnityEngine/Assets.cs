// Stand-in for Unity's asset bundles and assets: a bundle is a folder `<name>.unity3d` with one plain file per asset (JSON text assets and prefabs, PNG sprites, WAV clips).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Assets are read on demand from a bundle folder. LoadAsset takes the first file named after
    /// the asset with any extension: a PNG gives a sprite sized from its header, a WAV gives a clip
    /// whose length comes from its byte rate, and a JSON file gives a text asset, manifest or
    /// prefab. Each result is cached by name and requested type. Bundles are cached by full path,
    /// and each async request is done one frame after it is created.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal int m_DoneFrame;
        internal AsyncOperation() { m_DoneFrame = Time.frameCount + 1; }
        public bool isDone { get { return Time.frameCount >= m_DoneFrame; } }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal string m_Path;
        AssetBundle m_Bundle;
        public AssetBundle assetBundle { get { return m_Bundle ?? (m_Bundle = AssetBundle.LoadFromFile(m_Path)); } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Func<Object> m_Load;
        Object m_Asset;
        public Object asset { get { return isDone ? (m_Asset ?? (m_Asset = m_Load())) : null; } }
    }

    public class AssetBundle : Object
    {
        static Dictionary<string, AssetBundle> m_Loaded = new Dictionary<string, AssetBundle>();
        string m_Folder;
        Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();

        public static AssetBundle LoadFromFile(string Path)
        {
            string Full = System.IO.Path.GetFullPath(Path);
            AssetBundle Bundle;
            if (m_Loaded.TryGetValue(Full, out Bundle)) return Bundle;
            if (!Directory.Exists(Full))
            {
                Debug.LogError("Unable to open archive file: " + Path);
                return null;
            }
            Bundle = new AssetBundle { m_Folder = Full, name = System.IO.Path.GetFileName(Full) };
            return m_Loaded[Full] = Bundle;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string Path) { return new AssetBundleCreateRequest { m_Path = Path }; }

        internal static void UnloadAll() { m_Loaded.Clear(); }

        public void Unload(bool UnloadAllLoadedObjects) { m_Loaded.Remove(m_Folder); }

        public T LoadAsset<T>(string Name) where T : Object { return LoadAsset(Name, typeof(T)) as T; }

        public Object LoadAsset(string Name, Type Type)
        {
            Object Asset;
            string Key = Name + ":" + Type.Name;
            if (m_Assets.TryGetValue(Key, out Asset)) return Asset;
            var File = Directory.GetFiles(m_Folder, Name + ".*").FirstOrDefault();
            if (File != null) Asset = Read(File, Name, Type);
            if (Asset != null) m_Assets[Key] = Asset;
            return Asset;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string Name) where T : Object
        {
            return new AssetBundleRequest { m_Load = () => LoadAsset(Name, typeof(T)) };
        }

        static Object Read(string File, string Name, Type Type)
        {
            string Ext = System.IO.Path.GetExtension(File).ToLowerInvariant();
            if (Ext == ".png" && Type.IsAssignableFrom(typeof(Sprite))) return Sprite.FromPng(File, Name);
            if (Ext == ".wav" && Type.IsAssignableFrom(typeof(AudioClip))) return AudioClip.FromWav(File, Name);
            if (Ext != ".json") return null;
            string Text = System.IO.File.ReadAllText(File);
            // The manifest comes back empty whatever the JSON holds, unlike Unity's, which lists
            // the bundles and their dependencies.
            if (Type == typeof(AssetBundleManifest)) return new AssetBundleManifest { name = Name };
            if (Type == typeof(TextAsset)) return new TextAsset(Text) { name = Name };
            if (Type.IsAssignableFrom(typeof(GameObject))) return Prefabs.Load(Text);
            return null;
        }
    }

    public class AssetBundleManifest : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string Text) { text = Text; }
        public string text { get; private set; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        internal static Sprite FromPng(string File, string Name)
        {
            var Bytes = System.IO.File.ReadAllBytes(File);
            Func<int, int> BigEndian = At => Bytes[At] << 24 | Bytes[At + 1] << 16 | Bytes[At + 2] << 8 | Bytes[At + 3];
            return new Sprite { name = Name, rect = new Rect(0, 0, BigEndian(16), BigEndian(20)) };
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        internal static AudioClip FromWav(string File, string Name)
        {
            var Bytes = System.IO.File.ReadAllBytes(File);
            int ByteRate = Bytes.Length > 44 ? BitConverter.ToInt32(Bytes, 28) : 0;
            return new AudioClip { name = Name, length = ByteRate > 0 ? (Bytes.Length - 44) / (float)ByteRate : 0 };
        }
    }

    /// <summary>No audio device: each clip it starts is printed with its name and volume.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        /// <summary>
        /// No Awake reads this flag, so a clip is never started at startup, unlike Unity, which
        /// plays it when the source is enabled.
        /// </summary>
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            if (clip != null) Player.Print(string.Format("audio: {0} volume {1:0.##}{2}", clip.name, volume, loop ? " loop" : ""));
        }

        public void PlayOneShot(AudioClip Clip, float VolumeScale = 1)
        {
            if (Clip != null) Player.Print(string.Format("audio: {0} volume {1:0.##}", Clip.name, volume * VolumeScale));
        }
    }

    /// <summary>A blank clip of a given length.</summary>
    [Serializable]
    public class AnimationClip : Object
    {
        public float length = 1;
    }

    public class AnimationState
    {
        public float time;
        public float speed = 1;
        public float length;
        public float normalizedTime { get { return length > 0 ? time / length : 1; } set { time = value * length; } }
    }

    /// <summary>Plays its blank clip for the clip's length at the state's speed (negative: backwards).</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        AnimationState m_State;
        public bool isPlaying { get; private set; }

        public AnimationState this[string Name] { get { return State; } }

        AnimationState State { get { return m_State ?? (m_State = new AnimationState { length = clip != null ? clip.length : 0 }); } }

        public bool Play()
        {
            if (clip == null) return false;
            if (State.speed < 0 && State.time <= 0) State.time = State.length;
            if (State.speed >= 0 && State.time >= State.length) State.time = 0;
            isPlaying = true;
            return true;
        }

        void Update()
        {
            if (!isPlaying) return;
            State.time += Time.deltaTime * State.speed;
            if (State.time >= State.length || State.time <= 0)
            {
                State.time = Mathf.Clamp(State.time, 0, State.length);
                isPlaying = false;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>No scene files exist: it records the active scene and completes.</summary>
    public static class SceneManager
    {
        static string m_Active = "Boot";
        public static Scene GetActiveScene() { return new Scene { name = m_Active }; }
        public static void LoadScene(string Name, LoadSceneMode Mode = LoadSceneMode.Single) { m_Active = Name; }
        public static AsyncOperation LoadSceneAsync(string Name, LoadSceneMode Mode = LoadSceneMode.Single)
        {
            m_Active = Name;
            return new AsyncOperation();
        }
    }
}
