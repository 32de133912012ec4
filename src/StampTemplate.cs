/*
 * Base component whose StampType tells StudioStampManager which stamp prefab to instantiate.
 */
using UnityEngine;

public abstract class StampTemplate : MonoBehaviour
{
	public abstract StudioStampManager.StampTypes StampType { get; }
}
