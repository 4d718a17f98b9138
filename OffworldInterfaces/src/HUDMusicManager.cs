/*
 * Picks in-game music and plays it through the audio manager; it has no Unity callbacks of its
 * own, and its Update advances it. The constructor chooses one of two modes. In node mode a fixed
 * chain of seven clips advances as the active player founds and upgrades a colony; in track mode
 * one of four tracks is picked at random. Node mode is used whenever onlyStateBasedMusic is set,
 * and otherwise with a one-in-five chance. Update counts down the current clip in unscaled time
 * and asks GetNextTrack for a new clip when the countdown reaches zero.
 */
using System;
using System.Collections.Generic;
using OffworldInterfaces;
using UnityEngine;
using Random = UnityEngine.Random;

public class HUDMusicManager
{
	/// <summary>
	/// A node pairs a clip with the condition that must hold, once that clip ends, before the chain
	/// moves on.
	/// </summary>
	private class MusicNode
	{
		public enum Transition
		{
			NONE,
			COLONY_FOUNDED,
			COLONY_UPGRADED,
		}

		public AudioClip clip;
		public Transition transition;
		/// <summary>
		/// For COLONY_UPGRADED this is an HQLevelType value stored as an int; it is -1 and unused
		/// for the other transitions.
		/// </summary>
		public int transitionData;

		public MusicNode(AudioClip clip, Transition transition, int transitionData)
		{
			this.clip = clip;
			this.transition = transition;
			this.transitionData = transitionData;
		}
	}

	private AppMain APP;
	private MAudioManager audioManager;

	private List<AudioClip> maMusicTracks = new List<AudioClip>();
	/// <summary>
	/// Starting at -1 makes the first Update choose and play a track at once.
	/// </summary>
	private float timeLeftInActiveTrack = -1f;
	private List<MusicNode> musicNodes = new List<MusicNode>();
	/// <summary>
	/// It stays -1 until the first node is chosen.
	/// </summary>
	private int activeMusicNodeIndex = -1;
	private bool useNodeSystem = true;

	public HUDMusicManager(AppMain app, MAudioManager audioManager)
	{
		APP = app;
		this.audioManager = audioManager;

		// On-the-fly determination for node based music.
		if (!APP.GameOptions.onlyStateBasedMusic)
		{
			System.Random random = new System.Random();
			// Next(5) returns 0 to 4, so node mode gets a 1 in 5 chance.
			useNodeSystem = random.Next(5) == 0;
		}

		if (useNodeSystem)
		{
			CreateMusicNodes();
		}
		else
		{
			AddMusicTrack("AUDIO_GAME_MUSIC_0");
			AddMusicTrack("AUDIO_GAME_MUSIC_1");
			AddMusicTrack("AUDIO_GAME_MUSIC_2");
			AddMusicTrack("AUDIO_GAME_MUSIC_3");
		}
	}

	public void Update()
	{
		if (timeLeftInActiveTrack > 0f)
		{
			// Unscaled delta time keeps the countdown independent of Time.timeScale.
			timeLeftInActiveTrack = Mathf.Max(timeLeftInActiveTrack - Time.unscaledDeltaTime, 0f);
		}

		if (timeLeftInActiveTrack <= 0f)
		{
			AudioClip clip = GetNextTrack();
			if (clip != null)
			{
				// The value PlayMusic returns becomes the countdown; if no clip is found the
				// countdown stays at 0 and a new pick is tried on the next frame.
				timeLeftInActiveTrack = audioManager.PlayMusic(clip);
			}
		}
	}

	private AudioClip GetNextTrack()
	{
		if (useNodeSystem)
		{
			int nextMusicNodeIndex = -1;
			if (activeMusicNodeIndex < 0)
			{
				// Just start
				if (musicNodes.Count > 0)
				{
					activeMusicNodeIndex = 0;
				}
			}
			else
			{
				Debug.Log("Evaluating activeMusicNodeIndex: " + activeMusicNodeIndex);
				// The condition of the node whose clip just ended decides whether to advance; if
				// it fails, the same clip is returned and plays again.
				MusicNode.Transition transitionCondition = musicNodes[activeMusicNodeIndex].transition;
				bool transitionEvaluatesTrue = false;
				if (transitionCondition == MusicNode.Transition.NONE)
				{
					transitionEvaluatesTrue = true;
				}
				else if (transitionCondition == MusicNode.Transition.COLONY_FOUNDED)
				{
					// This becomes true once the active player has at least one HQ.
					transitionEvaluatesTrue = APP.activePlayerClient().getHQList().Count > 0;
				}
				else if (transitionCondition == MusicNode.Transition.COLONY_UPGRADED)
				{
					// transitionData is cast to HQLevelType and compared by enum order, so the values
					// 2, 3 and 4 below depend on that order.
					transitionEvaluatesTrue = APP.activePlayerClient().getHQHighest() >= (HQLevelType)musicNodes[activeMusicNodeIndex].transitionData;
				}

				if (transitionEvaluatesTrue)
				{
					// Advance to the next track
					activeMusicNodeIndex = Mathf.Min(++activeMusicNodeIndex, musicNodes.Count - 1);
				}
			}

			nextMusicNodeIndex = activeMusicNodeIndex;

			if (nextMusicNodeIndex < musicNodes.Count)
			{
				return musicNodes[nextMusicNodeIndex].clip;
			}
		}
		else if (maMusicTracks.Count > 0)
		{
			// Random.Range with int arguments excludes the upper bound, so any track can be
			// picked, including the one that just played.
			return maMusicTracks[UnityEngine.Random.Range(0, maMusicTracks.Count)];
		}

		return null;
	}

	private void AddMusicTrack(string tag)
	{
		maMusicTracks.Add(GetAudioClipFromTag(tag));
	}

	private void CreateMusicNodes()
	{
		// -1 for normal progression.
		musicNodes.Add(CreateMusicNode("AUDIO_GAME_MUSIC_NODE_1", MusicNode.Transition.COLONY_FOUNDED, -1));
		// Example: playback stays on this node until getHQHighest() is at least (HQLevelType)2.
		musicNodes.Add(CreateMusicNode("AUDIO_GAME_MUSIC_NODE_2", MusicNode.Transition.COLONY_UPGRADED, 2));
		musicNodes.Add(CreateMusicNode("AUDIO_GAME_MUSIC_NODE_3", MusicNode.Transition.NONE, -1));
		musicNodes.Add(CreateMusicNode("AUDIO_GAME_MUSIC_NODE_4", MusicNode.Transition.COLONY_UPGRADED, 3));
		musicNodes.Add(CreateMusicNode("AUDIO_GAME_MUSIC_NODE_5", MusicNode.Transition.NONE, -1));
		musicNodes.Add(CreateMusicNode("AUDIO_GAME_MUSIC_NODE_6", MusicNode.Transition.COLONY_UPGRADED, 4));
		musicNodes.Add(CreateMusicNode("AUDIO_GAME_MUSIC_NODE_7", MusicNode.Transition.NONE, -1));
	}

	private MusicNode CreateMusicNode(string tag, MusicNode.Transition transition, int transitionData)
	{
		return new MusicNode(GetAudioClipFromTag(tag), transition, transitionData);
	}

	private AudioClip GetAudioClipFromTag(string tag)
	{
		AudioTypeT type = APP.infos().getType<AudioTypeT>(tag);

		// The tag is resolved to an AudioTypeT, then to that entry's asset name, and the audio
		// manager returns the clip for that name.
		return APP.AudioManager.GetAudioClip(APP.infos().audio(type).mzAsset);
	}
}
