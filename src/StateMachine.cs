/// <summary>
/// Holds one state at a time: ChangeState exits the old state and enters the new one, and the
/// owner runs the current state from its Update and FixedUpdate.
/// </summary>
public class StateMachine
{
    private IState CurrentState;

    public void ChangeState(IState pNewState)
    {
        if (CurrentState != null)
        {
            CurrentState.Exit();
        }
        CurrentState = pNewState;
        CurrentState.Enter();
    }

    public void ExecuteState()
    {
        if (CurrentState != null)
        {
            CurrentState.Execute();
        }
    }

    public void FixedExecuteState()
    {
        if (CurrentState != null)
        {
            CurrentState.FixedExecute();
        }
    }

    public bool CurrentlyInputLocked()
    {
        return CurrentState != null && CurrentState.CurrentlyInputLocked();
    }

    public bool CanEjectCartridge()
    {
        return CurrentState != null && CurrentState.ReadyToEjectCartridge();
    }

    public Helper.EnumMachineStates GetStateName()
    {
        return CurrentState == null ? Helper.EnumMachineStates.None : CurrentState.GetName();
    }

    public IState GetCurrentState()
    {
        return CurrentState;
    }
}
