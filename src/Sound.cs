using UnityEngine;

public class Sound
{
	public void playAudio(AudioSource source)
	{
		source.Play();
	}

	public void stopAudio(AudioSource source)
	{
		source.Stop();
	}

	/// <summary>
	/// Plays the clip once where the object is.
	/// </summary>
	public void setSound(AudioClip clip, GameObject where)
	{
		AudioSource.PlayClipAtPoint(clip, where.transform.position);
	}
}
