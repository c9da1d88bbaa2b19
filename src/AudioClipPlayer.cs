/*
 * Plays the game's sound effects through static methods. Each method passes one inspector-set clip
 * and its own volume to PlayOneShot on the AudioSource found on this GameObject. Awake stores the
 * instance and the source in static fields, so callers need no reference. Because of this, every
 * Play method depends on Awake having run first.
 */
using UnityEngine;

public class AudioClipPlayer : MonoBehaviour
{
	/// <summary>
	/// Each clip field below is paired with the volume field that follows it; that volume is the
	/// scale passed with the clip to PlayOneShot.
	/// </summary>
	[SerializeField]
	private AudioClip itsPostClip;

	[SerializeField]
	private float itsPostVolume;

	[SerializeField]
	private AudioClip itsStartClip;

	[SerializeField]
	private float itsStartVolume;

	[SerializeField]
	private AudioClip itsEndClip;

	[SerializeField]
	private float itsEndVolume;

	[SerializeField]
	private AudioClip itsArcherClip;

	[SerializeField]
	private float itsArcherVolume;

	[SerializeField]
	private AudioClip itsHitClip;

	[SerializeField]
	private float itsHitVolume;

	[SerializeField]
	private AudioClip itsFootBarbarianClip;

	[SerializeField]
	private float itsFootBarbarianVolume;

	[SerializeField]
	private AudioClip itsFootGirlClip;

	[SerializeField]
	private float itsFootGirlVolume;

	[SerializeField]
	private AudioClip itsFootManClip;

	[SerializeField]
	private float itsFootManVolume;

	[SerializeField]
	private AudioClip itsFootAuntClip;

	[SerializeField]
	private float itsFootAuntVolume;

	[SerializeField]
	private AudioClip itsFootAngelClip;

	[SerializeField]
	private float itsFootAngelVolume;

	[SerializeField]
	private AudioClip itsOuchBarbarianClip;

	[SerializeField]
	private float itsOuchBarbarianVolume;

	[SerializeField]
	private AudioClip itsOuchGirlClip;

	[SerializeField]
	private float itsOuchGirlVolume;

	[SerializeField]
	private AudioClip itsAngryGirlClip;

	[SerializeField]
	private float itsAngryGirlVolume;

	[SerializeField]
	private AudioClip itsOuchManClip;

	[SerializeField]
	private float itsOuchManVolume;

	[SerializeField]
	private AudioClip itsOuchBirdClip;

	[SerializeField]
	private float itsOuchBirdVolume;

	[SerializeField]
	private AudioClip itsOuchGizmoClip;

	[SerializeField]
	private float itsOuchGizmoVolume;

	[SerializeField]
	private AudioClip itsOuchAngelClip;

	[SerializeField]
	private float itsOuchAngelVolume;

	[SerializeField]
	private AudioClip itsOuchShipClip;

	[SerializeField]
	private float itsOuchShipVolume;

	[SerializeField]
	private AudioClip itsBeepClip;

	[SerializeField]
	private float itsBeepVolume;

	/// <summary>
	/// Set by Awake; if more than one AudioClipPlayer wakes, the clips of the last one are used by
	/// all static calls.
	/// </summary>
	private static AudioClipPlayer itsPlayerInstance;

	/// <summary>
	/// The shared source read by every Play method; it comes from GetComponent on this GameObject,
	/// so that object needs an AudioSource.
	/// </summary>
	private static AudioSource itsAudio;

	/// <summary>
	/// Must run before any Play call; until then both static fields are null.
	/// </summary>
	private void Awake()
	{
		itsPlayerInstance = this;
		itsAudio = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Called when the archer starts rising. PlayOneShot mixes the clip over whatever the source is
	/// already playing, so rapid calls overlap instead of cutting each other off.
	/// </summary>
	public static void PlayPost()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsPostClip, itsPlayerInstance.itsPostVolume);
	}

	public static void PlayStart()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsStartClip, itsPlayerInstance.itsStartVolume);
	}

	public static void PlayEnd()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsEndClip, itsPlayerInstance.itsEndVolume);
	}

	/// <summary>
	/// Called by the archer each time a shot is released.
	/// </summary>
	public static void PlayArcher()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsArcherClip, itsPlayerInstance.itsArcherVolume);
	}

	public static void PlayHit()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsHitClip, itsPlayerInstance.itsHitVolume);
	}

	/// <summary>
	/// The footstep clips below are played from the matching target's MoveStep callback, once each
	/// time the callback runs.
	/// </summary>
	public static void PlayFootBarbarian()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsFootBarbarianClip, itsPlayerInstance.itsFootBarbarianVolume);
	}

	public static void PlayFootGirl()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsFootGirlClip, itsPlayerInstance.itsFootGirlVolume);
	}

	public static void PlayFootMan()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsFootManClip, itsPlayerInstance.itsFootManVolume);
	}

	public static void PlayFootAunt()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsFootAuntClip, itsPlayerInstance.itsFootAuntVolume);
	}

	public static void PlayFootAngel()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsFootAngelClip, itsPlayerInstance.itsFootAngelVolume);
	}

	/// <summary>
	/// Played from the barbarian's ArrowHit, for every hit whatever its phase.
	/// </summary>
	public static void PlayOuchBarbarian()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsOuchBarbarianClip, itsPlayerInstance.itsOuchBarbarianVolume);
	}

	/// <summary>
	/// Shared by the aunt's and the baby's hits and by the angry girl's two squeals.
	/// </summary>
	public static void PlayOuchGirl()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsOuchGirlClip, itsPlayerInstance.itsOuchGirlVolume);
	}

	public static void PlayAngryGirl()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsAngryGirlClip, itsPlayerInstance.itsAngryGirlVolume);
	}

	/// <summary>
	/// Played by the angry girl on her step in the ANGRY phase.
	/// </summary>
	public static void PlayOuchMan()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsOuchManClip, itsPlayerInstance.itsOuchManVolume);
	}

	public static void PlayOuchBird()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsOuchBirdClip, itsPlayerInstance.itsOuchBirdVolume);
	}

	public static void PlayOuchGizmo()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsOuchGizmoClip, itsPlayerInstance.itsOuchGizmoVolume);
	}

	public static void PlayOuchAngel()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsOuchAngelClip, itsPlayerInstance.itsOuchAngelVolume);
	}

	public static void PlayOuchShip()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsOuchShipClip, itsPlayerInstance.itsOuchShipVolume);
	}

	/// <summary>
	/// Played when the button is pressed while the archer is not in AIM.
	/// </summary>
	public static void PlayBeep()
	{
		itsAudio.PlayOneShot(itsPlayerInstance.itsBeepClip, itsPlayerInstance.itsBeepVolume);
	}
}
