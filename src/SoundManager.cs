using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 사운드 매니저
/// </summary>
public class SoundManager : MonoBehaviour {

    private Transform _emitter;

    private bool _isUseBGM;
    private bool _isUseSE;

    private bool _isPausingBGM; // BGM에 의해 잠시 멈춰 있는지

    private Dictionary<string, AudioClip> audioClips;   // SE들을 로딩해서 담을 배열
    private Dictionary<string, AudioClip> audioBGMs;    // BGM들을 로딩해서 담을 배열

    private AudioSource _audioSource;
    private AudioListener _audioListener;

    private float volume = 0.85f;   // Sound volume

    private string _currentBGM = string.Empty;  // 현재 재생중인 BGM

    private string sound_se_path = "Sound/SE/"; // SE 파일이 들어있는 Resources 폴더 내 경로
    private string sound_bgm_path = "Sound/BGM/";   // BGM 파일이 들어있는 Resources 폴더 내 경로

    void Awake()
    {
        _emitter = transform;

        audioClips = new Dictionary<string, AudioClip>();
        audioBGMs = new Dictionary<string, AudioClip>();

        _audioSource = GetComponent<AudioSource>();
        if (_audioSource == null) {
            _audioSource = gameObject.AddComponent<AudioSource>();
        }

        _audioListener = GetComponent<AudioListener>();
        if (_audioListener == null)
        {
            _audioListener = gameObject.AddComponent<AudioListener>();
        }
        

        // BGM, SE 사용 여부 초기화
        UpdateSetting();
    }

	void Start () {
        
	}

    public static SoundManager Instance
    {
        get
        {
            return Singleton<SoundManager>.Instance;
        }
    }

    /// <summary>
    /// True switches music and effects on and false switches them off; both choices are also saved.
    /// </summary>
    public void Mute(bool val)
    {
        this.SetUseBGM(val);
        this.SetUseSE(val);
    }

    /// <summary>
    /// 게임 내 사용할 모든 SE를 로드
    /// </summary>
    public void LoadGameSE() {
        Object[] clips = Resources.LoadAll(sound_se_path, typeof(AudioClip));

        foreach (AudioClip clip in clips) {
            if (!audioClips.ContainsKey(clip.name)) {
                audioClips.Add(clip.name, clip);
            }
        }
    }

    /// <summary>
    /// 전달받은 BGM 이름목록 로드
    /// </summary>
    public void LoadGameBGM(string[] names) {
        for (int i = 0; i < names.Length; i++) {
            if (!audioBGMs.ContainsKey(names[i])) {
                // A missing asset is stored as null under its name.
                audioBGMs.Add(names[i], Resources.Load(sound_bgm_path + names[i]) as AudioClip);
            }
        }
    }


    /// <summary>
    /// BGM 사용 여부 가져오기
    /// </summary>
    public bool IsUseBGM {
        get {
            return _isUseBGM;
        }
    }

    /// <summary>
    /// SE 사용 여부 가져오기
    /// </summary>
    public bool IsUseSE {
        get {
            return _isUseSE;
        }
    }

    public void UpdateSetting()
    {
        // Only the exact text "True" enables a setting; anything else reads as off.
        _isUseBGM = PlayerPrefsData.GetUseBGM() == "True" ? true : false;
        _isUseSE = PlayerPrefsData.GetUseSE() == "True" ? true : false;
    }

    /// <summary>
    /// SE 재생
    /// </summary>
    /// <param name="name">SE 이름</param>
    public void SE(string name) {
        if (_isUseSE) {
            if (!audioClips.ContainsKey(name)) {
                // Effects not preloaded by LoadGameSE are loaded on first play and cached.
                audioClips.Add(name, Resources.Load(sound_se_path + name) as AudioClip);
            }

            AudioManager.Play(audioClips[name], _audioSource, _emitter, volume);
        }
    }

    /// <summary>
    /// SE 재생 (볼륨 조절)
    /// </summary>
    public void SE(string name, float v) {
        if (_isUseSE)
        {
            if (!audioClips.ContainsKey(name))
            {
                audioClips.Add(name, Resources.Load(sound_se_path + name) as AudioClip);
            }

            AudioManager.Play(audioClips[name], _audioSource, _emitter, v);
        }
    }

