/*
 * Groups references to a model holder, its target transform, the loader and the controller.
 */
using UnityEngine;

public class Camera3DModelContainer : MonoBehaviour
{
    public Transform ModelHolder;
    public Transform TargetTransform;
    public Camera3DModelLoader ModelLoader;
    public Camera3DModelController ModelController;
}
