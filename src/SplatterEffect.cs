/*
 * A one-shot splatter effect. It plays a random animation clip, gives itself a random roll and
 * size, and plays a random splat sound. It swaps the Splat1 child's texture at half and
 * three-quarters of the clip's length. It destroys its object when the clip stops.
 */
using UnityEngine;

public class SplatterEffect : MonoBehaviour {
	
	public Texture fadeOutTexture1;
	public Texture fadeOutTexture2;
	public AudioClip[] sounds;
	
	protected float fadeOut1Time;
	protected float fadeOut2Time;
	protected string playAnimation = null;
	private RandomSoundPlayer randomSoundPlayer;
	
	void Start()
	{
		int randomanimation = Random.Range(0, animation.GetClipCount());
		int counter = 0;
		foreach (AnimationState state in animation)
		{
			// This walks the states until reaching the randomly chosen index. The loop stops as
			// soon as a name is found.
			if (counter == randomanimation) playAnimation = state.name;
			if (playAnimation != null) break;
			counter++;
		}
		
		animation.Play(playAnimation);
		// For a 2 s clip, the first texture appears after 1 s and the second after 1.5 s.
		fadeOut1Time = animation[playAnimation].length * 0.5f;
		fadeOut2Time = animation[playAnimation].length * 0.75f;
		
		transform.rotation = Quaternion.LookRotation(Vector3.forward);
		// The integer Random.Range gives whole degrees from -180 to 179.
		transform.Rotate(Vector3.forward, Random.Range(-180, 180), Space.Self);
		float size = Random.Range(0.25f, 0.55f);
		transform.localScale = Vector3.one * size;
		
		randomSoundPlayer = gameObject.AddComponent<RandomSoundPlayer>();
		randomSoundPlayer.Init("splat", gameObject, sounds);
		randomSoundPlayer.Volume = 1f;
		randomSoundPlayer.Play();
	}
	
	void Update()
	{
		Texture fadeOutTexture = null;
		
		if (animation[playAnimation].time > fadeOut1Time)
		{
			if (animation[playAnimation].time > fadeOut2Time)
			{
				fadeOutTexture = fadeOutTexture2;
			}
			else
			{
				fadeOutTexture = fadeOutTexture1;
			}
		}
		
		if (fadeOutTexture != null)
		{
			// Once past the first threshold, the texture is set again every frame.
			transform.FindChild("Splat1").renderer.material.mainTexture = fadeOutTexture;
		}
		
		if (!animation.IsPlaying(playAnimation))
		{
			Destroy(gameObject);
		}
	}
}
