/*
 * Plays music and sound effects on two AudioSources that Awake adds to the singleton, turning
 * names into Resources paths through SoundTable. bgmVolume is the music level that new playback
 * and the end of a fade restore, so a fade-out never changes the setting. Stopping music fades it
 * in a coroutine, and starting new music cancels any fade still running.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class AudioManager : GlobalSingleton<AudioManager> {

	AudioSource bgmSource;
	AudioSource seSource;
	float bgmVolume = 1.0f;	// フェード中もこの値に戻す

	void Awake() {
		bgmSource = gameObject.AddComponent<AudioSource>();
		seSource = gameObject.AddComponent<AudioSource>();
	}

	// サウンドテーブルの準備ができたか
	public static bool check() { return Instance != null && SoundTable.check(); }

	static AudioClip loadClip(string name) {
		// An unknown name and a table that is not ready both give null plus a warning, and the
		// callers then play nothing.
		string path = SoundTable.check() ? SoundTable.GetPath(name) : null;
		if (path == null) {
			Debug.LogWarning("[sound] no tag " + name);
			return null;
		}
		return Resources.Load<AudioClip>(path);
	}

	public static void playBgm(string name, bool isLoop) {
		AudioManager am = Instance;
		AudioClip clip = loadClip(name);
		if (clip == null) {
			return;
		}
		// Cancelling coroutines first keeps a running fade-out from lowering or stopping the new
		// track.
		am.StopAllCoroutines();
		am.bgmSource.volume = am.bgmVolume;
		am.bgmSource.clip = clip;
		am.bgmSource.loop = isLoop;
		am.bgmSource.Play();
	}

	// fadeSec秒で消してからcb
	public static void stopBgm(bool flg, float fadeSec, UnityAction cb) {
		AudioManager am = Instance;
		am.StopAllCoroutines();
		am.StartCoroutine(am.IEStopBgm(fadeSec, cb));
	}

	IEnumerator IEStopBgm(float fadeSec, UnityAction cb) {
		// Volume falls linearly; e.g. with fadeSec 2 and bgmVolume 0.8 it is 0.4 at t = 1. A
		// fadeSec of 0 or less skips the loop and stops at once.
		for (float t = 0.0f; t < fadeSec; t += Time.deltaTime) {
			bgmSource.volume = bgmVolume * (1.0f - t / fadeSec);
			yield return null;
		}
		bgmSource.Stop();
		bgmSource.volume = bgmVolume;
		if (cb != null) {
			cb();
		}
	}

	public static void playSe(string name) {
		if (string.IsNullOrEmpty(name)) {
			return;
		}
		AudioClip clip = loadClip(name);
		if (clip != null) {
			Instance.seSource.PlayOneShot(clip);
		}
	}

	public static float getBgmVolume() { return Instance.bgmVolume; }
	public static float getSeVolume() { return Instance.seSource.volume; }
	public static void setBgmVolume(float volume) {
		Instance.bgmVolume = volume;
		Instance.bgmSource.volume = volume;
	}
	public static void setSeVolume(float volume) { Instance.seSource.volume = volume; }

	// true = ON
	public static bool GetBGMState() { return !Instance.bgmSource.mute; }
	public static bool GetSEState() { return !Instance.seSource.mute; }
	public static void SetBGMState(bool flgOn) {
		Instance.bgmSource.mute = !flgOn;
		if (!flgOn) {
			Instance.bgmSource.Stop();
		}
	}
	public static void SetSEState(bool flgOn) { Instance.seSource.mute = !flgOn; }
}
