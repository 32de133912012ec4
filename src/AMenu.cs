using UnityEngine;

/// <summary>
/// Menu type of ITransition and MenuInfo; no menu of this game derives from it.
/// </summary>
public abstract class AMenu : MonoBehaviour
{
}
