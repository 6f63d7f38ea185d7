// Plain stand-in for the Rewired input library: the input manager base that makes ReInput ready.
using Rewired.Platforms;
using Rewired.Utils.Interfaces;

namespace Rewired
{
    public abstract class InputManager_Base : UnityEngine.MonoBehaviour
    {
        protected EditorPlatform editorPlatform;
        protected Platform platform;
        protected WebplayerPlatform webplayerPlatform;
        protected bool isEditor;

        protected abstract void DetectPlatform();

        protected abstract void CheckRecompile();

        protected abstract IExternalTools GetExternalTools();

        protected virtual void Awake()
        {
            // Only one manager lives at a time; a destroyed one compares equal to null.
            if (ReInput.CurrentManager != null)
            {
                Destroy(gameObject);
                return;
            }
            ReInput.CurrentManager = this;
            DontDestroyOnLoad(gameObject);
            DetectPlatform();
            CheckRecompile();
            GetExternalTools();
            ReInput.ReleaseAll();
            ReInput.isReady = true;
        }
    }
}