    /// <summary>
    /// BGM 재생
    /// </summary>
    /// <param name="name">BGM 이름</param>
    /// <param name="isReset">재생하고 있는 BGM 이었어도 처음부터 재생할지 여부</param>
    public void BGM(string name, bool isReset)
    {
        if (isReset)
        {
            PlayBGM(name);
        }
        else
        {
            if (name != _currentBGM)
            {
                PlayBGM(name);
            }
            else {
                // If the same track is not paused, it keeps playing untouched.
                if (_isPausingBGM) {
                    ResumeBGM();
                }
            }
        }
    }

    /// <summary>
    /// BGM 재생
    /// </summary>
    /// <param name="name">파일이름</param>
    private void PlayBGM(string name) {
        // The name is kept even while music is off, so SetUseBGM(true) can start it later.
        _currentBGM = name;

        if (_isUseBGM) {
            if (!audioBGMs.ContainsKey(name)) {

                // The key is checked again in the callback because another call may have added it
                // while the coroutine waited a frame.
                StartCoroutine(Load(sound_bgm_path + name, (ac) => {
                    if (!audioBGMs.ContainsKey(name)) {
                        audioBGMs.Add(name, ac);
                    }
                    // A newer track or music turned off while loading wins over this one.
                    if (name != _currentBGM || !_isUseBGM) return;
                    AudioManager.PlayBGM(audioBGMs[name], _audioSource, volume);
                    _isPausingBGM = false;
                }));
            }
            else {
                AudioManager.PlayBGM(audioBGMs[name], _audioSource, volume);
                _isPausingBGM = false;
            }
        }
    }

    private IEnumerator Load(string path, System.Action<AudioClip> callback)
    {
        var ac = Resources.Load(path) as AudioClip;
        // Yielding a non-instruction object makes the coroutine resume on the next frame.
        yield return ac;

        callback(ac);
    }

    /// <summary>
    /// BGM 일시정지
    /// </summary>
    public void PauseBGM() {
        AudioManager.PauseBGM();
        // The flag is set even if nothing was playing, which blocks the replay in SetUseBGM.
        _isPausingBGM = true;
    }

    /// <summary>
    /// 멈췄던 BGM 이어서 재생
    /// </summary>
    public void ResumeBGM() {
        if (_isUseBGM) {
            // False means AudioManager never started music, for example because music was off when
            // PlayBGM ran, so the track starts from the beginning.
            if (!AudioManager.ResumeBGM()) {
                PlayBGM(_currentBGM);
            }
            _isPausingBGM = false;
        }
    }

    /// <summary>
    /// BGM 멈추기
    /// </summary>
    public void StopBGM() {
        AudioManager.StopBGM();
    }

    /// <summary>
    /// BGM 사용여부 설정
    /// </summary>
    /// <param name="isPlay">사용 True / 사용안함 False</param>
    public void SetUseBGM(bool isPlay) {
        PlayerPrefsData.SetUseBGM(isPlay);
        _isUseBGM = isPlay;

        if (isPlay) {
            if (!_isPausingBGM) {
                // Started by name, so the method must keep the name PlayDelayBGM; skipped while
                // paused so enabling music does not override a pause.
                StartCoroutine("PlayDelayBGM");
            }
        }
        else {
            // Stopping keeps _currentBGM so the track can be restarted when music is enabled
            // again.
            StopBGM();
        }
    }

    /// <summary>
    /// Update에서 실행하기 위해서 Delay.
    /// </summary>
    private IEnumerator PlayDelayBGM() {
        yield return null;
        PlayBGM(_currentBGM);
    }

    /// <summary>
    /// SE 사용여부 설정
    /// </summary>
    /// <param name="isPlay">사용 True / 사용안함 False</param>
    public void SetUseSE(bool isPlay) {
        _isUseSE = isPlay;
        PlayerPrefsData.SetUseSE(isPlay);
    }
}
