// Plain stand-in for the Rewired input library: the control mapper screen, shown only while it is open.
namespace Rewired.UI.ControlMapper
{
    public class ControlMapper : UnityEngine.MonoBehaviour
    {
        public bool isOpen { get; private set; }

        public void Open()
        {
            isOpen = true;
            gameObject.SetActive(true);
            UnityEngine.Debug.Log("Control mapper opened");
        }

        public void Close(bool save)
        {
            isOpen = false;
            gameObject.SetActive(false);
            UnityEngine.Debug.Log("Control mapper closed");
        }
    }
}
