using System;
using UnityEngine;

/// <summary>
/// The game's mix, on the object themix: its AudioSource holds the music, and Sounds the clips
/// that Soundgo plays once by index.
/// </summary>
[Serializable]
public class themix : MonoBehaviour
{
	public AudioClip[] Sounds;

	public virtual void ToMusic()
	{
		((AudioSource)GetComponent(typeof(AudioSource))).Play();
	}

	public virtual void Soundgo(int n)
	{
		((AudioSource)GetComponent(typeof(AudioSource))).PlayOneShot(Sounds[n], 1);
	}
}
