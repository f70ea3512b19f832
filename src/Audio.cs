/*
 * Plays game audio through four sources: a music source, a source for single sounds, a source for
 * a looped sound and a source for the level's background loop. Every sound is picked by an id into
 * soundsData, which supplies the clip and the volume. A new single sound stops the looped one, and
 * the mute state of each source follows the settings in GD.
 */
using UnityEngine;

public class Audio : MonoBehaviour {

	[Tooltip("Источник музыки")]
	public AudioSource mSource;
	[Tooltip("Источник звуков")]
	public AudioSource sSource;
	[Tooltip("Источник зацикленного звука")]
	public AudioSource lSource;
	[Tooltip("Источник фонового звука уровня")]
	public AudioSource levelSource;
	[Tooltip("Звуки по номерам. 0-5 фоновые звуки уровней")]
	public SoundData[] soundsData;

	/// <summary>
	/// Проиграть звук
	/// </summary>
	public void PlaySnd( int id, bool loop ) {
		// A looped sound replaces whatever lSource was playing.
		if(loop) {
			Play(lSource, id, true);
		}else {
			// Зацикленный звук длится до следующего звука
			lSource.Stop();
			Play(sSource, id, false);
		}
	}
	/// <summary>
	/// Включить или выключить фоновый звук уровня
	/// </summary>
	public void ChangeLoopSounds( int level, bool on ) {
		if(on) {
			Play(levelSource, level, true);
		}else {
			levelSource.Stop();
		}
	}
	/// <summary>
	/// Применить настройки звука
	/// </summary>
	public void ChangeVolume() {
		// Only the value 1 mutes; any other value leaves the source audible.
		mSource.mute = GD.musOff == 1;
		sSource.mute = GD.sndOff == 1;
		lSource.mute = GD.sndOff == 1;
		levelSource.mute = GD.sndOff == 1;
	}

	private void Play( AudioSource s, int id, bool loop ) {
		// id indexes soundsData directly, so it must be below soundsData.Length.
		s.clip = soundsData[id].clip;
		s.volume = soundsData[id].volume;
		s.loop = loop;
		s.Play();
	}

	[System.Serializable]
	public struct SoundData {
		public AudioClip clip;
		[Range(0, 1)]
		public float volume;
	}
}
