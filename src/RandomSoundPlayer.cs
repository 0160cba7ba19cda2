/*
 * Creates a child GameObject that holds one AudioSource per clip and plays one of them at random,
 * using integer weights to make some clips more likely. Callers add this component and must call a
 * public Init first. Play, Stop, Pause and the setters all read the arrays that Init fills. Volume
 * and MinDistance are applied to each distinct source once.
 */
using UnityEngine;

public class RandomSoundPlayer : MonoBehaviour {
	
	/// <summary>
	/// Each source once; the setters use this so a weighted source isn't visited repeatedly.
	/// </summary>
	protected AudioSource[] uniqueAudioSources;
	/// <summary>
	/// Each source repeated by its weight, so a uniform index pick gives a weighted choice.
	/// </summary>
	protected AudioSource[] audioSources;
	protected GameObject soundPlayerObject;
	
	public GameObject SoundPlayerObject
	{
		get
		{
			return soundPlayerObject;
		}
	}
	
	protected void Init(string name, GameObject parentObject)
	{
		// The child sits at the parent's origin, so the sounds come from the parent's position.
		soundPlayerObject = new GameObject();
		soundPlayerObject.name = parentObject.name + "_SoundPlayer_" + name;
		soundPlayerObject.transform.parent = parentObject.transform;
		soundPlayerObject.transform.localPosition = Vector3.zero;
	}
	
	public void Init(string name, GameObject parentObject, AudioClip[] sounds)
	{
		Init(name, parentObject);
		// An empty weights array gives every clip weight 1, so every clip is equally likely.
		AddSounds(sounds, new int[0]);
	}
	
	public void Init(string name, GameObject parentObject, AudioClip[] sounds, int[] soundWeights)
	{
		Init(name, parentObject);
		AddSounds(sounds, soundWeights);
	}
	
	protected void AddSounds(AudioClip[] clips, int[] soundWeights)
	{
		// With 3 clips and weights {2}, the weights become {2, 1, 1}, so there are 4 slots: the
		// first clip fills two of them and each other clip fills one.
		soundWeights = CleanUpWeightsArray(soundWeights, clips.Length);
		
		int totalAudioSources = 0;
		foreach (int weight in soundWeights)
		{
			totalAudioSources += weight;
		}
		
		audioSources = new AudioSource[totalAudioSources];
		uniqueAudioSources = new AudioSource[clips.Length];
		
		int count = 0;
		for (int i = 0; i < clips.Length; i++)
		{
			AudioSource audioSource = soundPlayerObject.AddComponent<AudioSource>();
			audioSource.clip = clips[i];
			uniqueAudioSources[i] = audioSource;
			
			for (int j = 0; j < soundWeights[i]; j++)
			{
				audioSources[count] = audioSource;
				count++;
			}
		}
	}
	
	protected int[] CleanUpWeightsArray(int[] weights, int amountOfItems)
	{
		int[] cleanWeights = new int[amountOfItems];
		
		for (int i = 0; i < amountOfItems; i++)
		{
			if (i < weights.Length)
			{
				cleanWeights[i] = Mathf.Max(weights[i], 1);
			}
			else
			{
				cleanWeights[i] = 1;
			}
		}
		
		return cleanWeights;
	}
	
	public AudioSource Play()
	{
		// The integer Random.Range excludes its upper bound, so the index is 0 to Length-1. With
		// weights {2, 1, 1}, the first clip is chosen 2 times in 4.
		int random = Random.Range(0, audioSources.Length);
		audioSources[random].enabled = true;
		audioSources[random].loop = false;
		audioSources[random].Play();
		return audioSources[random];
	}
	
	public AudioSource PlayLooped()
	{
		int random = Random.Range(0, audioSources.Length);
		// Unlike Play, this does not set enabled to true.
		audioSources[random].loop = true;
		audioSources[random].Play();
		return audioSources[random];
	}
	
	public void Stop()
	{
		foreach (AudioSource audioSource in audioSources)
		{
			audioSource.Stop();
		}
	}
	
	public void Pause()
	{
		foreach (AudioSource audioSource in audioSources)
		{
			audioSource.Pause();
		}
	}
	
	public float MinDistance
	{
		set
		{
			foreach (AudioSource audioSource in uniqueAudioSources)
			{
				audioSource.minDistance = value;
			}
			
		}
	}
	
	public float Volume
	{
		set
		{
			foreach (AudioSource audioSource in uniqueAudioSources)
			{
				audioSource.volume = value;
			}
			
		}
	}
	
	public override string ToString()
	{
		return soundPlayerObject.name;
	}
}
