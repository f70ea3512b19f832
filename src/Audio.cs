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
		AudioSource s = sSource;
		if(loop) {
			s = lSource;
		}else {
			// Зацикленный звук длится до следующего звука
			lSource.Stop();
		}
		s.clip = soundsData[id].clip;
		s.volume = soundsData[id].volume;
		s.loop = loop;
		s.Play();
	}
	/// <summary>
	/// Включить или выключить фоновый звук уровня
	/// </summary>
	public void ChangeLoopSounds( int level, bool on ) {
		if(on) {
			levelSource.clip = soundsData[level].clip;
			levelSource.volume = soundsData[level].volume;
			levelSource.loop = true;
			levelSource.Play();
		}else {
			levelSource.Stop();
		}
	}
	/// <summary>
	/// Применить настройки звука
	/// </summary>
	public void ChangeVolume() {
		mSource.mute = GD.musOff == 1;
		sSource.mute = GD.sndOff == 1;
		lSource.mute = GD.sndOff == 1;
		levelSource.mute = GD.sndOff == 1;
	}

	[System.Serializable]
	public struct SoundData {
		public AudioClip clip;
		[Range(0, 1)]
		public float volume;
	}
}
