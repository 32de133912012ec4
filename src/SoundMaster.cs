/*
 * A singleton audio player. It uses one AudioSource for background music and one AudioSource per
 * sound-effect path. Each effect source is added to this GameObject the first time its path plays,
 * then cached in SEDictionary. Clips load through Resources.Load by path. Music volume comes from
 * GameSetting BGMVolume when a track is set, and effect volume from SEVolume on each play. Static
 * methods forward to the instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SoundMaster : MonoSingleton<SoundMaster> {
	private AudioSource BGMAudioSource;
	private Dictionary<string, AudioSource> SEDictionary;
	private AudioSource SEAudioBufSource;

	protected override void Awake () {
		base.Awake();
		BGMAudioSource = gameObject.AddComponent<AudioSource>();
		SEDictionary = new Dictionary<string, AudioSource>();
	}

	public static void PlayMusicWithIntro( string introPath, string mainPath) {
		MonoSingleton<SoundMaster>.GetInstance.StartCoroutine( MonoSingleton<SoundMaster>.GetInstance.IEPlayMusicWithIntro(introPath,mainPath) );
	}

	/// <summary>
	/// The intro plays once, and the coroutine waits for its length before swapping in the main
	/// clip with looping on. For example, a 4.5 second intro hands over after 4.5 seconds.
	/// </summary>
	private IEnumerator IEPlayMusicWithIntro( string introPath, string mainPath) {
		var introClip = Resources.Load(introPath) as AudioClip;
		var mainClip = Resources.Load(mainPath) as AudioClip;

		BGMAudioSource.loop = false;
		BGMAudioSource.clip = introClip;
		BGMAudioSource.volume = GameSetting.GetInstance.BGMVolume;
		BGMAudioSource.Play();
		
		yield return new WaitForSeconds(introClip.length);
	
		BGMAudioSource.loop = true;
		BGMAudioSource.clip = mainClip;
		BGMAudioSource.Play();
	}
	
	public static void PlayMusic(string path, bool isLoop = true) {
		MonoSingleton<SoundMaster>.GetInstance.playMusic( path, isLoop );
	}

	private void playMusic( string path, bool isLoop ) {
		AudioClip clip = Resources.Load(path) as AudioClip;
		BGMAudioSource.clip = clip;
		BGMAudioSource.loop = isLoop;
		BGMAudioSource.volume = GameSetting.GetInstance.BGMVolume;

		// Play is called only when the source is not already playing.
		if( BGMAudioSource.isPlaying == false ) {
			BGMAudioSource.Play();
		}
	}

	public static void StopMusic() {
		MonoSingleton<SoundMaster>.GetInstance.stopMusic();
	}

	private void stopMusic() {
		BGMAudioSource.Stop();
		// Clearing the clip means a later ResumeMusic has nothing to play until a new track is
		// set.
		BGMAudioSource.clip = null;
	}

	public static void PauseMusic() {
		MonoSingleton<SoundMaster>.GetInstance.pauseMusic();
	}

	private void pauseMusic() {
		BGMAudioSource.Pause();
	}

	public static void ResumeMusic () {
		MonoSingleton<SoundMaster>.GetInstance.resumnMusic();
	}

	private void resumnMusic() {
		BGMAudioSource.Play();
	}

	public static float GetTime() {
		return MonoSingleton<SoundMaster>.GetInstance.getTime();
	}

	private float getTime(){
		return BGMAudioSource.time;
	}

	

	public static void PauseSound(string path){
		MonoSingleton<SoundMaster>.GetInstance.pauseSound(path);
	}
	
	private void pauseSound(string path){
		if( path == null || path.Length <= 0) return;
		// The dictionary indexer throws KeyNotFoundException for a path that was never played. The
		// paused source is remembered for resumeSound.
		SEAudioBufSource = SEDictionary[path];
		SEDictionary[path].Pause();
	}

	public static void ResumeSound(string path){
		MonoSingleton<SoundMaster>.GetInstance.resumeSound(path);
	}
	
	private void resumeSound(string path){
		// Resumes whichever source pauseSound stored last, whatever path is passed.
		if( SEAudioBufSource != null) SEAudioBufSource.Play();
	}


	public static void PlaySound(string path) {
		MonoSingleton<SoundMaster>.GetInstance.playSound(path,1.0f);
	}

	public static void PlaySound(string path, float soundVolume) {
		MonoSingleton<SoundMaster>.GetInstance.playSound(path, soundVolume);
	}

	private void playSound(string path,float soundVolume) {
		if( path == null || path.Length <= 0) return;
		if( !SEDictionary.ContainsKey(path) ) {
			// The first play of a path creates and caches its source, so each later play of that
			// path reuses it.
			AudioSource se = gameObject.AddComponent<AudioSource>();
			AudioClip clip = Resources.Load(path) as AudioClip;
			se.clip = clip;
			SEDictionary.Add(path,se);
		}
	
		if(SEDictionary[path].isPlaying) SEDictionary[path].Stop();
		SEDictionary[path].volume = GameSetting.GetInstance.SEVolume;
		// PlayOneShot scales the source volume by soundVolume. For example, SEVolume 0.8 and
		// soundVolume 0.5 give 0.4.
		SEDictionary[path].PlayOneShot(SEDictionary[path].clip,soundVolume);
	}

	private bool isPlayFlag(string path) {
		if(SEDictionary.ContainsKey(path)) { 
			return SEDictionary[path].isPlaying;
		}
		return false;
	}

	public static bool IsSEPlayFlag(string path) {
		return MonoSingleton<SoundMaster>.GetInstance.isPlayFlag(path);
	}

	public static void FadeOutMusic( float fadeTime ) {
		MonoSingleton<SoundMaster>.GetInstance.StartCoroutine( MonoSingleton<SoundMaster>.GetInstance.SoundFadeOut(MonoSingleton<SoundMaster>.GetInstance.BGMAudioSource,fadeTime) );
	}
	private IEnumerator SoundFadeOut(AudioSource source, float duration)
	{
		float currentTime = 0; 
		float waitTime = 0.1f; 
		float firstVol = source.volume;
		// Steps in 0.1 second waits, lerping from the start volume toward 0 by
		// currentTime/duration. With duration 1 and volume 0.8, the first step gives 0.72 and the
		// tenth gives 0. A duration of 0 skips the loop and stops at once.
		while( duration > currentTime)
		{
			currentTime += waitTime;
			source.volume = Mathf.Lerp(firstVol,0,(currentTime/duration));
		
			yield return new WaitForSeconds(waitTime);
		}
		source.Stop();
	}
}
