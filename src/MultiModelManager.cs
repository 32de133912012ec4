/*
 * Keeps up to MaxModelCount 3D model containers taken from a pool, tracks which one is selected
 * and sends gestures and button actions to that container's ModelController. ModelLoaders,
 * CurrentModelContainer and LastValidModelContainer are shared by every handler, and ChangeTarget
 * is the one place that moves the selection and toggles collider visibility. A press with nothing
 * selected raycasts to pick a model, and a release over the trash area starts a coroutine that
 * removes the selected one. Awake subscribes to the input events, and Start fills the pool before
 * any model is created.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FastGesture;

public class MultiModelManager : SimpleSingleton<MultiModelManager>
{
	/// <summary>
	/// Counter rather than flag, so nested freezes need the same number of unfreezes; FreezeInput
	/// clamps it at zero.
	/// </summary>
	private int _FreezeInputLock = 0;
	public bool IsInputFrozen
	{
		get
		{
			return _FreezeInputLock > 0;
		}
	}

	/// <summary>
	/// Unlike CurrentModelContainer, this survives ChangeTarget(null), so the last selection's
	/// collider can still be hidden and preferred by tryChangeTarget.
	/// </summary>
	public Camera3DModelContainer LastValidModelContainer { get; private set; }
	public Camera3DModelContainer CurrentModelContainer { get; private set; }

	public Camera3DModelContainer ModelContainerPrefab;
	public ModelLibrary ModelLibrary;
	public Transform DefaultModelTransform;

	/// <summary>
	/// Also the pool size built in Start; raising it later does not grow the pool.
	/// </summary>
	public int MaxModelCount = 3;
	private List<Camera3DModelContainer> ModelLoaders = new List<Camera3DModelContainer>();
	private PoolSystem ModelPool = new PoolSystem();

	protected override void Awake()
	{
		base.Awake ();

		LastValidModelContainer = null;
		CurrentModelContainer = null;

		SimpleSingleton<InputManager>.GetInstance.OnPressed += OnPress;
		UICamera.onPress += OnPress_Always;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy ();

		// InputManager may already be destroyed at teardown, so only unsubscribe when an instance
		// still exists.
		if( ASingleton<InputManager>.HasInstance() ){
			SimpleSingleton<InputManager>.GetInstance.OnPressed -= OnPress;
		}

		UICamera.onPress -= OnPress_Always;
	}

	void Start()
	{
		ModelPool.GeneratePoolFromPrefab( this.ModelContainerPrefab.gameObject, MaxModelCount );
	}

	public void ResetScene()
	{
		// Terminates only because the coroutine runs synchronously up to its first yield, and its
		// first step removes the container from ModelLoaders.
		while( this.ModelLoaders.Count > 0 ){
			StartCoroutine( PutModelToTrash_IE( this.ModelLoaders[0] ) );
		}
	}

	public void OnClick_Reset()
	{
		DialogManager.OpenYesNoDialogWindow( Localization.Get( "Studio_ResetDialog" ), ResetScene, null, Localization.Get( "DialogWindow_Title_GenericMessage" ) );
	}

	private void createNewModel( GameObject modelPrefab )
	{
		GameObject newContainerObject = this.ModelPool.Get();
		newContainerObject.SetActive( true );
		Camera3DModelContainer modelContainer = newContainerObject.GetComponent<Camera3DModelContainer>();
		// Unity's object-to-bool check treats a missing or destroyed transform as false, falling
		// back to the world origin.
		modelContainer.TargetTransform.position = DefaultModelTransform? DefaultModelTransform.position : Vector3.zero;
		modelContainer.ModelHolder.position = modelContainer.TargetTransform.position;
		modelContainer.ModelController.SetInputMode( this.InputMode );

		this.refreshModel( modelContainer, modelPrefab );

		// Added before ChangeTarget, which ignores containers not in ModelLoaders.
		this.ModelLoaders.Add( modelContainer );
		this.ChangeTarget( modelContainer );
	}

	public void refreshModel( Camera3DModelContainer targetContainer, GameObject modelPrefab )
	{
		if ( targetContainer != null ) {
			targetContainer.ModelLoader.SwapModel( modelPrefab );
		}
	}

	/// <summary>
	/// Null clears only the current selection; a container not in ModelLoaders is ignored.
	/// Otherwise the previous selection's collider is hidden and the new one's shown.
	/// </summary>
	public void ChangeTarget( Camera3DModelContainer newTarget )
	{
		if( newTarget == null ){
			this.CurrentModelContainer = null;
		}
		else if( this.ModelLoaders.Contains( newTarget ) )
		{
			if( LastValidModelContainer != null ){
				LastValidModelContainer.ModelController.SetColliderVisible( false );
			}

			this.CurrentModelContainer = newTarget;
			this.LastValidModelContainer = this.CurrentModelContainer;

			if( this.CurrentModelContainer != null ){
				this.CurrentModelContainer.ModelController.SetColliderVisible( true );
			}
		}
	}
	
	
	/// <summary>
	/// END marks the count for wrap-around.
	/// </summary>
	public enum InputModes
	{
		Accelerometer,
		Input2D,
		END,
	}
	public InputModes InputMode;
	
	
	public void TryCreateNewModel( GameObject modelPrefab )
	{
		// Does nothing when full; OnClick_ModelLibrary is where the user sees the limit dialog.
		if( ModelLoaders.Count < MaxModelCount ){
			createNewModel( modelPrefab );
		}
	}
	
	
	
	private void OnPress_Always( GameObject go, bool pressed )
	{
		if( IsInputFrozen ){
			return;
		}

		// WasInTrashMode keeps a release that happens just after leaving the trash area counted as
		// a drop until the next Update clears it.
		if( !pressed ){
			if( IsInTrashMode || WasInTrashMode ){
				if( CurrentModelContainer != null ){
					StartCoroutine( PutModelToTrash_IE( CurrentModelContainer ) );
				}
			}
		}
		
		// Runs after the trash check, which needs CurrentModelContainer before it is cleared.
		if( pressed == false && Input.touchCount == 0 ){
			ChangeTarget( null );
		}
	}
	
	private void OnPress( bool pressed )
	{
		if( IsInputFrozen ){
			return;
		}

		// Only picks a model when nothing is selected, so a press keeps an existing selection.
		if( pressed && CurrentModelContainer == null ){
			if( LastValidModelContainer != null ){
				LastValidModelContainer.ModelController.SetColliderVisible( false );
			}
			tryChangeTarget();
		}
	}
	
	
	


	
	
	public void OnClick_ModelLibrary()
	{
		if( IsInputFrozen ){
			return;
		}

		if( this.ModelLoaders.Count >= MaxModelCount )
		{
			DialogManager.OpenOKDialogWindow
			( 
				Localization.Get( "Camera_ModelAdd_MaxModelError" ),
				null,
				Localization.Get( "DialogWindow_Title_GenericMessage" )
			);
		}
		else 
		{
			this.ChangeTarget(null);
			this.ModelLibrary.OpenLibrary();
		}
	}

	public void OnClick_SwitchInputMode()
	{
		if( IsInputFrozen ){
			return;
		}

		// Cycles through the enum: Input2D (1) + 1 gives END (2), which wraps to Accelerometer
		// (0). Every existing container is updated, and new ones get the mode in createNewModel.
		this.InputMode ++;
		if( InputMode >= InputModes.END ){
			this.InputMode = InputModes.Accelerometer;
		}
		
		foreach( Camera3DModelContainer modelLoader in ModelLoaders ){
			modelLoader.ModelController.SetInputMode( InputMode );
		}
	}
	
	
	/// <summary>
	/// Set on two or more touches and cleared only when all fingers lift, so it stays true for the
	/// rest of a multi-touch.
	/// </summary>
	bool singleInputLock = false;
	
	public void FG_OnLongPress( LongPressGesture gesture )
	{
		if( IsInputFrozen ){
			return;
		}
		
		if( singleInputLock ){
			return;
		}
	}
	
	public void FG_OnPinch( PinchGesture gesture )
	{
		if( IsInputFrozen ){
			return;
		}
		
		if( this.CurrentModelContainer != null ){
			CurrentModelContainer.ModelController.OnPinch( gesture );
		}
	}
	
	public void FG_OnTwist( TwistGesture gesture )
	{
		if( IsInputFrozen ){
			return;
		}
		
		if( this.CurrentModelContainer != null ){
			CurrentModelContainer.ModelController.OnTwist( gesture );
		}
	}
	
	
	public void FG_OnDoubleDrag( DragGesture gesture )
	{
		if( IsInputFrozen ){
			return;
		}
		
		if( this.CurrentModelContainer != null ){
			CurrentModelContainer.ModelController.OnDoubleDrag( gesture );
		}
	}
	
	
	
	public void FG_OnDrag( DragGesture gesture )
	{
		if( IsInputFrozen ){
			return;
		}
		
		if( this.CurrentModelContainer != null ){
			CurrentModelContainer.ModelController.OnDrag( gesture );
		}
	}

	
	
	
		
	private void tryChangeTarget()
	{
		// Looks for hits up to 100 units from the mouse position, which Unity also fills from the
		// first touch.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray, 100);
		if(hits.Length > 0)
		{
			Camera3DModelContainer hitModel = null;
				
			// RaycastAll results are not sorted by distance. The first hit that is in ModelLoaders
			// becomes the candidate, but a hit on LastValidModelContainer replaces it and stops
			// the loop. So with hits [A, B] and B last selected, B wins.
			foreach( var hit in hits ){
				if( hit.collider.attachedRigidbody != null && hit.collider.attachedRigidbody.gameObject.layer == Constants.Layer_Camera3DClickable ){
					Camera3DModelContainer cml = hit.collider.attachedRigidbody.GetComponent< Camera3DModelContainer >();
					if( cml != null ) {
						if( ModelLoaders.Contains( cml ) && hitModel == null ) {
							hitModel = cml;
						}
						else if( LastValidModelContainer == cml ) {
							hitModel = cml;
							break;
						}
					}
				}
			}
			
			if( hitModel != null )
			{
				// A LastValidModelContainer already trashed can be chosen here, but ChangeTarget
				// ignores it because it is no longer in ModelLoaders.
				this.ChangeTarget( hitModel );
			}
		}
	}
	
	
	public void FG_OnDoubleTap( FastGesture.TapGesture gesture )
	{
	}

	
	
	
	
	
	
	public void OnClick_NextAnim()
	{
		if( IsInputFrozen ){
			return;
		}

		if( CurrentModelContainer != null ){
			CurrentModelContainer.ModelController.OnClick_NextAnim();
		}
	}
	
	
	public void OnClick_PrevAnim()
	{
		if( IsInputFrozen ){
			return;
		}

		if( CurrentModelContainer != null ){
			CurrentModelContainer.ModelController.OnClick_PrevAnim();
		}
	}

	public void FreezeInput( bool freezeInput )
	{
		if (freezeInput) {
			_FreezeInputLock++;
		} else {
			_FreezeInputLock = Mathf.Max(0, _FreezeInputLock - 1);
		}
	}
	
	
	/// <summary>
	/// WasInTrashMode lasts until the next Update resets it.
	/// </summary>
	public void OnHoverOut_Trash()
	{
		IsInTrashMode = false;
		WasInTrashMode = true;
	}
	
	public void OnHoverIn_Trash()
	{
		IsInTrashMode = true;
	}
	
	private bool IsInTrashMode = false;
	private bool WasInTrashMode = false;
	
	private IEnumerator PutModelToTrash_IE( Camera3DModelContainer modelContainer )
	{
		// Removal and deselection happen before the first yield, so ResetScene's loop sees the
		// list shrink at once.
		this.ModelLoaders.Remove( modelContainer );
		ChangeTarget( null );
		SoundMaster.PlaySound( Constants.SE_CANCEL );

		modelContainer.ModelController.SetColliderVisible( false );
		modelContainer.ModelLoader.DestroyModel();
		// Waits frame by frame until the loader finishes destroying the model, then deactivates
		// the container object.
		while( modelContainer.ModelLoader.IsDestroyingModel ){
			yield return 0;
		}
		modelContainer.gameObject.SetActive( false );
	}
	
	
	
	
	
	void Update()
	{
		// Clears the one-frame trash-exit flag set by OnHoverOut_Trash.
		WasInTrashMode = false;
		
		if( Input.touchCount >= 2 ){
			singleInputLock = true;
		}
		else if( Input.touchCount == 0 ){
			singleInputLock = false;
		}
		
		// Selection only lasts while a finger or the left mouse button is held.
		if( Input.touchCount == 0 && !Input.GetMouseButton(0) ){
			ChangeTarget( null );
		}
	}
	
	
	

	
	
	
	
	
	
	
	
	
	
	
	
	private bool lastModelColliderVisibility = false;
	private bool currentModelColliderVisibility = false;
	
	
	
	
	
	/// <summary>
	/// Meant to be called before ForceAllColliderVisibility and paired with
	/// RestoreColliderVisibilityStates. Restore applies the saved values to whichever containers
	/// are last and current at that time.
	/// </summary>
	public void SaveColliderVisibilityStates()
	{
		lastModelColliderVisibility = false;
		if( LastValidModelContainer != null ){
			lastModelColliderVisibility = LastValidModelContainer.ModelController.IsColliderVisible;
		}
		
		currentModelColliderVisibility = false;
		if( CurrentModelContainer != null ){
			currentModelColliderVisibility = CurrentModelContainer.ModelController.IsColliderVisible;
		}
	}
	
	public void ForceAllColliderVisibility( bool visibility )
	{
		if( LastValidModelContainer != null ){
			LastValidModelContainer.ModelController.SetColliderVisible( visibility );
		}

		if( CurrentModelContainer != null ){
			CurrentModelContainer.ModelController.SetColliderVisible( visibility );
		}
	}
	
	public void RestoreColliderVisibilityStates()
	{
		if( LastValidModelContainer != null ){
			LastValidModelContainer.ModelController.SetColliderVisible( lastModelColliderVisibility );
		}
		
		if( CurrentModelContainer != null ){
			CurrentModelContainer.ModelController.SetColliderVisible( currentModelColliderVisibility );
		}
	}
}
