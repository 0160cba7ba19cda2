/*
 * Crossfades music between two looping AudioSources. Play swaps them and starts the new clip, or a
 * silence clip for null, on the current source. Update fades that source in while fading the other
 * out over fadeTime, then stops the old one. Stop and Pause both play silence, and Pause remembers
 * the clip so Unpause can play it again.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
	protected float fadeTime = 0.3f;
	public float FadeTime
	{
		get{return fadeTime;}
		set{fadeTime = value;}
	}
	
	protected float volume = 0.3f;
	public float Volume
	{
		get{return volume;}
		set{volume = value;}
	}
	
	protected AudioClip pausedClip;
	
	protected AudioClip silence;
	protected AudioSource currentAudioSource;
	protected AudioSource previousAudioSource;
	
	protected float timeSinceClipStarted = 0;
	
	protected void Awake()
	{
		silence = Resources.Load("Sounds/silence") as AudioClip;
		currentAudioSource = gameObject.AddComponent<AudioSource>();
		previousAudioSource = gameObject.AddComponent<AudioSource>();
		currentAudioSource.volume = previousAudioSource.volume = volume;
		currentAudioSource.loop = previousAudioSource.loop = true;
		
		Play(null);
	}
	
	protected void Update()
	{
		if(currentAudioSource != null || previousAudioSource != null)
		{
			// The fade span is scaled by timeScale. At timeScale 1 with fade 0.3, 0.15 seconds in
			// gives a multiplier of 0.5, which puts both sources at 0.15.
			if(timeSinceClipStarted < fadeTime*Time.timeScale)
			{
				float multiplier = timeSinceClipStarted / (fadeTime*Time.timeScale);
				
				if(currentAudioSource != null)
					currentAudioSource.volume = multiplier*volume;
				
				if(previousAudioSource != null)
					previousAudioSource.volume = volume - (multiplier*volume);
			}
			else
			{
				if(currentAudioSource != null && currentAudioSource.volume < volume)
					currentAudioSource.volume = volume;
				
				if(previousAudioSource != null && previousAudioSource.isPlaying)
					previousAudioSource.Stop();
			}
			
			timeSinceClipStarted += Time.deltaTime;
		}
	}
	
	public void Play(AudioClip audioClip)
	{
		AudioSource tmp = currentAudioSource;
		currentAudioSource = previousAudioSource;
		previousAudioSource = tmp;
		
		if(audioClip != null)
			currentAudioSource.clip = audioClip;
		else
			currentAudioSource.clip = silence;
		
		currentAudioSource.Play();
		timeSinceClipStarted = 0;
	}
	
	public void Stop()
	{
		Play(null);
	}
	
	public void Pause()
	{
		pausedClip = currentAudioSource.clip;
		Play(null);
	}
	
	public void Unpause()
	{
		if(pausedClip != null)
			Play(pausedClip);
	}
}
