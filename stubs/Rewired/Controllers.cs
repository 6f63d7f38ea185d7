// Plain stand-in for the Rewired input library: the keyboard and joystick controllers.
namespace Rewired
{
    public abstract class Controller
    {
        private readonly int ownerId;

        internal Controller(int id, int ownerId)
        {
            this.id = id;
            this.ownerId = ownerId;
        }

        public int id { get; }

        // Buttons are set per player, so a controller reports its owner's presses.
        public bool GetAnyButtonDown()
        {
            Player owner = ReInput.FindPlayer(ownerId);
            return owner != null && owner.AnyButtonWentDown;
        }
    }

    public sealed class Keyboard : Controller
    {
        internal Keyboard(int id, int ownerId) : base(id, ownerId)
        {
        }
    }

    public sealed class Joystick : Controller
    {
        internal Joystick(int id, int ownerId) : base(id, ownerId)
        {
        }
    }
}
