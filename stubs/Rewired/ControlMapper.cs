// Plain stand-in for the Rewired input library: the control mapper screen, which only opens and closes.
namespace Rewired.UI.ControlMapper
{
    public class ControlMapper : UnityEngine.MonoBehaviour
    {
        public bool isOpen { get; private set; }

        public void Open()
        {
            isOpen = true;
            UnityEngine.Debug.Log("Control mapper opened");
        }

        public void Close(bool save)
        {
            isOpen = false;
            UnityEngine.Debug.Log("Control mapper closed");
        }
    }
}
