// Plain stand-in for the Rewired input library: the platform enums and the external tools hook.
namespace Rewired.Platforms
{
    public enum EditorPlatform
    {
        None,
    }

    public enum Platform
    {
        Unknown,
        Windows,
    }

    public enum WebplayerPlatform
    {
        None,
    }
}

namespace Rewired.Utils.Interfaces
{
    public interface IExternalTools
    {
    }
}

namespace Rewired.Utils
{
    public class ExternalTools : Interfaces.IExternalTools
    {
    }
}
