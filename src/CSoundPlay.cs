using UnityEngine;

/// <summary>
/// 一个声音播放器：AudioSource和正在播放的声音信息
/// </summary>
public class CSoundPlay
{
    public AudioSource _audioSource;
    public CSoundInfo _soundInfo;
    public bool _bPlaying;
    /// <summary>
    /// PauseMusic暂停了它，恢复前留在播放列表里
    /// </summary>
    public bool _bPaused;
    public int _instID;
    public int _nextSoundID;
    /// <summary>
    /// 淡出时每秒减少的音量
    /// </summary>
    public float _fReducePer = 1.5f;

    /// <summary>
    /// Resets all but the AudioSource, which stays with the player in the pool.
    /// </summary>
    public void Clear()
    {
        _soundInfo = null;
        _bPlaying = false;
        _bPaused = false;
        _instID = 0;
        _nextSoundID = 0;
        _fReducePer = 1.5f;
    }
}
