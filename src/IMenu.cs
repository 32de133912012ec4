/// <summary>
/// Hooks a menu receives: focus changes, activation, depth, each stage of entering and leaving
/// transitions, and per-frame updates.
/// </summary>
public interface IMenu 
{
    void OnLoseFocus();
    void OnGainFocus();

    void OnActivate();

    void SetDepth(int depth);

    void OnTransitionEnterStart();
    void OnTransitionEnterStarted();
    void OnTransitionEnterOver();

    void OnTransitionLeaveStart();
    void OnTransitionLeaveStarted();
    void OnTransitionLeaveOver();

    void OnDeactivate();

    void OnUpdate();
}
