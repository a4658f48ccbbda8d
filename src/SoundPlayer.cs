using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Like AudioPlayer, but each one-shot gets its own temporary object, so one-shots overlap instead
/// of being dropped.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour {

	public static SoundPlayer Instance;


	/// <summary>
	/// One shot sounds source
	/// </summary>
	public AudioSource oneShotSoundsSource;

	/// <summary>
	/// Loop sounds source
	/// </summary>
	public AudioSource loopSoundSource;

	public AudioSource[] sources;


	private bool isSoundMuted;

	//==================================================
	private Dictionary<string,AudioClip> sounds = new Dictionary<string, AudioClip>();
	//loop objects
	private SortedList<string,GameObject> loopObjectsList = new SortedList<string,GameObject>();



	//==================================================
	void Awake () 
	{

		// Sounds load in Awake, so other scripts can play them from Start.
		Instance = this;

		//get all sounds
		GetAllSounds();



	}

	// Use this for initialization
	void Start()
    {

    }

	//=================

	float delayedLoopPlay = 0f;//delayed looped
	float delayedPlay = 0f;//delayed play

	
	AudioClip delayedLoopClip;
	AudioClip delayedClip;
	
	bool canStop = false;
	
	// Update is called once per frame
	void Update ()
	{
			// The delay counts down only while canStop is set. StopLoopSound clears it, which
			// cancels a pending loop.
			if (delayedLoopPlay > 0f && canStop)
			{
				delayedLoopPlay -= Time.deltaTime;

				//play
				if (delayedLoopPlay <= 0f)
				{
					delayedLoopPlay = 0f;

					PlayLoopSound(delayedLoopClip);
				}
			}
	}

	//===============

	//get all sounds from disk
	void GetAllSounds()
	{
		//all music
		Object[] _v = Resources.LoadAll("Sounds");
		if (_v.Length > 0)
		{						
			foreach (Object _s in _v)
			{
				// Every asset under Sounds must be an AudioClip or this cast throws. A repeated
				// name makes Add throw.
				AudioClip _a = (AudioClip)_s;
				sounds.Add(_a.name,_a);				
			}
			
		}
		else
		{
			Debug.LogWarning("Can't find sounds in dir _assets/Resources/Sounds_!");
		}
	}


	
	
	//==========================
	

	
	

	
	
	/// <summary>
	/// Plays a one shot sound.
	/// </summary>
	/// <param name="clip">The AudioClip you want to play</param>
	public void PlaySound(AudioClip clip)
	{
		
		
		//if clip not null
		if (clip)
		{			
			//only if sounds contain key(the sound)
			if (sounds.ContainsKey(clip.name))
			{
					// The name only has to be loaded. The clip passed in is the one that plays.
					CreateOneShotObject(clip,clip.name);
			}
			else
			{
				
				Debug.LogWarning("Can't find audioclip with name : "+clip.name);
			}		
			
		}
		else
		{
			
			Debug.LogWarning("Audioclip not attached to script");
		}
		
	}


	/// <summary>
	/// The object is destroyed after clip.length seconds, which matches playback at a new source's
	/// default pitch.
	/// </summary>
	void CreateOneShotObject(AudioClip _clip,string _postfix)
	{	
		//create empty object
		GameObject _o = new GameObject();
		_o.transform.parent = this.transform;
		AudioSource _s = _o.AddComponent<AudioSource>();
		_o.name = "OneShotObject_" +_postfix;

		//play
		_s.PlayOneShot(_clip);

		//destroy object after play
		Destroy(_o,_clip.length);
	}



	//loop sounds
	//============

	//ingame music
	public void PlayLoopSound(AudioClip clip,float delay = 0f,string postfix = "")
	{
		//if clip not null
		if (clip)
		{
			//only if sounds contain key(the sound)
			if (sounds.ContainsKey(clip.name))
			{
				//no delay
				if (delay == 0f)
				{
					//but not created loop object
					if (postfix == string.Empty)
					{	
						//our sound can play?
						if (!loopSoundSource.isPlaying)
						{
							// A new clip is ignored while the main loop plays, so call
							// StopLoopSound first to switch.
							loopSoundSource.clip = sounds[clip.name];
							loopSoundSource.loop = true;

							loopSoundSource.Play();
						}
					}
					else
					{
					   CreateLoopObject(clip,postfix);

					}
				}
				else
				{
					// A delayed request replaces any pending one and ignores postfix.
					delayedLoopPlay = delay;
					delayedLoopClip = clip;
					canStop = true;
				}
			}
			else
			{
				Debug.LogWarning("Can't find audioclip with name : "+clip.name);
			}		
			
		}
		else
		{
			Debug.LogWarning("Audioclip not attached to script");
		}
	}
	
	/// <summary>
	/// The postfix is the key. Adding a second loop with the same postfix throws.
	/// </summary>
	void CreateLoopObject(AudioClip _clip,string _postfix)
	{
		//create empty object
		GameObject _o = new GameObject();
		_o.transform.parent = this.transform;
		AudioSource _s = _o.AddComponent<AudioSource>();
		_o.name = "LoopSoundObject_" +_postfix;
		
		//add some settings
		_s.clip = sounds[_clip.name];
		_s.loop = true;
		
		//play
		_s.Play();
		
		//store to list :)
		loopObjectsList.Add(_postfix,_o);
		
	}

	
	//can stop music ?
	public void StopLoopSound(string _postfix = "")
	{
		if (_postfix == string.Empty)
		{
			loopSoundSource.Stop();
			loopSoundSource.loop = false;
			
			loopSoundSource.clip = null;
			
			//stop sound if it not playing
			StopDelayedSound();

		}
		else if (loopObjectsList.ContainsKey(_postfix))
		{
			// Destroying the object stops its source and frees the postfix for reuse.
			Destroy(loopObjectsList[_postfix].gameObject);
			loopObjectsList.Remove(_postfix);
			
		}
		
	}
	
	void StopDelayedSound()
	{
		if (canStop)
		{
			canStop = false;
			
			delayedLoopPlay = 0f;
			delayedLoopClip = null;
		}
		
	}
	//==========

	public void MuteSounds(bool flag)
	{
		//do for all sources
		foreach (AudioSource _a in sources)
		{
			// Only the listed sources are muted. Runtime one-shot and loop objects are not in this
			// array.
			_a.mute = flag;
		}
	}
	
	public void SetLoopPitch(float value)
	{
		loopSoundSource.pitch = value;
	}
	
	/// <summary>
	/// The volume goes to the main loop and to every named loop object.
	/// </summary>
	public void SetLoopVolume(float value)
	{
		//main loop
		loopSoundSource.volume = value;
		
		//or to loop objects
		if (loopObjectsList.Count > 0)
		{
			foreach (GameObject _o in loopObjectsList.Values)
			{
				_o.GetComponent<AudioSource>().volume = value;
			}
		}
		
	}
}
