using UnityEngine;
using System;
using System.Collections;

public static class Util
{
	/**
	 * Return a clone of a reference array. Be aware that this array is loosely typed.
	 */
	public static ArrayList CloneArray(ArrayList from)
	{
		ArrayList clone = new ArrayList();

		// Every element is cast to UnityEngine.Object, so a list holding other types throws
		// InvalidCastException.
		foreach (UnityEngine.Object o in from)
		{
			clone.Add(o);
		}

		return clone;
	}



	/**
  * Return the world position of the Mouse Cursor
  * Param cameraDistance represents the Camera´s distance to the Plane over which the coordinate will be calculated
  */
	public static Vector3 MouseToWorldSpace(float cameraDistance)
	{
		Vector3 screenPos = Input.mousePosition;
		Vector3 pos = ScreenToWorldSpace(screenPos, cameraDistance);
		return pos;
	}

    static public Vector3 MouseToUISpace(float cameraDistance)
    {
        Vector2 screenPos = Input.mousePosition;
        return ScreenToUISpace(screenPos, cameraDistance);
    }



	/**
  * Return the world position of a screen coordinate
  * Param: cameraDistance represents the Camera´s distance to the Plane over which the coordinate will be calculated 
  */
	public static Vector3 ScreenToWorldSpace(Vector2 screenPos, float cameraDistance)
	{
		Vector3 v3 = screenPos;
		// Z is the distance in front of the camera; with zero, a perspective camera returns its
		// own position.
		v3.z = cameraDistance;
		Vector3 pos = Camera.main.ScreenToWorldPoint(v3);
		return pos;
	}

    static public Vector3 ScreenToUISpace(Vector2 screenPos, float cameraDistance)
    {
        Vector3 v3 = screenPos;
        v3.z = cameraDistance;
        // Uses the NGUI camera rather than Camera.main, giving positions in interface space.
        Vector3 pos = UICamera.mainCamera.ScreenToWorldPoint(v3);
        return pos;
    }

    public static Vector3 WorldSpaceToNGUISpace(Vector3 WorldPos)
	{
		Vector3 pos = Camera.main.WorldToViewportPoint(WorldPos);
		// Viewport depth from the main camera does not carry over, so the point is placed on the
		// UI camera's near plane.
		pos.z = 0f;
		return UICamera.mainCamera.ViewportToWorldPoint(pos);
	}

    static public void gameObjectEnable(GameObject obj, bool enable)
    {
        // Only the first matching component is toggled: a UITexture or UISprite returns early,
        // leaving any Renderer untouched.
        UITexture texture = obj.GetComponent<UITexture>();
        if (texture != null)
        {
            texture.enabled = enable;
            return;
        }

        UISprite sprite = obj.GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.enabled = enable;
            return;
        }

        if (obj.GetComponent<Renderer>())
        {
            obj.GetComponent<Renderer>().enabled = enable;
        }
        // Renderer and GUITexture are not exclusive; both are toggled when both are present.
        if (obj.GetComponent<GUITexture>())
        {
            obj.GetComponent<GUITexture>().enabled = enable;
        }
        return;
    }
}
