/*
 * Shows a live device camera feed on a UI texture, switches between front and back cameras, and
 * captures a picture with the UI hidden. Start defers setup to a coroutine that disables the
 * camera buttons and creates the WebCamTexture. Update re-enables the buttons once the feed is
 * playing and receiveFeedTimer has run out, and it sets didReceiveCameraFeed. The timer starts at
 * zero, so only a switch adds the wait. Every frame, Update also orients the texture from the
 * feed's rotation and mirroring. Switching and capturing both require didReceiveCameraFeed, and
 * switching clears it again. Capturing freezes input and hides colliders until the flash has
 * finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;

public class CameraController : MonoBehaviour {

	/// <summary>
	/// Loaded into receiveFeedTimer on each camera switch, so the buttons stay off that long after
	/// the new feed starts playing.
	/// </summary>
	private const float receiveFeedCheckDelay = 2; // = 2 seconds

	public UITexture TextureObj;
	private WebCamTexture camTexture;

	public List<BoxCollider> CameraButtonColliders = new List<BoxCollider>();
	public PicPreviewController PicPreviewController;

	public Camera UICamera;
	public UITweener FlashTween;

	public bool IsTakingScreen
	{
		get;
		private set;
	}

	/// <summary>
	/// Set true at the start of each capture and read afterwards to choose between showing the
	/// preview and showing the failed-capture dialog.
	/// </summary>
	private bool IsCaptureValid = true;

	private bool useFrontCam = false;
	private bool InvertTextureVertically = false;
	private bool InvertTextureHorizontally = false;
	private Transform TextureTransform;
	/// <summary>
	/// Added to the feed's videoRotationAngle when Update rotates the texture.
	/// </summary>
	private float RotationOffset = 0;

	private float receiveFeedTimer;
	private bool didReceiveCameraFeed = false;

	/// <summary>
	/// Holds the UI camera's culling mask while a capture blanks it, so the mask can be put back
	/// afterwards.
	/// </summary>
	private int savedCullingMask;

	void Awake()
	{
		FlashTween.ResetToBeginning();
	}

	// Use this for initialization
	void Start() {

		//short delay to allow things to compute and settle
		StartCoroutine(DelayedStart());
	}

	IEnumerator DelayedStart()
	{
		TextureTransform = TextureObj.transform;
		DebugValuesWatcher.AddDebugValue<CameraController, bool>(this,x=>x.InvertTextureVertically,1);
		DebugValuesWatcher.AddDebugValue<CameraController, bool>(this,x=>x.InvertTextureHorizontally,1);

		// The buttons stay disabled until Update sees the feed playing.
		setCameraButtonsActive(false);
		
		createCamTexture();
		yield return null;
	}

	void OnDestroy()
	{
		destroyCamTexture();
	}

	void OnApplicationPause( bool pauseStatus )
	{
		// Stops the feed while the application is paused and restarts it on resume, but only when
		// a texture exists and its playing state needs to change.
		if( pauseStatus == true && camTexture != null && camTexture.isPlaying == true )
		{
			camTexture.Stop();
		}
		else if( pauseStatus == false && camTexture != null && camTexture.isPlaying == false )
		{
			camTexture.Play();
		}
	}

	private void destroyCamTexture()
	{
		// The null check makes repeated calls harmless. Teardown also clears and hides the texture
		// object, which createCamTexture shows again.
		if( camTexture != null )
		{
			camTexture.Stop();
			TextureObj.mainTexture = null;
			TextureObj.gameObject.SetActive(false);
			Destroy(camTexture);
			camTexture = null;
		}
	}

	private void createCamTexture()
	{
		// Any existing texture is torn down first, so at most one WebCamTexture is held.
		destroyCamTexture();

		string deviceName = GetDeviceName( useFrontCam );
		if( deviceName == null )
		{
			DialogManager.OpenOKDialogWindow(Localization.Get("CameraError_NoCamera"),errorWindow_OnPressOK,Localization.Get("DialogWindow_Title_GenericError"));
			return;
		}

		// Asks for a frame 720 pixels high, with the width taken from the main camera's aspect, at
		// 12 frames per second. For example, an aspect of 1.5 requests 1080x720.
		camTexture = new WebCamTexture( deviceName,
		                               (int)(Camera.main.aspect*720f),
		                               720, 
		                               12 );

		if( camTexture == null )
		{
			DialogManager.OpenOKDialogWindow(Localization.Get("CameraError_NoCamera"),errorWindow_OnPressOK, Localization.Get("DialogWindow_Title_GenericError"));
			return;
		}

		camTexture.Play();
		TextureObj.mainTexture = camTexture;
		TextureObj.gameObject.SetActive(true);
	}

	public void errorWindow_OnPressOK()
	{
	}

	public void OnClickInit()
	{
		if( camTexture == null )
		{
			createCamTexture();
		}
	}
	
	public void OnClickSwitch()
	{
		// Taps are ignored until a feed has been received, which also blocks repeated taps while a
		// switch is settling.
		if (didReceiveCameraFeed == false) {
			return;
		}
		// Clearing the flag and loading the timer makes Update keep the buttons off for
		// receiveFeedCheckDelay once the new feed plays.
		didReceiveCameraFeed = false;
		setCameraButtonsActive(false);
		receiveFeedTimer = receiveFeedCheckDelay;
		
		// During a capture, the buttons are still disabled, but the camera is left as it is.
		// Update re-enables the buttons when the timer runs out.
		if( IsTakingScreen )
		{
			return;
		}

		if( camTexture != null )
		{
			camTexture.Stop();
		}
		// 2 webcams on ipad - using a generic interface

		useFrontCam = !useFrontCam;

		// With no texture, createCamTexture looks up the device for the new facing. Otherwise the
		// stopped texture is pointed at the other device by name.
		if( camTexture == null )
		{
			createCamTexture();
		}
		else
		{
			string deviceName = GetDeviceName( useFrontCam );
			if( deviceName == null )
			{
				DialogManager.OpenOKDialogWindow(Localization.Get("CameraError_NoCamera"),errorWindow_OnPressOK,
				                                 Localization.Get("DialogWindow_Title_GenericError"));
				// Keeps the facing and feed it had, so Update re-enables the buttons.
				useFrontCam = !useFrontCam;
				camTexture.Play();
				return;
			}
			// The texture was stopped above, before its deviceName is changed here.
			camTexture.deviceName = deviceName;
		}

		if( camTexture != null )
		{
			camTexture.Play();
		}
	}
	
	public void OnClickPic()
	{
		if( didReceiveCameraFeed == false ) {
			return;
		}
		// IsTakingScreen stays true for the whole capture coroutine, so a second tap during a
		// capture starts nothing.
		if( IsTakingScreen == false )
		{
			StartCoroutine(TakeScreen_IE());
		}
	}
	
	public void OnClickBack()
	{
		destroyCamTexture();
		WorldLoader.LoadLevel( Constants.Scene_Main ,true);
	}

	/// <summary>
	/// Order matters. It freezes input, saves and hides colliders, and blanks the UI camera. It
	/// then waits a frame so the hidden state is rendered, captures, waits another frame, and plays
	/// the flash and preview. Finally it restores the mask, waits out the flash, and unfreezes
	/// input and colliders.
	/// </summary>
	private IEnumerator TakeScreen_IE()
	{
		IsTakingScreen = true;
		IsCaptureValid = true;

		//lock input
		MultiModelManager.GetInstance.FreezeInput(true);
		//save states
		MultiModelManager.GetInstance.SaveColliderVisibilityStates();
		//hide everything
		MultiModelManager.GetInstance.ForceAllColliderVisibility(false);

		//we need a full stop. a single frame offset for the hiding makes it appear on screen
		if (UICamera != null) {
			savedCullingMask = UICamera.cullingMask;
			// A culling mask of 0 renders no layers from the UI camera, so no UI appears in the
			// capture.
			UICamera.cullingMask = 0;
		}

		yield return 0;

		//save
		string screenName = "TMP_PIC.jpg";
		// Every capture uses the same file name.
		string path = CameraUtils.GetPicturePath(screenName);
		yield return StartCoroutine(CameraUtils.GetInstance.TakeCapture_IE(path, screenName));

		//give a frame to restore UI after screenshot
		yield return 0;

		//play effects
		SoundMaster.PlaySound( Constants.SE_CAMERASHUTTER);
		FlashTween.gameObject.SetActive(true);
		FlashTween.ResetToBeginning();
		FlashTween.PlayForward();

		if (IsCaptureValid) {
			//show pic preview directly 
			PicPreviewController.StartPreview( path, screenName );
		} else {
			DialogManager.OpenOKDialogWindow(Localization.Get("CameraError_FailedCapture"), null, Localization.Get("DialogWindow_Title_GenericError"));
		}

		//restore UI
		if (UICamera != null) {
			// The UI comes back before the flash wait, while input is still frozen.
			UICamera.cullingMask = savedCullingMask;
		}

		//wait for effects
		yield return new WaitForSeconds( FlashTween.duration );
		
		//restore input
		MultiModelManager.GetInstance.FreezeInput(false);
		//restore colliders
		MultiModelManager.GetInstance.RestoreColliderVisibilityStates();

		IsTakingScreen = false;
	}

	/// <summary>
	/// Returns the name of the first device whose isFrontFacing matches the flag, or null when the
	/// list is null or nothing matches. For devices [back A, front B, back C], passing true gives B
	/// and passing false gives A.
	/// </summary>
	private string GetDeviceName( bool useFrontCam )
	{
		string deviceName = null;
		WebCamDevice[] devices = WebCamTexture.devices;
		if (devices == null)
		{
			return null;
		}

		for (int i = 0; i < devices.Length; ++i)
		{
			if( deviceName == null )
			{
				if( useFrontCam == true && devices[i].isFrontFacing == true )
				{
					deviceName = devices[i].name;
				}
				else if( useFrontCam == false && devices[i].isFrontFacing == false )
				{
					deviceName = devices[i].name;
				}
			}
		}
		return deviceName;
	}

	private void setCameraButtonsActive( bool active )	{
		
		// Each collider and the UIButton states on it are set together, so a disabled button can't
		// be clicked and also looks disabled.
		foreach(BoxCollider col in CameraButtonColliders)
		{
			col.enabled = active;

			var buttons = col.GetComponents<UIButton>();
			foreach (var button in buttons) 
			{
				button.state = active ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

		// force upright aspected initial feed
		if (TextureObj != null && camTexture != null && camTexture.isPlaying)
		{
			// The timer only counts down while the feed is playing.
			receiveFeedTimer -= Time.deltaTime;
			if ( receiveFeedTimer <= 0 )
			{
				// Clamping at 0 keeps the timer expired, so the buttons are re-enabled on every
				// frame after this until the next switch.
				receiveFeedTimer = 0;
				// re enable buttons only after 2 sec if we did not get any image on the screen
				setCameraButtonsActive(true);
				didReceiveCameraFeed = true;
			}

			// Rotates about z by the feed angle plus the offset, adding 180 degrees if the feed is
			// vertically mirrored and another 180 if inverted. For example, angle 90 with both set
			// gives 450, the same as 90.
			TextureTransform.localRotation = Quaternion.AngleAxis(camTexture.videoRotationAngle + RotationOffset, Vector3.forward);
			TextureTransform.localRotation *= camTexture.videoVerticallyMirrored ? Quaternion.Euler(Vector3.forward * 180) : Quaternion.identity;

			if(InvertTextureVertically) 
			{
				TextureTransform.localRotation *= Quaternion.Euler(Vector3.forward * 180);
			}

			// Scale is rebuilt every frame. An x of -1 mirrors the texture horizontally, while y
			// and z stay 1.
			Vector3 currRotation = Vector3.one;
			currRotation.x = InvertTextureHorizontally ? -1 : 1;
			TextureTransform.localScale = currRotation;
		}
	}
}
