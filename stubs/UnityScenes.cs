// Stand-in for Unity's scene manager and the Addressables package (Unity can't be had here and is not
// rebuilt): a load replaces the scene with the one the Player registered under that index or address.
using System;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>As in Unity, the scene is replaced at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.AtEndOfFrame(() => Engine.LoadScene(Engine.AddressOf(sceneBuildIndex)));
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
        public Scene Scene { get; internal set; }
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public class AsyncOperationHandle<TObject>
    {
        public float PercentComplete { get; internal set; }
        public bool IsDone { get; internal set; }
        public TObject Result { get; internal set; }
        public event Action<AsyncOperationHandle<TObject>> Completed;
        internal void Complete() => Completed?.Invoke(this);
    }
}

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        const float StepPerFrame = 0.25f;

        /// <summary>The handle's progress rises over frames; at 1 the scene is replaced and Completed fires.</summary>
        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single, bool activateOnLoad = true)
        {
            var handle = new AsyncOperationHandle<SceneInstance>();
            Action progress = null;
            progress = () =>
            {
                handle.PercentComplete = Math.Min(1f, handle.PercentComplete + StepPerFrame);
                if (handle.PercentComplete < 1f) { Engine.AtEndOfFrame(progress); return; }
                Engine.LoadScene(key.ToString());
                handle.Result = new SceneInstance { Scene = new Scene { name = key.ToString() } };
                handle.IsDone = true;
                handle.Complete();
            };
            Engine.AtEndOfFrame(progress);
            return handle;
        }
    }
}
