/*
 * Plays sounds through a MonoBehaviour manager: the static PlaySound Play methods reject id 0, a
 * missing manager and (for most paths) mute, then call SoundManger, which loads clips from
 * Resources as "sound_<id>" or takes name-keyed clips handed to it, and plays them on pooled child
 * AudioSources. Ids are sorted by range: 1 to 98 are music, which loops and fades out the numbered
 * track already playing when started, 101 to 998 are UI sounds, and names ending in "bg" count as
 * game music. Loaded clips live in CSoundInfo entries shared by every play of the same id or name.
 * Each frame Update fires due delayed plays, fades stopped players out and returns them to an idle
 * pool for reuse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 1-99 背景音乐
// 100-999 界面

// 1000-1999 战争中语音


public class PlaySound
{
	/// <summary>
	/// Values are grouped in ranges that IsMusic and IsUiSound test by number, so the value given
	/// to a new entry decides how it is played, not its position in the list.
	/// </summary>
	public enum SoundType
	{
		Sound_empty						= 0,
		Music_zhujiemian				= 1,
		Music_fight						= 10,		// 战斗音乐
		Music_All						= 11,
		/// <summary>
		/// IsMusic treats every id from 1 to 98 as music, so Music_end itself is not music.
		/// </summary>
		Music_end						= 99,
		Ui_begin						= 100,  	    //>>>----------------------------------界面

		UI_WIN							= 101,
		UI_LOSE							= 102,
		Ui_Button_one					= 103,		// 单击按钮
		Ui_Button_two					= 104,		// 双击
		Ui_Button_open					= 105,		// 打开窗口
		Ui_Button_close					= 106,		// 关闭窗口
		Ui_Button_buy					= 107,      // 购买
		Ui_Button_built					= 108,      // 建造
		Ui_Button_buildok				= 109,      // 建造成功 
		Ui_Button_getreward				= 110,		// 领取奖励
		Ui_Button_lucky					= 111,		// 幸运大转盘
		Ui_Button_lingqujiangli			= 112,		// 领取奖励
		Ui_Button_skillup				= 113,		// 技能升级   获得高级技能
		Ui_battlefield					= 114,		// 战场登记
		Ui_chou_equip1					= 115,		// 1、抽取一件装备（按钮）
		Ui_chou_equip2					= 116, 		// 抽取十件装备（按钮）
		Ui_chou_hero1					= 117,		// 2、抽取一次卡牌（按钮）
		Ui_chou_hero2					= 118,		// 抽取十次卡牌（按钮）
		Ui_chunengzhongxin				= 119,		// 技能页面
		Ui_LevelUp						= 120,		// 角色升级
		Ui_pickUp						= 121,		// 拾取物品
		Ui_All							= 122,
		Ui_end							= 999,  		//<<<---------------------------------界面

		War_begin						= 1000,			// 战争

		Fight_lose					= 1001,			// 战斗失败
		Fight_win					= 1002,			// 战斗胜利
		Skill_hero					= 1003,			// 英雄技能声音
		Skill_skill					= 1004,			// 被攻击的技能声音
		Skill_effect				= 1005,			// 技能效果声音
		Buff_add					= 1006,			// 负面buff
		Buff_treat					= 1007,			// 正面buff
		Buff_reduce					= 1008,			// buff消失
		Hurt_1						= 1009,			// 受到攻击 小节气
		Hurt_2						= 1010,			// 受到攻击 中节气
		Hurt_3						= 1011,			// 受到攻击 大节气
		Hurt_4						= 1012,			// 受到攻击 物理
		Hurt_5						= 1013,			// 受到攻击 火球类
		War_All						= 1014,
	};

    /// <summary>
    /// Music is started even while muted: PlaySoundNow copies GetMute into the new source's mute
    /// flag, so it plays silently and becomes audible when SetMute(false) runs; any other sound is
    /// skipped entirely while muted.
    /// </summary>
    public static void Play(SoundType sType)
    {
        int soundID = (int)sType;
        // Inst is null until a SoundManger has run Awake and again after its OnDestroy, so the
        // call is dropped then.
        if (soundID == (int)SoundType.Sound_empty || SoundManger.Inst() == null) 
            return;

        if (IsMusic(soundID))
        {
            // PlaySound_load marks a not-yet-loaded track to start as soon as its clip loads, so
            // the first request for music already plays.
            SoundManger.Inst().PlaySound_load(soundID);
            return;
        }

        if (SoundManger.Inst().GetMute())
            return;

        // PlayTheSound only loads an id on its first request and returns without playing, so the
        // first Play of a UI or war sound is silent and the next one plays.
        SoundManger.Inst().PlayTheSound(soundID);
    }

    /// <summary>
    /// Goes through PlaySound_volume for every range, so music gets no special path here;
    /// fVolumePer is stored on the shared CSoundInfo and the source volume becomes the matching
    /// config volume times it, e.g. 0.8 × 0.5 = 0.4.
    /// </summary>
    public static void Play(int soundID,float fVolumePer = 1.0f)
    {
        if (soundID == (int)SoundType.Sound_empty || SoundManger.Inst() == null)
            return;

        if (SoundManger.Inst().GetMute())
            return;

        SoundManger.Inst().PlaySound_volume(soundID, fVolumePer);
    }

    public static void Play(SoundType sType, float fVolumePer)
    {
        Play((int)sType, fVolumePer);
    }

    /// <summary>
    /// Plays a clip registered by name through LoadSound(string, AudioClip); returns the instance
    /// id for StopSoundImmediately, or 0 when gameID is 0, the name is empty, the manager is
    /// missing, sound is muted or the name was never registered.
    /// </summary>
    public static int Play(int gameID,string soundName, bool bLoop = false, float volume = 1f)
    {
        if (gameID == (int)SoundType.Sound_empty || soundName == ""
            || SoundManger.Inst() == null)
            return 0;

        if (SoundManger.Inst().GetMute())
            return 0;

        return SoundManger.Inst().PlayGameSound(gameID,soundName, bLoop, volume);
           
    }

    public static void StopBGM()
    {
        // Stops the first numbered music player at once, with no fade, and returns it to the idle
        // pool.
        SoundManger.Inst().StopMusicImmediately();
    }
	public static void StopAllSoundImmediately()
	{
		SoundManger.Inst().StopAllSoundImmediately();
	}
	
	/// <summary>
	/// instID is the value a Play call returned; an unknown id does nothing.
	/// </summary>
	public static void StopSoundImmediately(int instID)
	{
		SoundManger.Inst().StopSoundImmediately(instID);
	}
	
    //----------------------------------------------------
    // 延时播放
    public static void Play_delta(SoundType sType, uint deltaTime, float fVolumePer = 1.0f )
    {
        int soundID = (int)sType;
        if (soundID == (int)SoundType.Sound_empty || SoundManger.Inst() == null)
            return;

        if (SoundManger.Inst().GetMute())
            return;

        SoundManger.Inst().PlaySound_delta(soundID, fVolumePer, deltaTime);
    }

    //----------------------------------------------------
    static public bool IsMusic(int soundid)
    {
        // Example: 1 and 10 are music; 0 (no id, as game sounds loaded by name keep), 100 and 1000 are not.
        return soundid > (int)SoundType.Sound_empty && soundid < (int)SoundType.Music_end;
    }

    static public bool IsGameMusic(string soundName)
    {
        // Case-sensitive suffix test: "level1_bg" counts, "bgm" and "level1_BG" do not; a null
        // name throws.
        return soundName.EndsWith("bg");
    }

    /// <summary>
    /// Both bounds are exclusive, so Ui_begin (100) and Ui_end (999) themselves are not UI sounds,
    /// while 101 to 998 are.
    /// </summary>
    static public bool IsUiSound(int soundid)
    {
        return soundid > (int)SoundType.Ui_begin &&
            soundid < (int)SoundType.Ui_end;
    }

    //----------------------------------------------------
    // 快捷函数
    // 主界面
    public static void Play_BKMusic()
    {
        Play(SoundType.Music_zhujiemian);
    }
    // 战斗
    public static void Play_FightMusic()
    {
        Play(SoundType.Music_fight);
    }


    //------------------------------------------------------
    // random array
    public static int[] GetSoundID_UnitModel(int unitModelid)
    {
        switch (unitModelid)
        {
            case 11: 
                    int[] s11 = new int[]{2001,3007};
                    return s11;
            case 12:
                    int[] s12 = new int[] { 2002, 3008 };
                    return s12;
            case 13:
                    int[] s13 = new int[] { 2307, 3009, 2401 };
                    return s13;
            case 14:
                    int[] s14 = new int[] { 2308, 3009, 2402 }; 
                    return s14;
            case 15:
                    int[] s15 = new int[] { 2401, 3010, 2309 };
                    return s15;
            case 16:
                    int[] s16 = new int[] { 2310, 3011, 2402 };
                    return s16;
            case 17:
                    int[] s17 = new int[] { 2312, 3012, 2402 };
                    return s17;
            case 31:
                    int[] s18 = new int[] { 2003, 2301, 3004, 2902 };
                    return s18;
            case 32:
                    int[] s19 = new int[] { 2003, 2903, 2303, 3004, 2301 };
                    return s19;
            case 33:
                    int[] s20 = new int[] { 2304, 2904, 3005, 2301 };
                    return s20;
            case 34:
                    int[] s21 = new int[] { 2902, 3006, 2301, 2305 };
                    return s21;
            case 35:
                    int[] s22 = new int[] { 2004, 2905, 3004, 3002 };
                    return s22;
            case 36:
                    int[] s23 = new int[] { 2903, 3006, 2301, 2306 };
                    return s23;
            case 37:
                    int[] s24 = new int[] { 2301, 2302, 2901, 3001, 3002, 3003 };
                    return s24;
            case 51:
                    int[] s25 = new int[] { 2005, 2906, 3013, 2501 };
                    return s25;
            case 52:
                    int[] s26 = new int[] { 2311, 3014, 2907, 2501 };
                    return s26;
            case 53:
                    int[] s27 = new int[] { 2313, 2501, 3013, 2906 };
                    return s27;
            case 54:
                    int[] s28 = new int[] { 2314, 2501, 3014, 2907 };
                    return s28;
            case 55:
                    int[] s29 = new int[] { 2006, 2908, 3015, 2502 };
                    return s29;
            case 56:
                    int[] s30 = new int[] { 2315, 2502, 2909, 3016 };
                    return s30;
            case 57:
                    int[] s31 = new int[] { 2316, 2502, 2909, 3016, 3013 };
                    return s31;
            case 71:
                    int[] s32 = new int[] { 2317, 2906, 3017 };
                    return s32;
            case 72:
                    int[] s33 = new int[] { 2318, 3018, 2301 };
                    return s33;
            case 73:
                    int[] s34 = new int[] { 2319, 2402, 3018 };
                    return s34;
            case 74:
                    int[] s35 = new int[] { 2321, 2301, 3019 };
                    return s35;
            case 75:
                    int[] s36 = new int[] { 2322, 2401, 3020 };
                    return s36;
            case 76:
                    int[] s37 = new int[] { 2320, 2402, 3021 };
                    return s37;
            case 77:
                    int[] s38 = new int[] { 2323, 2401, 2906, 3022 };
                    return s38;
            case 111:
                    int[] s39 = new int[] { 2011, 2050, 2105, 2009 };
                    return s39;
            case 112:
                    int[] s40 = new int[] { 2013, 2060, 2014, 2010 };
                    return s40;
            case 113:
                    int[] s41 = new int[] { 2011, 2050, 2105, 2010 };
                    return s41;
            case 114:
                    int[] s42 = new int[] { 2013, 2050, 2104, 2008 };
                    return s42;
            case 115:
                    int[] s43 = new int[] { 2011, 2050, 2102, 2009 };
                    return s43;
            case 116:
                    int[] s44 = new int[] { 2012, 2050, 2009, 2010, 2102 };
                    return s44;
            case 131:
                    int[] s45 = new int[] { 2011, 2050, 2009, 2101 };
                    return s45;
            case 132:
                    int[] s46 = new int[] { 2013, 2050, 2010, 2107 };
                    return s46;
            case 133:
                    int[] s47 = new int[] { 2013, 2050, 2009, 2108, 2107 };
                    return s47;
            case 134:
                    int[] s48 = new int[] { 2011, 2050, 2009, 2101 };
                    return s48;
            case 135:
                    int[] s49 = new int[] { 2011, 2060, 2014, 2009 };
                    return s49;
            case 136:
                    int[] s50 = new int[] { 2013, 2050, 2108, 2107, 2014, 2010 };
                    return s50;
            case 151:
                    int[] s51 = new int[] { 2012, 2050, 2501, 2103 };
                    return s51;
            case 152:
                    int[] s52 = new int[] { 2012, 2050, 2501, 2103 };
                    return s52;
            case 153:
                    int[] s53 = new int[] { 2012, 2060, 2501, 2104, 2013 };
                    return s53;
            case 154:
                    int[] s54 = new int[] { 2012, 2060, 2502, 2103 };
                    return s54;
            case 155:
                    int[] s55 = new int[] { 2012, 3016, 2014, 2501, 2103 };
                    return s55;
            case 156:
                    int[] s56 = new int[] { 2012, 2060, 2050, 2502, 2014, 2502, 2013 };
                    return s56;
            case 171:
                    int[] s57 = new int[] { 2011, 2050, 2010, 2106 };
                    return s57;
            case 172:
                    int[] s58 = new int[] { 2013, 2050, 2010 };
                    return s58;
            case 173:
                    int[] s59 = new int[] { 2011, 2050, 2009, 2014 };
                    return s59;
            case 174:
                    int[] s60 = new int[] { 2011, 2050, 2009, 2102 };
                    return s60;
            case 175:
                    int[] s61 = new int[] { 2011, 2050, 2106, 2009 };
                    return s61;
            case 176:
                    int[] s62 = new int[] { 2012, 2050, 2014, 2013, 2501 };
                    return s62;
        }
        return null;
    }
}

/// <summary>
/// One entry per loaded id or name, shared by every play of it; PlaySound_volume and PlayGameSound
/// overwrite _volume and _bLoop on it, so the last caller's values also apply to later plays.
/// </summary>
public class CSoundInfo
{
	public int _soundid;
	public AudioClip _clip = null;
	public string _resName = "";
	/// <summary>
	/// With the default config volume of 1, a sound played through PlayTheSound plays at this 0.5.
	/// </summary>
	public float _volume = 0.5f;
	
	/// <summary>
	/// Clear keeps locked entries and drops the rest, which then reload on their next request.
	/// </summary>
	public bool _bLocked = false;
    /// <summary>
    /// When set, LoadSound plays the entry as soon as its clip is attached.
    /// </summary>
    public bool _loadPlay = false;

    public bool _bLoop = false;  //游戏声音用

	public CSoundInfo()
	{
	}

	public void Destroy()
	{
		_clip = null;
	}

	/// <summary>
	/// Called by LoadSound once the clip has loaded: music ids loop, and only the main-menu track
	/// is locked so it survives Clear; UI-range ids are locked too, while war-range ids stay
	/// unlocked.
	/// </summary>
	public void InitSound(int id, AudioClip obj)
	{
		_soundid = id;
		_clip = obj;

		if (PlaySound.IsMusic (id))
        {
            _bLoop = true;
            if (_soundid == (int)PlaySound.SoundType.Music_zhujiemian )
				_bLocked = true;
        }
        else
        {
            // 游戏内
            if (PlaySound.IsGameMusic(_resName))
            {
                _bLoop = true;
                _bLocked = true;
            }
            else
            if (PlaySound.IsUiSound(id))
            {
                _bLocked = true;
            }
        }
	}

    /// <summary>
    /// _soundid stays 0 on this path, so IsMusic is false for name-keyed clips: they get the sound
    /// volume config, SetMusicVolume skips them, and PlaySoundNow never treats them as the current
    /// music.
    /// </summary>
    public void InitGameSound(string name, AudioClip obj)
    {
        _resName = name;
        _clip = obj;

        if (PlaySound.IsGameMusic(_resName))
        {
            _bLoop = true;
            _bLocked = true;
        }
    }

	public bool IsOk()
	{
		// False while the entry is waiting for its clip, after Destroy, or when a null clip was
		// registered by name.
		return _clip != null;
	}
}

/// <summary>
/// Only one instance is reachable through Inst, the one whose Awake ran last.
/// </summary>
public class SoundManger : MonoBehaviour
{
	//----------------------------------------------------
	// 初始化加载
	private static SoundManger self = null;
	private bool _bMute = false;
	
	/// <summary>
	/// Keys are int ids for clips loaded from Resources and string names for clips handed in, both
	/// in this one table.
	/// </summary>
	private Hashtable	_soundMusicList;
	/// <summary>
	/// Idle players reused by the next play before any new child AudioSource is created.
	/// </summary>
	private ArrayList	_soundPlayerEmptys;
	/// <summary>
	/// Players started and not yet stopped; Update moves those whose source has ended into
	/// _soundPlayOver.
	/// </summary>
	private ArrayList	_soundPlayerPlaying;
	// 声音播放完
	private ArrayList	_soundPlayOver;
	// 等待声音加载列表
	private Hashtable	_soundLoadList;

    public static SoundManger Inst()
    {
        return self;
    }

	/// <summary>
	/// Each Awake overwrites self, so the newest instance wins; DontDestroyOnLoad is applied only
	/// to a root object, and only a root object keeps itself across scene loads with it.
	/// </summary>
	private void Awake()
    {
        self = this;

        // 如果是主节点DontDestroyOnLoad;
        if (transform.parent == null)
        {
            DontDestroyOnLoad(gameObject);
        }
		_soundMusicList = new Hashtable();
		_soundPlayerEmptys = new ArrayList();
		_soundPlayerPlaying = new ArrayList();
		_soundPlayOver = new ArrayList();
		_soundLoadList = new Hashtable();
    }

    private void Start()
    {

    }
	
	private void OnDestroy()
	{
		_soundMusicList = null;
		_soundPlayerEmptys = null;
		_soundPlayerPlaying = null;
		_soundPlayOver = null;
		_soundLoadList = null;
		_soundDeltaList = null;
		self = null;
	}
	
	//----------------------------------------------------
	// 总体控制
	public void SetMute( bool mute )
	{
		_bMute = mute;
		foreach (CSoundPlay ob in _soundPlayerPlaying)
		{
			ob._audioSource.mute = _bMute;
		}
	}
	public bool GetMute()
	{
		return _bMute;
	}

	private float _fConfigMusicVolume = 1.0f;
	private float _fConfigSoundVolume = 1.0f;
	
	/// <summary>
	/// Touches every non-music player, including name-keyed game sounds, whose _soundid is 0.
	/// </summary>
	public void SetSoundVolume( float volume)
	{
		_fConfigSoundVolume = volume;
        foreach (var item in _soundPlayerPlaying)
		{
			CSoundPlay bb = item as CSoundPlay;
			if (!PlaySound.IsMusic(bb._soundInfo._soundid))
			{
				// Same as a new player: config times the clip's own _volume.
				bb._audioSource.volume = _fConfigSoundVolume * bb._soundInfo._volume; 
			}		
		}
	}
	
	/// <summary>
	/// E.g. volume 0.5 on a track whose _volume is 1 sets it to 0.5; non-music players keep their
	/// volume.
	/// </summary>
	public void SetMusicVolume( float volume)
	{
		_fConfigMusicVolume = volume;
        foreach (var item in _soundPlayerPlaying)
        {
            CSoundPlay bb = item as CSoundPlay;
			if (PlaySound.IsMusic(bb._soundInfo._soundid))
			{
				bb._audioSource.volume = _fConfigMusicVolume * bb._soundInfo._volume; 
			}		
		}
	}

	/// <summary>
	/// Loads a numbered sound without playing it; an id already loaded returns early, and a failed
	/// load leaves the entry waiting in _soundLoadList until a later request replaces it.
	/// </summary>
	public void PeloadSound(int soundid)
	{
		CSoundInfo info = GetSound(soundid);
        if (info != null)
            return;
        info = new CSoundInfo();

		// 临时记录声音列表
		if (!_soundLoadList.ContainsKey(soundid))
			_soundLoadList.Add(soundid, info);
		else
			_soundLoadList[soundid] = info;

		//  加载声音
		LoadSoundID(soundid);
	}
	
	
	
	/// <summary>
	/// Returns the new instance id, or 0 when nothing started: on a first request the clip is
	/// loaded synchronously but _loadPlay is false, so LoadSound does not play it.
	/// </summary>
	public int PlayTheSound(int soundid)
	{
		CSoundInfo info = GetSound(soundid);
		// 从没有播放过
		if (info == null)
		{
			info =  new CSoundInfo();

			// 临时记录声音列表
			if (!_soundLoadList.ContainsKey(soundid))
				_soundLoadList.Add(soundid, info);
			else
				_soundLoadList[soundid] = info;

			//  加载声音
			LoadSoundID(soundid);
			// The load has already run, so the next request for this id finds the entry and plays.
			return 0;
		}

		// 未加载完成
		if ( info.IsOk() == false )
		{
			return 0;
		}

		int soundInstID = PlaySoundNow(info);
		return soundInstID;
	}

	/// <summary>
	/// Same flow as PlayTheSound, but _loadPlay makes LoadSound start the clip the moment it loads;
	/// the instance id from that start is not returned, so the caller gets 0 on a first request.
	/// </summary>
	public int PlaySound_load(int soundid)
	{
		CSoundInfo info = GetSound(soundid);
		// 从没有播放过
		if (info == null)
		{
			info =  new CSoundInfo();
            info._loadPlay = true;

			// 临时记录声音列表
			if (!_soundLoadList.ContainsKey(soundid))
				_soundLoadList.Add(soundid, info);
			else
				_soundLoadList[soundid] = info;

			//  加载声音
			LoadSoundID(soundid);
			return 0;
		}

		// 未加载完成
		if ( info.IsOk() == false )
		{
			info._loadPlay = true;
			return 0;
		}

		int soundInstID = PlaySoundNow(info);
		return soundInstID;
	}

    /// <summary>
    /// The volume is written onto the shared entry before playing, so it stays for later plays of
    /// the same id through any path; a first request loads without playing because _loadPlay is
    /// left false there.
    /// </summary>
    public int PlaySound_volume(int soundid, float volume)
    {
        CSoundInfo info = GetSound(soundid);
        // 从没有播放过
        if (info == null)
        {
            info = new CSoundInfo();
            info._volume = volume;

            // 临时记录声音列表
            if (!_soundLoadList.ContainsKey(soundid))
                _soundLoadList.Add(soundid, info);
            else
                _soundLoadList[soundid] = info;

            //  加载声音
            LoadSoundID(soundid);
            return 0;
        }

        info._volume = volume;
        // 未加载完成
        if (info.IsOk() == false)
        {
            info._loadPlay = true;
            return 0;
        }

        int soundInstID = PlaySoundNow(info);
        return soundInstID;		
    }

    /// <summary>
    /// Only names registered through LoadSound(string, AudioClip) play; bLoop and volume are
    /// written onto the shared entry on every call.
    /// </summary>
    public int PlayGameSound(int gameID, string soundName, bool bLoop = false,float volume = 1f)
    {
        CSoundInfo info = GetSound(soundName);
        if (info == null)
        {
            return 0;
        }

        // 未加载完成
        if (info.IsOk() == false)
        {
            return 0;
        }

        info._bLoop = bLoop;
        info._volume = volume;

        int soundInstID = PlayGameSoundNow(info);
        return soundInstID;

    }

	//--------------------------------------------------
	protected int PlaySoundNow(CSoundInfo sInfo)
	{
        if (PlaySound.IsMusic(sInfo._soundid) )
        {
		    // 已经有声音则关掉
			foreach ( var item in _soundPlayerPlaying )
			{
				CSoundPlay bb = item as CSoundPlay;
				if (PlaySound.IsMusic( bb._soundInfo._soundid))
				{
					if ( bb._soundInfo._soundid == sInfo._soundid)
						return bb._instID;

					bb._fReducePer = 1.5f;
					_soundPlayOver.Add(bb);
					_soundPlayerPlaying.Remove(bb);
					// The list is being enumerated, so the loop must end right after Remove;
					// carrying on would make the enumerator throw.
					break;
				}		
			}
        }

        // E.g. a sound config of 0.8 and an entry volume of 0.5 give 0.4.
        float volume = 1f * sInfo._volume;
        if (PlaySound.IsMusic(sInfo._soundid))
            volume = _fConfigMusicVolume * sInfo._volume;
        else
            volume = _fConfigSoundVolume * sInfo._volume;

        // 播放
        CSoundPlay player = null;
		// An idle player is reused first; otherwise a new child GameObject named "__" with its own
		// AudioSource is made.
		if (_soundPlayerEmptys.Count <= 0)
		{
			player = new CSoundPlay();
			AudioSource ss = CreateAudioSource("__");
            if (ss == null)
            {
                Debug.Log("CreateAudioSource null");
                return 0;
            }
            player._audioSource = ss;
		}
		else
		{
			player = _soundPlayerEmptys[0] as CSoundPlay;
			_soundPlayerEmptys.RemoveAt(0);
		}

        player._audioSource.clip = sInfo._clip;
        player._audioSource.volume = volume;
		player._audioSource.loop = sInfo._bLoop;
		player._audioSource.mute = GetMute(); 
		player._audioSource.Play();
		
		player._soundInfo = sInfo;
		player._bPlaying = true;
		player._bPaused = false;
		// Instance ids start at 1 and wrap back to 1 once past 2100000000, so 0 is never issued
		// and callers can read 0 as "nothing played".
		player._instID = _instIDMax++;
		player._nextSoundID = 0;

		if (_instIDMax > 2100000000)
			_instIDMax = 1;

		_soundPlayerPlaying.Add(player);
		return player._instID;
	}

    /// <summary>
    /// Same steps as PlaySoundNow, except that a name ending in "bg" fades out the first numbered
    /// music; other name-keyed "bg" tracks are not touched because their _soundid is 0.
    /// </summary>
    protected int PlayGameSoundNow(CSoundInfo sInfo)
    {        
        if (PlaySound.IsGameMusic(sInfo._resName))
        {
            // 已经有声音则关掉
            foreach (var item in _soundPlayerPlaying)
            {
                CSoundPlay bb = item as CSoundPlay;
                if (PlaySound.IsMusic(bb._soundInfo._soundid))
                {                   
                    bb._fReducePer = 1.5f;
                    _soundPlayOver.Add(bb);
                    _soundPlayerPlaying.Remove(bb);
                    break;
                }
            }
        }

        float volume = 1f * sInfo._volume;
        if (PlaySound.IsMusic(sInfo._soundid))
            volume = _fConfigMusicVolume * sInfo._volume;
        else
            volume = _fConfigSoundVolume * sInfo._volume;

        // 播放
        CSoundPlay player = null;
        if (_soundPlayerEmptys.Count <= 0)
        {
            player = new CSoundPlay();
            AudioSource ss = CreateAudioSource("__");
            if (ss == null)
            {
                Debug.Log("CreateAudioSource null");
                return 0;
            }
            player._audioSource = ss;
        }
        else
        {
            player = _soundPlayerEmptys[0] as CSoundPlay;
            _soundPlayerEmptys.RemoveAt(0);
        }

        player._audioSource.clip = sInfo._clip;
        player._audioSource.volume = volume;
        player._audioSource.loop = sInfo._bLoop;
        player._audioSource.mute = GetMute();
        player._audioSource.Play();

        player._soundInfo = sInfo;
        player._bPlaying = true;
        player._bPaused = false;
        player._instID = _instIDMax++;
        player._nextSoundID = 0;

        if (_instIDMax > 2100000000)
            _instIDMax = 1;

        _soundPlayerPlaying.Add(player);
        return player._instID;
    }

	/// <summary>
	/// Order per frame: due delayed plays first, then ended players are queued, then queued players
	/// fade or are recycled, then at most one chained sound starts.
	/// </summary>
	private void Update()
	{
        // 声音列表
        OnUpdateDelta();

		// 完毕处理
		foreach ( var ob in _soundPlayerPlaying )
		{
			CSoundPlay player = ob as CSoundPlay;
			// A paused source also reports isPlaying as false; one that PauseMusic paused stays
			// until it is resumed.
			if (player._audioSource != null && player._audioSource.isPlaying == false && !player._bPaused)
			{
				// Only queued here, because _soundPlayerPlaying cannot change during this foreach;
				// the next loop takes it out.
				_soundPlayOver.Add(player);
			}
		}

		// 等待播出列表
		ArrayList remove = null;
		// If several recycled players carry a next sound, the last one handled wins.
		int nextSoundID = 0;
		foreach ( var ob in _soundPlayOver )
		{
			CSoundPlay player = ob as CSoundPlay;
			// Players queued by StopTheSound or StopMusic were already removed from the playing
			// list; the flag keeps this removal to players queued above.
			if (player._bPlaying)
			{
				player._bPlaying = false;
				_soundPlayerPlaying.Remove(player);
			}

			// 声音是否减弱在关掉
			if (player._audioSource != null &&
				player._audioSource.isPlaying)
			{
				// Volume drops by _fReducePer per second of frame time; a source that has already
				// ended skips the fade and is recycled at once.
				player._audioSource.volume -= player._fReducePer * Time.deltaTime;
				if (player._audioSource.volume < 0.01f)
					player._audioSource.Stop();
				else
					continue;
			}

			if (player._nextSoundID != 0)
			{
				nextSoundID = player._nextSoundID;
			}
			
			player.Clear();
			_soundPlayerEmptys.Add(player);
			
			// Recycled players are collected and removed after the loop, since _soundPlayOver
			// cannot change while it is enumerated.
			if (remove == null)
				remove = new ArrayList();
			remove.Add(player);
		}
		
		if (remove != null)
		{
			foreach( var ob in remove )
			{
				CSoundPlay player = ob as CSoundPlay;
				_soundPlayOver.Remove(player);
			}
		}
		remove = null;
		
        
		if ( nextSoundID > 0 )
		{
			// The chained id goes through PlaySound_load, so it starts even if it has never been
			// loaded.
			PlaySound_load(nextSoundID);
		}
	}

	// 关卡清除
	public void Clear()
	{// 清除不用的对象
		// Keys are copied out first because the Hashtable cannot change while its keys are
		// enumerated; players already playing keep their own reference to a dropped entry.
		ArrayList rem = new ArrayList();
		
		// Only numbered sounds are cleared; string keys from LoadSound(string, AudioClip) are skipped.
		foreach (object key in _soundMusicList.Keys)
		{
			if (key is int)
				rem.Add(key);
		}

		foreach (var ss in rem)
		{
			int soundid = (int)ss;
			if ( _soundMusicList.ContainsKey(soundid) )
			{
				CSoundInfo info = _soundMusicList[soundid] as CSoundInfo;
				if (info != null && !info._bLocked)
				{
					DelSound(info._resName);
					_soundMusicList.Remove(soundid);
				}
			}
		}
	}


    // 清空游戏里面的，再加载
    public void ClearGameSound()
    {
        // The old players' sources go too, so none is left playing outside the new lists.
        DestroyChildren();
        // Unlike Clear, fresh tables also drop locked entries; mute, the volume configs and the
        // instance counter carry over.
        _soundMusicList = new Hashtable();
        _soundPlayerEmptys = new ArrayList();
        _soundPlayerPlaying = new ArrayList();
        _soundPlayOver = new ArrayList();
        _soundLoadList = new Hashtable();

        _soundDeltaList = new ArrayList();
     
    }
	
	public void DestroyChildren()
	{
		// The count is read once and child 0 is destroyed each time, because DestroyImmediate
		// removes it at once and the rest shift down; e.g. three children take three passes at
		// index 0.
		int max = transform.childCount;
		for ( int i = 0; i < max; i ++ )
		{
			DestroyImmediate(transform.GetChild(0).gameObject);
		}
	}


	public void DestroySound()
	{
		// Child AudioSources are destroyed along with this GameObject, since they are its
		// children.
		_soundMusicList = new Hashtable();
		_soundPlayerEmptys = new ArrayList();
		_soundPlayerPlaying = new ArrayList();
		_soundPlayOver = new ArrayList();
		_soundLoadList = new Hashtable();
		DestroyImmediate(gameObject);
	}
	
	/// <summary>
	/// Fades at the player's current _fReducePer rather than stopping at once; an unknown id is
	/// ignored, and the return right after Remove keeps the enumerator from throwing.
	/// </summary>
	public void StopTheSound(int instID)
	{
		foreach ( var ob in _soundPlayerPlaying )
		{
			CSoundPlay player = ob as CSoundPlay;
			if (player._instID == instID)
			{
				_soundPlayOver.Add(player);
				_soundPlayerPlaying.Remove(player);
				return;
			}
		}
	}

    public CSoundPlay GetPlayingSound(int instID)
    {
        foreach (var ob in _soundPlayerPlaying)
        {
            CSoundPlay player = ob as CSoundPlay;
            if (player._instID == instID)
            {
                return player;
            }
        }
        return null;
    }
	// 关闭当前音乐
	public void StopMusic( float fReducePer = 1.5f)
	{
		foreach ( var ob in _soundPlayerPlaying )
		{
			CSoundPlay player = ob as CSoundPlay;
			if (PlaySound.IsMusic( player._soundInfo._soundid))
			{
				player._fReducePer = fReducePer < 0.1f ? 0.1f : fReducePer;
				_soundPlayOver.Add(player);
				_soundPlayerPlaying.Remove(player);
				return;
			}
		}
	}
	
	/// <summary>
	/// Stops the first numbered music at once and puts its player straight into the idle pool, with
	/// no fade.
	/// </summary>
	public void StopMusicImmediately()
	{
		foreach ( var ob in _soundPlayerPlaying )
		{
			CSoundPlay player = ob as CSoundPlay;
			if (PlaySound.IsMusic( player._soundInfo._soundid))
			{
				if (player._audioSource != null)
					player._audioSource.Stop();
					
				_soundPlayerEmptys.Add(player);
				_soundPlayerPlaying.Remove(player);
				return;
			}
		}		
	}
	
	public void StopSoundImmediately(int instID)
	{
		foreach ( var ob in _soundPlayerPlaying )
		{
			CSoundPlay player = ob as CSoundPlay;
			if (player._instID == instID)
			{
				player._audioSource.Stop();
				_soundPlayerEmptys.Add(player);
				_soundPlayerPlaying.Remove(player);
				return;
			}
		}		
	}
	
	/// <summary>
	/// Players already fading in _soundPlayOver are left alone and finish through Update.
	/// </summary>
	public void StopAllSoundImmediately()
	{
		foreach ( var ob in _soundPlayerPlaying )
		{
			CSoundPlay player = ob as CSoundPlay;
			if (player._audioSource != null)
				player._audioSource.Stop();
			
			_soundPlayerEmptys.Add(player);
		}
		_soundPlayerPlaying.Clear();
	}

	/// <summary>
	/// Returns only numbered music; a name-keyed "bg" track is not found because its _soundid is 0.
	/// </summary>
	public CSoundPlay GetPlayingMusic()
	{
		foreach ( var ob in _soundPlayerPlaying )
		{
			CSoundPlay player = ob as CSoundPlay;
			if (PlaySound.IsMusic(player._soundInfo._soundid))
			{
				return player;
				
			}
		}
		return null;
	}

    /// <summary>
    /// Only the first player whose name ends in "bg" is paused or resumed; _bPaused keeps Update
    /// from treating the paused source as finished.
    /// </summary>
    public void PauseMusic(bool bPause)
    {
        foreach (var item in _soundPlayerPlaying)
        {
            CSoundPlay bb = item as CSoundPlay;
            if (PlaySound.IsGameMusic(bb._soundInfo._resName))
            {
                if (bPause)
                    bb._audioSource.Pause();
                else
                    bb._audioSource.UnPause();
                bb._bPaused = bPause;
                return;
            }
        }
    }
	//------------------------------------------------------
	protected CSoundInfo GetSound(int soundid)
	{
		if ( ! _soundMusicList.ContainsKey(soundid) )
		{
			return null;
		}
		return _soundMusicList[soundid] as CSoundInfo;
	}

    protected CSoundInfo GetSound(string soundName)
    {
        if (!_soundMusicList.ContainsKey(soundName))
        {
            return null;
        }
        return _soundMusicList[soundName] as CSoundInfo;
    }

	protected void LoadSoundID(int soundid)
	{
        // E.g. id 103 loads the resource "sound_103" from a Resources folder.
        LoadSound("sound_" + soundid, soundid);
	}

    /// <summary>
    /// Gives the waiting info in _soundLoadList its clip and moves it to _soundMusicList; without a
    /// clip it stays waiting.
    /// </summary>
    protected void LoadSound(string soundName, int soundid)
    {
        AudioClip clip = Resources.Load<AudioClip>(soundName);
        // The caller must have put an entry for soundid into _soundLoadList first; Resources.Load
        // is synchronous, so on success the entry is in _soundMusicList before the caller
        // continues.
        CSoundInfo info = _soundLoadList[soundid] as CSoundInfo;
        if (clip == null)
        {
            Debug.LogWarning("声音加载失败：" + soundName);
            return;
        }

        info.InitSound(soundid, clip);
        _soundLoadList.Remove(soundid);
        _soundMusicList[soundid] = info;
        if (info._loadPlay)
        {
            PlaySoundNow(info);
        }
    }

    // 子游戏加载声音
    public void LoadSound(string soundName, AudioClip audio)
    {
        // 临时记录声音列表
        if (_soundMusicList.ContainsKey(soundName))
        {
            CSoundInfo o = _soundMusicList[soundName] as CSoundInfo;
            o._clip = audio;
		}
		else
		{
			CSoundInfo info = new CSoundInfo();
			info.InitGameSound(soundName, audio);
			_soundMusicList.Add(soundName, info);           
		}
    }

    protected void DelSound(string soundName)
    {
    }
		
	/// <summary>
	/// Each source sits on its own child at the manager's local origin, and playOnAwake is turned
	/// off so it waits for an explicit Play.
	/// </summary>
	private AudioSource CreateAudioSource(string name = "__")
	{
		GameObject ins = new GameObject(name);
        ins.transform.SetParent(transform);
		ins.transform.localPosition = Vector3.zero;

		AudioSource audio = ins.AddComponent(typeof(AudioSource)) as AudioSource;
        if (audio == null)
            return null;

		audio.playOnAwake = false;
		audio.loop = false;
        return audio;
	}

    //----------------------------------------------------
    // 延时播放
    ArrayList _soundDeltaList = null;

    /// <summary>
    /// Next instance id to hand out; see the wrap to 1 in PlaySoundNow.
    /// </summary>
    private int _instIDMax = 1;
	
	/// <summary>
	/// Each call queues a new entry whose timer starts now, so the same id can be queued many
	/// times.
	/// </summary>
	public void PlaySound_delta( int soundid,float volume, uint deltaTime)
    {
        CDeltaPlaySound sound = new CDeltaPlaySound();
        sound._soundid = soundid;
        sound._volume = volume;
        sound._deltaTime = deltaTime;

        if (_soundDeltaList == null)
            _soundDeltaList = new ArrayList();
        _soundDeltaList.Add(sound);
    }

    /// <summary>
    /// Due entries are played and collected during the loop, then removed after it; firing goes
    /// through PlaySound_volume, so its first-load rule applies.
    /// </summary>
    private void OnUpdateDelta()
    {
        if (_soundDeltaList == null)
            return;

        ArrayList over = null;
        foreach (var item in _soundDeltaList)
        {
            CDeltaPlaySound sound = item as CDeltaPlaySound;
            if (sound.IsTimeOut())
            {
                if (over == null)
                    over = new ArrayList();
                over.Add(sound);

                PlaySound_volume(sound._soundid, sound._volume);
            }
        }       

        if (over != null)
        {
            foreach (var item in over)
            {
                _soundDeltaList.Remove(item);
            }

            if (_soundDeltaList.Count <= 0)
                _soundDeltaList = null;
        }
    }
}


/// <summary>
/// The timer starts at construction, so the delay counts from the PlaySound_delta call.
/// </summary>
class CDeltaPlaySound
{
    public int _soundid;
    public float _volume;

    public uint _deltaTime;
    private CTimer_OutOnce _timer;

    public CDeltaPlaySound()
    {
        _timer = new CTimer_OutOnce();
        _timer.StartTimer();
    }

    public bool IsTimeOut()
    {
        return _timer.TimeOut(_deltaTime);
    }

}
