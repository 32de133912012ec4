/*
 * A scene-loading singleton that holds scene changes behind loading locks and keeps a history for
 * going back. A load waits until no lock owners remain, marks itself not ready and runs the
 * ScreenTransition out-transition. It then pushes the current scene onto PastLevels unless going
 * back, and loads either the target or the loading scene. After Awake and each level load,
 * waitLoadingLocks waits for locks to clear, fades in if no transition is running, and sets
 * IsReady.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldLoader : MonoSingleton<WorldLoader> {
	public static string PrevScene
	{
		get;
		private set;
	}
	public static string NextScene
	{
		get;
		private set;
	}
	public int LoadingLockCount
	{
		get
		{
			return LockOwners.Count;
		}
	}

	public bool IsReady
	{
		get;
		private set;
	}

	private bool IsExecutingBack = false;
	private bool isWaitingLock = false;

	/// <summary>
	/// Being a list, the same owner can be added more than once. Each Remove call drops only one
	/// entry.
	/// </summary>
	private List<MonoBehaviour> LockOwners = new List<MonoBehaviour>();
	private List<string> PastLevels = new List<string>();

	protected override void Awake() {
		base.Awake ();
		if( IsMarkedForDestroy ) {
			return;
		}
		transform.parent = InvokableBaseContainer.GetInstance.transform;
		StartCoroutine( waitLoadingLocks() );
	}

	private void OnLevelWasLoaded( int level )
	{
		// isWaitingLock stops a second waiting coroutine from starting while one is still running.
		if( isWaitingLock == false ) {
			StartCoroutine( waitLoadingLocks() );
		}
	}

	public static void LoadLevel( string sceneName, bool useLoadingScene, bool useFade) {
		MonoSingleton<WorldLoader>.GetInstance.executeLoadLevel(sceneName, useLoadingScene, useFade );
	}
	public static void LoadLevel( string sceneName, bool useLoadingScene ) {
		LoadLevel(sceneName, useLoadingScene, true);
	}
	 
	public static void LoadLevel( string sceneName ) {
		LoadLevel( sceneName, false);
	}

	//should be avoid
	public static void LoadPrevLevel( bool useLoadingScene = false ) {
		MonoSingleton<WorldLoader>.GetInstance.executeBackLoadLevel(useLoadingScene);
	}

	public void ForceNotReady() {
		WorldLoader_Log ("set NOT READY !");
		IsReady = false;
	}

	private void SetReady() {
		WorldLoader_Log ("set READY !");
		IsReady = true;
	}

	private void executeBackLoadLevel( bool useLoadingScene ) {
		if(PastLevels.Count > 0 )
		{
			// Pops the last entry. For example, a history of [Top, Main] loads Main and leaves
			// [Top]. IsExecutingBack stops loadLevel_IE from pushing the scene being left. An
			// empty history goes to Scene_Top without the loading scene.
			string backLevel = PastLevels[PastLevels.Count-1];
			PastLevels.RemoveAt(PastLevels.Count-1);
			IsExecutingBack = true;
			executeLoadLevel(backLevel, useLoadingScene,true);
		}
		else 
		{
			executeLoadLevel(Constants.Scene_Top, false,true);
		}
	}

	private void executeLoadLevel( string sceneName, bool useLoadingScene, bool useFade )	{
		StartCoroutine( loadLevel_IE( sceneName, useLoadingScene, useFade ) );
	}

	private IEnumerator loadLevel_IE( string sceneName, bool useLoadingScene, bool useFade ) {

		while( LoadingLockCount > 0 ) {
			// Destroyed Unity objects compare equal to null, so this clears locks whose owner has
			// been destroyed.
			LockOwners.RemoveAll( ( x )=>x == null );
			yield return 0;
		}

		NextScene = sceneName;

		ForceNotReady();
		// Passing a delay of 0 when useFade is false makes the transition skip the fade delay.
		yield return MonoSingleton<ScreenTransition>.GetInstance.LaunchTransition(true,useFade ? ScreenTransition.DefaultFadeDelay : 0 );

		// Read after the transition and before loading, so this is the scene being left.
		PrevScene = Application.loadedLevelName;

		if(IsExecutingBack) 
		{
			IsExecutingBack = false;
		}
		else
		{
			PastLevels.Add(PrevScene);	
		}

		if( useLoadingScene == false ) {
			Application.LoadLevel(NextScene);
		}
		else {
			// NextScene was set above and stays readable after Scene_Loading loads.
			MonoSingleton<ScreenTransition>.GetInstance.CancelActions();
			Application.LoadLevel( Constants.Scene_Loading );
		}
	}

	private IEnumerator waitLoadingLocks(){
		isWaitingLock = true;
		ForceNotReady ();
		// Waits for a fixed update before checking, so locks added before that point are counted.
		yield return new WaitForFixedUpdate();
		while( LoadingLockCount > 0 ) {
			LockOwners.RemoveAll( ( x )=>x == null );
			yield return 0;
		}
		if( MonoSingleton<ScreenTransition>.GetInstance.IsInTransition == false ) {
			//play with fade in effect
			MonoSingleton<ScreenTransition>.GetInstance.LaunchTransition( false, ScreenTransition.DefaultFadeDelay );
		}
		SetReady();
		isWaitingLock = false;
	}

	public void AddLoadingLock( MonoBehaviour from ) {
		WorldLoader_Log ("add loading lock from : "+from.name);
		LockOwners.Add(from);
	}
	public void ReleaseLoadingLock( MonoBehaviour from ) {
		WorldLoader_Log ("release loading lock from : "+from.name);
		LockOwners.Remove(from);
	}
	public bool HasLoadingLock( MonoBehaviour from ) {
		return HasLoadingLock( from, false );
	}
	public bool HasLoadingLock( MonoBehaviour from, bool exclusive )	{

		// TrueForAll is true on an empty list, so an exclusive check with no locks at all returns
		// true. A non-exclusive check needs `from` to be present.
		if( exclusive && LockOwners.TrueForAll((x)=>x == from)) {
			return true;
		}
		if( exclusive == false && LockOwners.Contains(from) ) {
			return true;
		}
		return false;
	}

	private void WorldLoader_Log( string log ) {
	}
}
