/// <summary>
/// One page of the debug menu: told when it is paged in and out, updated each frame and drawn with
/// GUILayout while shown.
/// </summary>
public abstract class ADebugWatcher
{
    public virtual void OnBeginDisplay()
    {
    }

    public virtual void OnEndDisplay()
    {
    }

    public abstract void OnDisplay();

    public abstract void Update();
}
