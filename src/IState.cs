/// <summary>
/// One state of a StateMachine. A state reports when it may be left (the cartridge can be ejected)
/// and whether it locks input meanwhile.
/// </summary>
public interface IState
{
    void Enter();

    void Execute();

    void FixedExecute();

    void Exit();

    Helper.EnumMachineStates GetName();

    bool ReadyToEjectCartridge();

    bool CurrentlyInputLocked();
}
