/*
 * Plays a spouse's story as a run of random audio clips while showing story lines in the prompt
 * dialog. StartStory plays the first clip and queues the next one. Update then plays queued clips
 * back to back and moves to the next line once the segment timer has expired, ending at the last
 * line. Interrupt and AngryResponse play other clips and dialog on the same audio source.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpouseConversation : MonoBehaviour
{
	/// <summary>
	/// Awake sets this, so other code can reach the conversation without holding a reference.
	/// </summary>
	public static SpouseConversation instance;

	[System.Serializable]
	public class Interruption
	{
		public Room m_room;
		public List<string> m_possibleRoomInterruptions = new List<string>();
	}

	public List<string> m_story = new List<string>();
	public List<Interruption> m_interruptions = new List<Interruption>();

	public List<AudioClip> m_storyClips = new List<AudioClip>();
	public List<AudioClip> m_interruptionClips = new List<AudioClip>();

	/// <summary>
	/// A minimum time per story line, because lines only change when a clip ends after this time
	/// has passed.
	/// </summary>
	public float m_targetStorySegmentLength;
	public float m_targetInterruptionLength;

	public AudioClip m_angryResponse;

	/// <summary>
	/// This clip is picked ahead of time so that it differs from the one playing, and it starts
	/// when the playing clip ends.
	/// </summary>
	private AudioClip m_nextStoryClip;

	public string promptString;

	public AudioSource m_spouseAudioSource;

	public void Awake()
	{
		instance = this;
	}

	bool m_isTellingStory;

	float m_clipTimer;
	float m_storySegmentTimer;
	
	int m_storyIndex;

	public void Update()
	{
		if (!m_isTellingStory)
		{
			return;
		}

		m_storySegmentTimer -= Time.deltaTime;

		// repeat our little human length story

		if ((m_clipTimer -= Time.deltaTime) <= 0)
		{
			// Lines change only at clip ends. With a 5 s segment and 3 s clips, the clip ending at
			// 3 s finds 2 s left and plays on, and the line changes at 6 s.
			if (m_storySegmentTimer <= 0)
			{
				// When no line follows the current one, the story stops here and no further clip
				// is played.
				if (m_storyIndex + 1 < m_story.Count)
				{
					m_storySegmentTimer = m_targetStorySegmentLength;
					++m_storyIndex;
					PromptController.GPromptController.ShowSpouseDialog("\"" + m_story[m_storyIndex] + "\"");
				}
				else
				{
					StopStory();
					return;
				}
			}


			m_spouseAudioSource.clip = m_nextStoryClip;
			
			m_spouseAudioSource.Play();

			// The timer takes the clip's length so that the next queued clip starts as this one
			// ends.
			m_clipTimer = m_spouseAudioSource.clip.length;

			// The next clip is picked after this clip has been assigned, so GetNextClip will not
			// pick this clip again.
			m_nextStoryClip = GetNextClip();
		}
	}

	public void StartStory()
	{
		m_isTellingStory = true;
		m_spouseAudioSource.clip = GetNextClip();
		m_spouseAudioSource.Play();

		m_clipTimer = m_spouseAudioSource.clip.length;

		m_nextStoryClip = GetNextClip();

		m_storySegmentTimer = m_targetStorySegmentLength;

		PromptController.GPromptController.ShowSpouseDialog("\"" + m_story[m_storyIndex] + "\"");
	}

	public void StopStory()
	{
		m_isTellingStory = false;
		PromptController.GPromptController.ShowSpouseDialog(string.Empty);
	}

	public void Interrupt(Room targetRoom)
	{
		Interruption currentInterruption = null;

		// The first entry whose room matches wins, and any later entries for that room are
		// ignored.
		foreach (Interruption interruption in m_interruptions)
		{
			if (interruption.m_room == targetRoom)
			{
				currentInterruption = interruption;
				break;
			}
		}

		PromptController.GPromptController.ShowSpouseDialog(
			"\"" + currentInterruption.m_possibleRoomInterruptions[Random.Range(0, currentInterruption.m_possibleRoomInterruptions.Count)] + "\"");

		m_spouseAudioSource.clip = m_interruptionClips[Random.Range(0, m_interruptionClips.Count)];
		m_spouseAudioSource.Play();
	}

	public void AngryResponse()
	{
		// Looping repeats the angry clip, and no method here sets loop back to false.
		m_spouseAudioSource.loop = true;
		m_spouseAudioSource.clip = m_angryResponse;
		m_spouseAudioSource.Play();
		PromptController.GPromptController.ShowSpouseDialog(string.Empty);
	}


	AudioClip GetNextClip()
	{
		// Compares against the clip on the source at call time and keeps drawing until a different
		// story clip comes up.
		var previous = m_spouseAudioSource.clip;
		AudioClip result;

		do
		{
			int index = Random.Range(0, m_storyClips.Count);
			result = m_storyClips[index];
		}
		while (previous == result);

		Debug.Log(result);
		return result;
	}
}
