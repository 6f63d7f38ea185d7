namespace Rewired {
    using System.ComponentModel;
    using System.Text.RegularExpressions;
    using Rewired.Platforms;
    using Rewired.Utils.Interfaces;

    /// <summary>
    /// Manages all input for the current app or game profile.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class InputManager : InputManager_Base {

        public InputManager() {
        }

#if !RWD_NO_RECURSIVE_METHODS
        protected override void DetectPlatform() {
            editorPlatform = EditorPlatform.None;
            platform = Platform.Unknown;
            webplayerPlatform = WebplayerPlatform.None;
            isEditor = false;


            string deviceName = UnityEngine.SystemInfo.deviceName ?? string.Empty;
            string deviceModel = UnityEngine.SystemInfo.deviceModel ?? string.Empty;

            platform = Platform.Windows;

            return;
        }
#endif
        protected override void CheckRecompile() {

#if UNITY_EDITOR
            // In the editor, force init if no players exist in the scene. This allows for recompiles to restore it.
            if(UnityEditor.BuildPipeline.isBuildingPlayer) return; // Don't do this when building a player
            if(players.Count > 0) return;
            ReInit();
#endif
        }

        protected override IExternalTools GetExternalTools() {
            return new Rewired.Utils.ExternalTools();
        }

        private bool CheckDeviceName(string searchPattern, string deviceName, string deviceModel) {
            return Regex.IsMatch(deviceName, searchPattern, RegexOptions.IgnoreCase) || Regex.IsMatch((deviceModel), searchPattern, RegexOptions.IgnoreCase);
        }
    }
}
