using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent sound player. Nothing plays while the sound setting is off, and gameplay sounds are
/// silent while the gameplay mixer is off (GameManager turns it off at game over).
/// </summary>
public class Au : MonoBehaviour
{
	public static Au dio;

	private bool gameplayMixerOn = true;

	private List<AudioSource> sources = new List<AudioSource>();

	void Awake()
	{
		if (dio != null)
		{
			DestroyImmediate(dio.gameObject);
		}
		dio = this;
		DontDestroyOnLoad(gameObject);
	}

	public Audio playSound(AudioClip clip, float volume = 1f)
	{
		return Play(clip, volume, 1f);
	}

	public Audio playGameplaySound(AudioClip clip, float volume = 1f)
	{
		if (!gameplayMixerOn)
			return null;

		return Play(clip, volume, 1f);
	}

	public Audio playRandomSound(AudioClip clip, float volume = 1f)
	{
		if (!gameplayMixerOn)
			return null;

		return Play(clip, volume, Random.Range(0.8f, 1.2f));
	}

	public void UpdateMixer(bool on)
	{
		gameplayMixerOn = on;
	}

	Audio Play(AudioClip clip, float volume, float pitch)
	{
		if (!LocalPlayerPrefs._instance.Sounds)
			return null;

		// A source that has finished is used again.
		AudioSource source = sources.Find(s => !s.isPlaying);
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
			sources.Add(source);
		}
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		return new Audio(source);
	}
}

/// <summary>
/// One sound that was started by Au; Stop ends it unless its source has moved on to another clip.
/// </summary>
public class Audio
{
	private AudioSource source;
	private AudioClip clip;

	public Audio(AudioSource source)
	{
		this.source = source;
		clip = source.clip;
	}

	public void Stop()
	{
		if (source.clip == clip)
			source.Stop();
	}
}
