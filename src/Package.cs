using UnityEngine;

/// <summary>
/// Base of the asset packages: the shop product the package belongs to.
/// </summary>
public class Package : MonoBehaviour
{
    public string ProductID;
}
