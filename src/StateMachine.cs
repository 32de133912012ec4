using System;
using System.Collections.Generic;

/// <summary>
/// Int-keyed state machine: entering a state runs its enter callback once, Update runs the current
/// state's update callback. Either callback may be null.
/// </summary>
public class StateMachine
{
    private class State
    {
        public Action OnEnter;
        public Action OnUpdate;
    }

    private Dictionary<int, State> States = new Dictionary<int, State>();
    private State CurrentState;
    private int CurrentStateId;

    public void AddState(int state, Action onEnter = null, Action onUpdate = null)
    {
        State newState = new State();
        newState.OnEnter = onEnter;
        newState.OnUpdate = onUpdate;
        States[state] = newState;
    }

    /// <summary>
    /// Setting the current state again does nothing unless force is set.
    /// </summary>
    public void SetState(int state, bool force)
    {
        if (!force && CurrentState != null && CurrentStateId == state)
        {
            return;
        }
        CurrentStateId = state;
        CurrentState = States[state];
        if (CurrentState.OnEnter != null)
        {
            CurrentState.OnEnter();
        }
    }

    public void Update()
    {
        if (CurrentState != null && CurrentState.OnUpdate != null)
        {
            CurrentState.OnUpdate();
        }
    }
}
