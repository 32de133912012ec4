/*
 * Cycles a UI texture through the Textures array on next and previous presses, wrapping around at
 * either end.
 */
using UnityEngine;

public class Camera2DTextureController : MonoBehaviour {
	public UITexture textureObj;

	public Texture[] Textures;

	private int index =0 ;

	public Texture currentTexture() {
		if( index >= 0 && index < Textures.Length ) {
			return Textures[index];
		}
		return null;
	}

	public void OnPressNext() {
		++index;
		// With three textures, pressing next at index 2 gives 3, which wraps to 0. With an empty
		// array the index ends at 0 or -1, currentTexture returns null and nothing is assigned.
		if( index >= Textures.Length ) {
			index = 0;
		}
		refreshTexture();
	}

	public void OnPressPrev() {
		--index;
		if( index < 0 ) {
			index = Textures.Length-1;
		}
		refreshTexture();
	}

	private void refreshTexture() {

		Texture tex = currentTexture();
		if( tex != null ) {
			textureObj.mainTexture = tex;
		}
	}

}
