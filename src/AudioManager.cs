using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sound 관리 클래스
/// </summary>
public class AudioManager : UnityEngine.Object {
    // SE 수용가능한 총 갯수
    const int MAX_SUPPORT_SE = 100;
    // BGM 수용가능한 총 갯수
    const int MAX_SUPPORT_BGM = 2;

    /// <summary>
    /// SE를 담는 dictionary.
    /// </summary>
    private static Dictionary<string, AudioSource> _audioSounds = new Dictionary<string, AudioSource>(MAX_SUPPORT_SE);
    /// <summary>
    /// 현재 사용하는 BGM
    /// </summary>
    private static string _currentBGM = string.Empty;

    /// <summary>
    /// BGM을 담는 dictionary.
    /// </summary>
    private static Dictionary<string, AudioSource> _audioMusics = new Dictionary<string, AudioSource>(MAX_SUPPORT_BGM);

    /// <summary>
    /// SE 재생
    /// </summary>
    public static void Play(AudioClip clip, AudioSource audioSource, Transform emitter) {
        Play(clip, audioSource, emitter, 1f, 1f);
    }
    public static void Play(AudioClip clip, AudioSource audioSource, Transform emitter, float volume) {
        Play(clip, audioSource, emitter, volume, 1f);
    }
    /// <summary>
    /// SE 재생 (볼륨, 피치 제어)
    /// </summary>
    public static void Play(AudioClip clip, AudioSource audioSource, Transform emitter, float volume, float pitch) {
        // The first source registered for a clip name is kept; a different audioSource passed
        // later for that name is ignored.
        if (!_audioSounds.ContainsKey(clip.name)) {
            _audioSounds.Add(clip.name, audioSource);
        }

        // Volume and pitch stay on the shared source after this call.
        _audioSounds[clip.name].volume = volume;
        _audioSounds[clip.name].pitch = pitch;

        _audioSounds[clip.name].PlayOneShot(clip);
    }

    /// <summary>
    /// BGM 재생
    /// </summary>
    public static void PlayBGM(AudioClip clip, AudioSource audioSource, float volume = 1.0f) {
        // The first source registered for a clip name wins, as for effects.
        if (!_audioMusics.ContainsKey(clip.name)) {
            _audioMusics.Add(clip.name, audioSource);
        }

        // 현재 사용하는 배경음 제거
        if (_currentBGM != string.Empty) {
            // Only one track plays at a time; if both names share a source, Play below restarts it
            // with the new clip.
            _audioMusics[_currentBGM].Stop();
        }

        _currentBGM = clip.name;

        _audioMusics[_currentBGM].clip = clip;
        _audioMusics[_currentBGM].volume = volume;
        _audioMusics[_currentBGM].loop = true;
        _audioMusics[_currentBGM].Play();
    }

    /// <summary>
    /// BGM 멈추기
    /// </summary>
    public static void StopBGM() {
        if (_currentBGM != string.Empty) {
            if (_audioMusics[_currentBGM].isPlaying) {
                _audioMusics[_currentBGM].Stop();
            }
        }
    }

    /// <summary>
    /// 모든 BGM 멈추기
    /// </summary>
    public static void StopAllBGM() {
        // Unlike StopBGM, this stops every registered source.
        foreach (AudioSource audioSource in _audioMusics.Values) {
            if (audioSource.isPlaying) {
                audioSource.Stop();
            }
        }
    }

    /// <summary>
    /// BGM 일시정지
    /// </summary>
    public static void PauseBGM() {
        if (_currentBGM != string.Empty) {
            if (_audioMusics[_currentBGM].isPlaying) {
                _audioMusics[_currentBGM].Pause();
            }
        }
    }

    /// <summary>
    /// 멈췄던 BGM 이어 재생
    /// </summary>
    /// <returns>이어 재생 여부</returns>
    public static bool ResumeBGM() {
        // True whenever a BGM has been started, even if it is already playing; false means none
        // was ever started.
        if (_currentBGM != string.Empty) {
            if (!_audioMusics[_currentBGM].isPlaying) {
                _audioMusics[_currentBGM].Play();
            }
            return true;
        }

        return false;
    }
}
