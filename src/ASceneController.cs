/*
 * Base scene controller whose Awake invokes InvokableDebugMenu only in debug builds, then
 * InvokableBaseContainer every time; overriding subclasses must call base.Awake to keep both.
 */
using UnityEngine;

public abstract class ASceneController : MonoBehaviour {

    /// <summary>
    /// Monobehaviour's Awake reimplementation.
    /// </summary>
    protected virtual void Awake()
    {
        //デバッグメニュー ( InvokableDebugMenu ) の初期化
        if (Debug.isDebugBuild)
        {
            InvokableDebugMenu.Invoke();
        }

        //その他のインボケーブルいろいろの初期化 ( InvokableBaseContainer )
        InvokableBaseContainer.Invoke();
    }
}
