/*
 * Provides an abstract base component for game scenes, with helper classes for sprites, a result
 * panel, a scene registry and a shared UI panel. A subclass starts everything by calling
 * RegGameScene. That call sets up the SDK managers, registers the scene with the StartScene
 * singleton, loads and saves the player settings and login counts, fills the language table,
 * applies texts and sprites, loads sound clips, and finally calls OnGameStart. Player data is kept
 * in PlayerPrefs under short keys, with in-memory copies in playerSetting and playerSignIn that
 * each setter writes back at once. A finished game reaches OnShowGameResult, which opens
 * CGameResultUI; that panel counts down in Update and closes itself, reporting the result through
 * NotifyGameResultToAPP.
 */
using System;
using System.Text;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

#region 公共工具类
/// <summary>
/// RegGameScene is protected, so a subclass passes itself in to start the shared setup. The virtual
/// hooks (OnGameStart, InitPlayerSetting, GetLoginDayData, CreateAwardsList, UpdateAtZeroClock,
/// UpdateWeeklyAtZeroClock, SetHeadImgPos) are where game-specific behaviour plugs in.
/// </summary>
public abstract class GameScene : MonoBehaviour
{
    #region 一般Proto属性
    /// <summary>
    ///  //0：游戏未初始化 1：游戏中 2：游戏结束
    /// </summary>
    protected int m_roomState;

    /// <summary>
    /// 竖屏游戏使用竖屏UI
    /// </summary>
    protected bool bVerticalScreen = true;
    /// <summary>
    /// 本方是否为红方，红色需要翻转棋牌
    /// </summary>
    public bool selfIsRed = true;
    /// <summary>
    /// 游戏结算后几秒开始，替代服务器推送的时间
    /// </summary>
    public int showResultSecond = 3;

    /// <summary>
    /// Being static, this is shared by every GameScene instance. It is set by OnGameStart and
    /// nothing here clears it again.
    /// </summary>
    public static bool bInit;
    private bool bSendResult;

    /// <summary>
    /// 延时后开局
    /// </summary>
    protected float delayStartTime = 1f;
    #endregion

    public Canvas canvas;
    /// <summary>
    /// OnShowGameResult only logs and returns while this is unassigned.
    /// </summary>
    public CGameResultUI resultUI;

    /// <summary>
    ///   A.I.
    /// </summary>
    protected GameObject robot;
    private bool bSuccessfulView;
    private bool bCallToActionClicked;
    public enum LanguageType
    {
        Chinese,//中文
        English
    }
    /// <summary>
    /// 当前使用的显示语言
    /// </summary>
    public LanguageType langType;
    /// <summary>
    /// 文字ID，SLangText和SLangImg结构
    /// </summary>
    public Dictionary<string, SLangText> strDic = new Dictionary<string, SLangText>();
    /// <summary>
    /// 文本
    /// </summary>
    public SLangText[] languageTexts = new SLangText[0];
    /// <summary>
    /// 图片
    /// </summary>
    public SLangImg[] languageImgs = new SLangImg[0];
    /// <summary>
    /// 获胜提示
    /// </summary>
    public string[] WinTips;
    /// <summary>
    /// 失败提示
    /// </summary>
    public string[] LoseTips;
    /// <summary>
    /// 普通提示
    /// </summary>
    public string[] CommonTips;


    #region 多语言
    /// <summary>
    /// 根据Key获取当前语言的文字
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public string text(string key)
    {
        // A missing key or an unlisted language returns the key itself, so the screen shows the
        // raw key instead of throwing.
        if (strDic.ContainsKey(key))
        {
            switch (langType)
            {
                case LanguageType.Chinese:
                    return strDic[key].chi;
                case LanguageType.English:
                    return strDic[key].eng;
                default:
                    Debug.Log(string.Format("Key值:{0} 没有找到对应的语言", key));
                    return key;
            }
        }
        Debug.Log(string.Format("没有找到Key值:{0}", key));
        return key;
    }

    /// <summary>
    /// Links one key to its Chinese and English strings and to every Text component that shows
    /// them. SetText writes the chosen string to each of those components, and any language other
    /// than Chinese gets the English string.
    /// </summary>
    [Serializable]
    public struct SLangText
    {
        public string key;
        public string chi;//中文
        public string eng;//英文
        public Text[] text;
        public void SetText(LanguageType languageType)
        {
            switch (languageType)
            {
                case LanguageType.Chinese:
                    {
                        Text[] array = this.text;
                        for (int i = 0; i < array.Length; i++)
                        {
                            Text text = array[i];
                            text.text = this.chi;
                        }
                        break;
                    }
                case LanguageType.English:
                    {
                        Text[] array = this.text;
                        for (int i = 0; i < array.Length; i++)
                        {
                            Text text = array[i];
                            text.text = this.eng;
                        }
                        break;
                    }
                default:
                    {
                        Text[] array = this.text;
                        for (int i = 0; i < array.Length; i++)
                        {
                            Text text = array[i];
                            text.text = this.eng;
                        }
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Links one key to a Chinese and an English sprite name for a single Image. SetTextSprite
    /// looks the sprite up through GUtil using a number taken from the scene's folder name.
    /// </summary>
    [Serializable]
    public struct SLangImg
    {
        public string key;
        public string chiSpriteName;//中文
        public string engSpriteName;//英文
        public Image img;
        public void SetTextSprite(LanguageType languageType)
        {
            int pathNum = -1;
            // The second-to-last path segment is the folder holding the scene file. For
            // Assets/Game3/Main.unity that is Game3; removing its first four characters leaves 3,
            // so pathNum becomes 3. If the rest is not a number, TryParse sets pathNum to 0.
            string[] splitPath = SceneManager.GetActiveScene().path.Split('/');
            int.TryParse(splitPath[splitPath.Length - 2].Remove(0, "Game".Length), out pathNum);

            switch (languageType)
            {
                case LanguageType.Chinese:
                    {
                        // With one argument, C# prefers the overload that has no optional
                        // parameter, so the -1 case loads from the cached Image atlas. With a
                        // number, the call goes to the two-parameter overload.
                        this.img.sprite = pathNum == -1 ? GUtil.GetSprite(chiSpriteName) : GUtil.GetSprite(chiSpriteName, pathNum);
                        break;
                    }
                case LanguageType.English:
                    {
                        this.img.sprite = pathNum == -1 ? GUtil.GetSprite(engSpriteName) : GUtil.GetSprite(engSpriteName, pathNum);
                        break;
                    }
                default:
                    {
                        this.img.sprite = pathNum == -1 ? GUtil.GetSprite(engSpriteName) : GUtil.GetSprite(engSpriteName, pathNum);
                        break;
                    }
            }
        }
    }
    #endregion

    #region 提示
    public enum ETIPS_TYPE
    {
        WIN,
        LOSE,
        COMMON
    }
    /// <summary>
    /// Draws uniformly from the win or lose tips plus, if withCommon is set, the common tips,
    /// treated as one pool. For example, with 2 win tips and 3 common tips, Random.Range(0, 5)
    /// gives 0 to 4: indexes 0 and 1 pick a win tip, and 2 to 4 pick CommonTips[ind - 2]. An empty
    /// pool returns an empty string. COMMON ignores withCommon.
    /// </summary>
    public string GetTipsString(ETIPS_TYPE type, bool withCommon = true)
    {
        int count = 0;
        int ind = 0;
        switch (type)
        {
            case ETIPS_TYPE.WIN:
                count = WinTips.Length + (withCommon ? CommonTips.Length : 0);
                if (count <= 0)
                {
                    return "";
                }
                ind = UnityEngine.Random.Range(0, count);
                if (ind >= WinTips.Length)
                {
                    return CommonTips[ind - WinTips.Length];
                }
                return WinTips[ind];
            case ETIPS_TYPE.LOSE:
                count = LoseTips.Length + (withCommon ? CommonTips.Length : 0);
                if (count <= 0)
                {
                    return "";
                }
                ind = UnityEngine.Random.Range(0, count);
                if (ind >= LoseTips.Length)
                {
                    return CommonTips[ind - LoseTips.Length];
                }
                return LoseTips[ind];
            case ETIPS_TYPE.COMMON:
                if (CommonTips.Length <= 0)
                {
                    return "";
                }
                ind = UnityEngine.Random.Range(0, CommonTips.Length);
                return CommonTips[ind];
            default:
                return "";
        }
    }
    #endregion

    #region 玩家设置
    /// <summary>
    /// Stored as JSON under the key PS by SetPlayerSetting and read back by GetPlayerSetting.
    /// </summary>
    [Serializable]
    protected class CPlayerSetting
    {
        public bool bMute = false;//是否静音
        public bool bVibrate = true; //是否震动
        public string sName = "Player";//昵称      
        public int iRoleIconIndex = 0;//使用的角色头像索引
        public int iWatchVideoADCount = 0;//看了多少次视频广告
        public DateTime lastLoginTime = DateTime.MinValue;//mark下最后一次登录时间
        //累计登陆
        public int iContinuousLogin = 0;//连续登陆天数
        public int iCumulativeLogin = 0;//累计登录
        //累计分、局数
        public int iCumScore = 0;//累计得分
        public int iCumPlayCount = 0;//累计局数
    }

    /// <summary>
    /// Stays null until GetPlayerSetting first runs. Until then SetMute, SetVibrate, SetName and
    /// SetRoleIconIndex return false without saving.
    /// </summary>
    private CPlayerSetting playerSetting = null;
    private const string PLAYER_SETTING_KEY = "PS";
    /// <summary>
    /// Replaces the in-memory object with the stored copy on every call. When nothing is stored
    /// yet, it keeps the current object or a new one with default values. This is safe only because
    /// every setter saves immediately.
    /// </summary>
    private void GetPlayerSetting()
    {
        if (playerSetting == null)
        {
            playerSetting = new CPlayerSetting();
        }

        if (PlayerPrefs.HasKey(PLAYER_SETTING_KEY))
        {
            string jsonStr = PlayerPrefs.GetString(PLAYER_SETTING_KEY);
            // The time follows the last '#', since the nickname in the JSON may hold '#' itself.
            int cut = jsonStr.LastIndexOf('#');
            string[] splitStr = cut < 0 ? new string[] { jsonStr } : new string[] { jsonStr.Substring(0, cut), jsonStr.Substring(cut + 1) };
            playerSetting = JsonUtility.FromJson<CPlayerSetting>(splitStr[0]);
            if (splitStr.Length > 1)
            {
                playerSetting.lastLoginTime = Convert.ToDateTime(splitStr[1], CultureInfo.InvariantCulture);
            }
        }
    }
    private void SetPlayerSetting()
    {
        if (playerSetting == null)
        {
            return;
        }

        // The last-login time is appended after a '#' because JsonUtility does not serialize
        // DateTime fields; GetPlayerSetting splits on the last '#' and parses the tail back with
        // Convert.ToDateTime, both in the invariant culture so a change of device locale reads it the same.
        string jsonStr = JsonUtility.ToJson(playerSetting) + '#' + playerSetting.lastLoginTime.ToString(CultureInfo.InvariantCulture);
        PlayerPrefs.SetString(PLAYER_SETTING_KEY, jsonStr);
    }
    protected virtual void InitPlayerSetting(CPlayerSetting setting)
    {
    }

    /// <summary>
    /// Saves the flag first, then applies it to the sound manager if one exists. RegGameScene
    /// applies the saved flag again once the manager has been created.
    /// </summary>
    public bool SetMute(bool mute)
    {
        if (playerSetting == null)
        {
            return false;
        }

        playerSetting.bMute = mute;
        SetPlayerSetting();

        if (SoundManger.Inst())
        {
            SoundManger.Inst().SetMute(mute);
        }
        return true;
    }
    public bool SetVibrate(bool vibrate)
    {
        if (playerSetting == null)
        {
            return false;
        }

        playerSetting.bVibrate = vibrate;
        SetPlayerSetting();

        return true;
    }
    /// <summary>
    /// Reloads from PlayerPrefs before reading. This creates the settings object if needed, so this
    /// getter works even before registration.
    /// </summary>
    public bool GetVibrateState()
    {
        GetPlayerSetting();
        return playerSetting.bVibrate;
    }

    public bool GetMute()
    {
        GetPlayerSetting();
        return playerSetting.bMute;
    }
    public bool SetName(string name)
    {
        if (playerSetting == null)
        {
            return false;
        }

        playerSetting.sName = name;
        SetPlayerSetting();

        return true;
    }
    public bool SetRoleIconIndex(int roleIndex)
    {
        if (playerSetting == null)
        {
            return false;
        }

        playerSetting.iRoleIconIndex = roleIndex;
        SetPlayerSetting();

        return true;
    }
    public int GetWatchVideoADCount()
    {
        GetPlayerSetting();
        return playerSetting.iWatchVideoADCount;
    }

    /// <summary>
    /// Expects playerSetting to be loaded already; RegGameScene calls GetPlayerSetting just before
    /// this. On a first run lastLoginTime is DateTime.MinValue, so both counts come out as 1.
    /// </summary>
    private void SetLoginDays()
    {
        // The continuous count grows only when today is exactly the day after the last login, and
        // a second launch on the same day leaves it as it is. For example, with a last login on the
        // 4th, a launch on the 5th raises it, one on the 4th keeps it, and one on the 7th sets it to 1.
        if (DateTime.Today == playerSetting.lastLoginTime.Date.AddDays(1))
        {
            playerSetting.iContinuousLogin += 1;
        }
        else if (DateTime.Today != playerSetting.lastLoginTime.Date)
        {
            playerSetting.iContinuousLogin = 1;
        }

        // The cumulative count rises at most once per calendar day: only when today is at least
        // one day after the date of the last login, however many days were skipped.
        if (DateTime.Today >= playerSetting.lastLoginTime.Date.AddDays(1))
        {
            playerSetting.iCumulativeLogin += 1;
        }

        // The subclass hook receives the updated counts before lastLoginTime is moved to now.
        GetLoginDayData(playerSetting.iContinuousLogin, playerSetting.iCumulativeLogin);

        // Storing the current time means any later launch on the same day falls into the
        // unchanged-streak case.
        playerSetting.lastLoginTime = DateTime.Now;
        SetPlayerSetting();
    }
    #endregion

    #region 登陆天数
    /// <summary>
    /// After SetLoginDays has stored today's time, this returns false for the rest of the day.
    /// </summary>
    public bool IsFirstLoginToday()
    {
        GetPlayerSetting();
        return DateTime.Today >= playerSetting.lastLoginTime.Date.AddDays(1);
    }
    public virtual void GetLoginDayData(int iContinuousLogin, int iCumulativeLogin)
    {
    }
    #endregion

    #region 累计得分与盘数
    /// <summary>
    /// 存储累计得分
    /// </summary>
    /// <param name="score"></param>
    /// <returns></returns>
    public int SetCumulativeScore(int score)
    {
        GetPlayerSetting();

        playerSetting.iCumScore += score;
        SetPlayerSetting();

        return playerSetting.iCumScore;
    }
    /// <summary>
    /// 存储累计盘数
    /// </summary>
    /// <returns></returns>
    public int SetCumulativePlayCount()
    {
        GetPlayerSetting();

        playerSetting.iCumPlayCount += 1;
        SetPlayerSetting();

        return playerSetting.iCumPlayCount;
    }
    #endregion

    #region 签到
    [Serializable]
    public class CSignInAward
    {
        public int type;//0表示现金
        public int num;
    }
    /// <summary>
    /// Holds the current sign-in cycle: its award list, how many of its days are signed, and
    /// whether today is already signed.
    /// </summary>
    [Serializable]
    public class CSignInInfo
    {
        public string lastSignInStr;
        /// <summary>
        /// The time is kept as a string because JsonUtility cannot serialize DateTime; the property
        /// converts with the invariant culture in both directions, so a change of device locale reads it the same.
        /// </summary>
        public DateTime LastSignInTime
        {
            get
            {
                return Convert.ToDateTime(lastSignInStr, CultureInfo.InvariantCulture);
            }
            set
            {
                this.lastSignInStr = value.ToString(CultureInfo.InvariantCulture);
            }
        }
        public List<CSignInAward> awardList;
        public int iSignedDays;//已签到天数
        public bool bSignToday = false;
        /// <summary>
        /// Starting the last sign-in at DateTime.MinValue makes the first GetSignIn treat today as
        /// a new day.
        /// </summary>
        public CSignInInfo()
        {
            DateTime dateTime = DateTime.MinValue;
            lastSignInStr = dateTime.ToString(CultureInfo.InvariantCulture);
        }
    }
    /// <summary>
    /// Null until GetSignIn runs. SignIn reads it directly, so GetSignIn has to be called first.
    /// </summary>
    private CSignInInfo playerSignIn = null;
    private const string PLAYER_SIGN_IN_KEY = "SI7";//存储当前一周签到信息
    private const string PLAYER_SIGN_IN_SUM_KEY = "SIS";//存储总签到天数

    /// <summary>
    /// Reloads from the SI7 key on every call. A fresh object is used when nothing is stored or
    /// when parsing yields null.
    /// </summary>
    private void GetSignInInfo()
    {
        if (PlayerPrefs.HasKey(PLAYER_SIGN_IN_KEY))
        {
            string jsonStr = PlayerPrefs.GetString(PLAYER_SIGN_IN_KEY);
            playerSignIn = JsonUtility.FromJson<CSignInInfo>(jsonStr);
        }

        if (playerSignIn == null)
        {
            playerSignIn = new CSignInInfo();
        }
    }
    private void SetSignInInfo()
    {
        if (playerSignIn == null)
        {
            return;
        }
        string jsonStr = JsonUtility.ToJson(playerSignIn);
        PlayerPrefs.SetString(PLAYER_SIGN_IN_KEY, jsonStr);
    }
    /// <summary>
    /// 获取总签到天数
    /// </summary>
    /// <returns></returns>
    public int GetSignInDaysTotal()
    {
        if (PlayerPrefs.HasKey(PLAYER_SIGN_IN_SUM_KEY))
        {
            return PlayerPrefs.GetInt(PLAYER_SIGN_IN_SUM_KEY);
        }
        PlayerPrefs.SetInt(PLAYER_SIGN_IN_SUM_KEY, 0);
        return 0;
    }
    /// <summary>
    /// 获取签到信息
    /// </summary>
    /// <returns></returns>
    public CSignInInfo GetSignIn()
    {
        GetSignInInfo();
        bool needNewList = true;
        if (playerSignIn.awardList != null && playerSignIn.awardList.Count >= 1)
        {
            //新的一天且连续签到达到上限时才重建奖励列表
            needNewList = DateTime.Today >= playerSignIn.LastSignInTime.Date.AddDays(1)
                && playerSignIn.iSignedDays >= playerSignIn.awardList.Count;
        }

        if (needNewList)
        {
            // The argument is computed before the reset below, so a first run passes 0 + 1 = 1.
            playerSignIn.awardList = CreateAwardsList(playerSignIn.iSignedDays + 1);
            playerSignIn.iSignedDays = 0;
            playerSignIn.bSignToday = false;//mark新的一天

            SetSignInInfo();
        }
        else
        {
            if (DateTime.Today >= playerSignIn.LastSignInTime.Date.AddDays(1))
            {
                playerSignIn.bSignToday = false;
                SetSignInInfo();
            }//mark新的一天，没有达成连续要求
        }

        return playerSignIn;
    }
    /// <summary>
    /// 执行签到
    /// </summary>
    /// <returns>返回今日签到的奖励</returns>
    public CSignInAward SignIn()
    {
        if (playerSignIn.bSignToday)
        {
            return null;
        }
        if (playerSignIn.iSignedDays < 0 || playerSignIn.iSignedDays >= playerSignIn.awardList.Count)
        {
            return null;
        }

        if (DateTime.Today >= playerSignIn.LastSignInTime.Date.AddDays(1))
        {
            playerSignIn.iSignedDays++;
            int signDays = GetSignInDaysTotal();
            PlayerPrefs.SetInt(PLAYER_SIGN_IN_SUM_KEY, ++signDays);
        }

        playerSignIn.bSignToday = true;
        playerSignIn.LastSignInTime = DateTime.Now;
        SetSignInInfo();

        return playerSignIn.awardList[playerSignIn.iSignedDays - 1];
    }
    /// <summary>
    /// Receives one more than the signed days of the cycle that is ending. The base version returns
    /// an empty list, which disables SignIn until a subclass overrides it.
    /// </summary>
    protected virtual List<CSignInAward> CreateAwardsList(int signedDays)
    {
        return new List<CSignInAward>();
    }
    #endregion

    #region 手机震动
    /// <summary>
    /// Android vibrator service handle, looked up once and reused on later calls.
    /// </summary>
    private AndroidJavaObject vebratorService;
    /// <summary>
    /// Reads playerSetting directly, so settings must be loaded first. Durations above 1000 ms are
    /// clamped to 1000. If no current activity is found, it returns without caching anything and
    /// tries the lookup again next time.
    /// </summary>
    public void Vibrate(ushort millisecond = 50)
    {
        if (!playerSetting.bVibrate)
        {
            return;
        }
        if (millisecond > 1000)
        {
            millisecond = 1000;
        }

        if (vebratorService == null)
        {
            //1. Unity has one activity: current activity and the Unity Context for java.  
            AndroidJavaObject objActivity = (new AndroidJavaClass("com.unity3d.player.UnityPlayer")).GetStatic<AndroidJavaObject>("currentActivity");
            if (objActivity == null)
            {
                return;
            }

            //2. Get the name of the vibrator service.  
            AndroidJavaClass jcContext = new AndroidJavaClass("android.content.Context");
            string sVibratorService = jcContext.GetStatic<string>("VIBRATOR_SERVICE");

            //3. Find handle on the android vebrator service.  
            vebratorService = objActivity.Call<AndroidJavaObject>("getSystemService", sVibratorService);
        }

        //4. Call the vibrate function on androind, passing millsec param  
        vebratorService.Call("vibrate", (long)millisecond);
    }
    #endregion

    #region 方块参观CD奖励
    private const string PLAYER_CD_AWARD_KEY = "CDA";
    /// <summary>
    /// Zero means no cooldown has been set up, in which case ClaimCDTimeAward always returns false.
    /// </summary>
    private uint AwardCDTime = 0;//奖励的CD时间
    private DateTime lastAwardTime = DateTime.MinValue;
    /// <summary>
    /// 外部调用初始化用，得到上次领奖时间
    /// </summary>
    /// <param name="cdSecond">这次赛事CD时间</param>
    protected void SetAwardCDTime(uint cdSecond)
    {
        AwardCDTime = cdSecond;
        if (PlayerPrefs.HasKey(PLAYER_CD_AWARD_KEY))
        {
            lastAwardTime = new DateTime(long.Parse(PlayerPrefs.GetString(PLAYER_CD_AWARD_KEY)));
        }
        else
        {
            lastAwardTime = DateTime.Now;
            PlayerPrefs.SetString(PLAYER_CD_AWARD_KEY, lastAwardTime.Ticks.ToString());
        }
    }
    /// <summary>
    /// Compares the stored tick count, not lastAwardTime, with now. Example: with a 600-second
    /// cooldown and a stored time of 10:00, a claim at 10:12 sees 720 seconds, returns true and
    /// stores 10:12 as the new start.
    /// </summary>
    public bool ClaimCDTimeAward()
    {
        if (!PlayerPrefs.HasKey(PLAYER_CD_AWARD_KEY))
        {
            return false;
        }
        if (AwardCDTime == 0)
        {
            return false;
        }

        long timeTicks = long.Parse(PlayerPrefs.GetString(PLAYER_CD_AWARD_KEY));
        DateTime dateTime = new DateTime(timeTicks);
        if ((DateTime.Now - dateTime).TotalSeconds >= AwardCDTime)
        {
            lastAwardTime = DateTime.Now;
            PlayerPrefs.SetString(PLAYER_CD_AWARD_KEY, lastAwardTime.Ticks.ToString());
            return true;
        }
        return false;
    }
    /// <summary>
    /// 返回离可以领奖还有多少时间
    /// </summary>
    /// <returns></returns>
    public TimeSpan GetNextAwardCD()
    {
        return lastAwardTime.AddSeconds(AwardCDTime) - DateTime.Now;
    }
    #endregion

    #region 日志重置
    /// <summary>
    /// Written whenever the app is paused, and read by the daily and weekly checks.
    /// </summary>
    private const string LAST_LOGOUT_TIME_KEY = "LAST_LOGOUT_TIME";
    /// <summary>
    /// 更新退出时间
    /// </summary>
    private void UpdateLogoutTime()
    {
        string logoutTime = DateTime.Now.Ticks.ToString();
        PlayerPrefs.SetString(LAST_LOGOUT_TIME_KEY, logoutTime);
        Debug.Log("程序退出时间(实际为程序暂停时间)：" + logoutTime);
    }

    /// <summary>
    /// Returns true when no pause time has ever been stored. Otherwise it compares day, month and
    /// year separately. For example, a last time of 31 January and a current date of 1 February
    /// fail the day test (1 &gt; 31) but pass the month test (2 &gt; 1), so it returns true.
    /// </summary>
    protected bool CheckDailyUpdate()
    {
        if (!PlayerPrefs.HasKey(LAST_LOGOUT_TIME_KEY))
        {
            Debug.Log("没有过退出信息，不用更新每日数据");
            return true;
        }

        long logoutTime = long.Parse(PlayerPrefs.GetString(LAST_LOGOUT_TIME_KEY));
        DateTime lastLoginDate = new DateTime(logoutTime);
        DateTime nowDate = DateTime.Now;

        if (nowDate.Day > lastLoginDate.Day ||
            nowDate.Month > lastLoginDate.Month ||
            nowDate.Year > lastLoginDate.Year)
        {
            Debug.Log("需要更新每日数据");
            return true;
        }
        Debug.Log("不用更新每日数据");
        return false;
    }

    /// <summary>
    /// True when the stored pause time and now fall in different seven-day blocks as numbered by
    /// GetWeekOfYear; false within the same Monday-to-Sunday week.
    /// </summary>
    protected bool CheckWeeklyUpdate()
    {
        if (!PlayerPrefs.HasKey(LAST_LOGOUT_TIME_KEY))
        {
            Debug.Log("没有过退出信息，不用更新每周数据");
            return true;
        }

        long logoutTime = long.Parse(PlayerPrefs.GetString(LAST_LOGOUT_TIME_KEY));
        DateTime lastLoginDate = new DateTime(logoutTime);
        DateTime nowDate = DateTime.Now;

        if (GetWeekOfYear(nowDate) != GetWeekOfYear(lastLoginDate))
        {
            Debug.Log("需要更新每周数据");
            return true;
        }

        Debug.Log("不用更新每周数据");
        return false;
    }

    private int GetWeekOfYear(DateTime dateTime)
    {
        // Weeks are counted from 1 January of year 1, a Monday, so a week that spans New Year keeps
        // one number and the same week of another year gets another.
        return (int)(dateTime.Date.Ticks / TimeSpan.TicksPerDay / 7);
    }
    #endregion

    #region 每日凌晨统一重置
    /// <summary>
    /// Schedules one coroutine for the coming midnight. InvokeZeroClock does not schedule another,
    /// so each call covers a single midnight. Example: on Sunday at 23:00, the wait is 3600 seconds
    /// and the midnight falls on a Monday, so the weekly update runs too.
    /// </summary>
    protected void CheckZeroClockSpan()
    {
        DateTime now = DateTime.Now;
        DateTime zeroClock = new DateTime(now.Year, now.Month, now.Day).AddDays(1);
        TimeSpan ts = zeroClock - now;//计算剩余时间
        double waitSeconds = ts.TotalSeconds;
        Debug.Log(string.Format("距离零点更新还有{0}小时{1}分钟{2}秒，共计{3}秒", ts.Hours, ts.Minutes, ts.Seconds, ts.TotalSeconds));
        if (waitSeconds > 0)
        {
            bUpdateWeekly = zeroClock.DayOfWeek == DayOfWeek.Monday;
            StartCoroutine(InvokeZeroClock(zeroClock, (float)waitSeconds));
        }
    }
    /// <summary>
    /// Set just before the coroutine starts and read when it wakes, so it belongs to the midnight
    /// most recently scheduled.
    /// </summary>
    private bool bUpdateWeekly;
    private IEnumerator InvokeZeroClock(DateTime dateTime, float waitSeconds)
    {
        // WaitForSeconds follows Time.timeScale, so a changed time scale shifts when the midnight
        // update fires.
        yield return new WaitForSeconds(waitSeconds);
        UpdateAtZeroClock(dateTime);
        if (bUpdateWeekly)
        {
            UpdateWeeklyAtZeroClock();
        }
    }
    protected virtual void UpdateAtZeroClock(DateTime dateTime)
    {
        Debug.Log("每日数据零点更新");
    }
    /// <summary>
    /// 与DateTime.DayOfWeek == System.DayOfWeek.Monday时触发
    /// </summary>
    protected virtual void UpdateWeeklyAtZeroClock()
    {
        Debug.Log("周数据零点更新");
    }
    #endregion

    #region 屏幕抖动
    private CameraShake cameraShake;
    /// <summary>
    /// Adds a CameraShake to this object on first use and reuses it afterwards. Strength grows
    /// linearly: intensity 2 gives a distance of 0.02 and a rotation of 0.02 on each axis.
    /// </summary>
    public void ShakeCam(int intensity = 1)
    {
        if (cameraShake == null)
        {
            cameraShake = gameObject.AddComponent<CameraShake>();
        }
        cameraShake.distance = 0.01f * intensity;
        cameraShake.rotationAmount = Vector3.one * 0.01f * intensity;
        cameraShake.DoShake();
    }
    #endregion

    #region 刘海屏高度,底部导航栏高度

    /// <summary>
    /// 获取刘海屏高度(Android)
    /// </summary>
    /// <returns></returns>
    public int GetCutoutHeight()
    {
        return 0;
    }

    /// <summary>
    /// 获取虚拟home键的高度(Android)
    /// </summary>
    /// <returns></returns>
    public int GetVirtualHomeButtonHeight()
    {
        return 0;
    }
    #endregion

    #region 整款游戏启动函数
    /// <summary>
    /// The order matters. GetPlayerSetting must come before InitPlayerSetting and SetLoginDays,
    /// which use playerSetting. The SoundManger must exist before SetMute below. strDic must be
    /// filled before anything calls text(). OnGameStart runs last, once everything is ready.
    /// </summary>
    protected void RegGameScene(GameScene scene)
    {
        SDK_GA_Manager.Inst.Init();

        //游戏场景启动
        if (StartScene.Inst() != null)
        {
            StartScene.Inst().m_gameScene = scene;
        }

        //检查和加载声音 
        new GameObject().AddComponent<SoundManger>();

        GetPlayerSetting();
        InitPlayerSetting(playerSetting);
        SetLoginDays();

        SDK_AD_Manager.Inst.Init();

        //加载多语言
        strDic.Clear();
        foreach (var temp in languageTexts)
        {
            // Dictionary.Add throws on a repeated key, so every key in languageTexts must be
            // unique.
            this.strDic.Add(temp.key, temp);
        }
        for (int i = 0; i < languageTexts.Length; i++)
        {
            languageTexts[i].SetText(langType);
        }
        for (int i = 0; i < languageImgs.Length; i++)
        {
            languageImgs[i].SetTextSprite(langType);
        }

        //设置音乐
        SoundManger.Inst().SetMute(playerSetting.bMute);
        LoadSounds();

        OnGameStart();
    }

    /// <summary>
    /// Example: a clip named sound_g_jump is registered under jump, the part after the last
    /// underscore. Only clips whose names start with sound_g are loaded. The Sound object is then
    /// destroyed, so a later call finds nothing to load.
    /// </summary>
    protected void LoadSounds()
    {
        GameObject soundObj = GameObject.Find("Sound");
        if (soundObj != null)
        {
            AudioSource[] audios = soundObj.GetComponentsInChildren<AudioSource>();
            foreach (var audio in audios)
            {
                if (audio.clip != null && audio.clip.name.StartsWith("sound_g"))
                {
                    SoundManger.Inst().LoadSound(audio.clip.name.Substring(audio.clip.name.LastIndexOf("_") + 1), audio.clip);
                    Debug.Log("加载游戏音效：" + audio.clip.name);
                }
            }
            Destroy(soundObj);
        }
    }
    #endregion

    #region 客户端获取gamestate，方便getroom
    public int GetRoomState()
    {
        return m_roomState;
    }
    public void SetRoomState(int state)
    {
        m_roomState = state;
    }
    #endregion

    #region 服务器还是A.I交互
    /// <summary>
    ///  通知客户端大厅游戏结束 结果 true 胜利  false 失败 和棋中途退出 和棋
    ///  1 胜利
    ///  0 失败
    ///  2 中途退出
    ///  3 和棋 
    ///  4 刷新比赛成绩
    /// </summary>
    /// <param name="result"></param>
    public static void NotifyGameResultToAPP(int result)
    {
    }


    /// <summary>
    /// 游戏规则
    /// </summary>
    /// <returns></returns>
    public virtual string GetRuleString()
    {
        return "";
    }
    #endregion

    #region 服务器和客户端交互
    /// <summary>
    /// 处理心跳，重连类通用数据包
    /// </summary>
    /// <param name="msg"></param>
    public virtual void OnCommonMsg(MsgPacket msg)
    {

    }
    /// <summary>
    /// 获得房间中所有数据
    /// </summary>
    /// <param name="msg"></param>
    public virtual void InitMaster(MsgPacket msg)
    {

    }

    /// <summary>
    /// 非本人游戏数据
    /// </summary>
    /// <param name="msg"></param>
    public virtual void OnRecieveGameData(MsgPacket msg)
    {
    }
    /// <summary>
    /// 玩家和观察者进入界面
    /// </summary>
    /// <param name="msg"></param>
    public virtual void OnPlayerIn(MsgPacket msg)
    {
    }
    #endregion

    #region C# 旧函数
    /// <summary>
    /// The robot path goes through the scene registered with StartScene, not necessarily this
    /// instance. It shows the result before moving to the game-over state. Any other game goes to
    /// NotifyGameResultToServer.
    /// </summary>
    public void NotifyGameResult(bool isRobot, int result)
    {//这个函数的参数顺序和其他的不一样
        if (isRobot)
        {
            if (StartScene.Inst().m_gameScene != null)
            {
                StartScene.Inst().m_gameScene.OnShowGameResult(result);
                StartScene.Inst().m_gameScene.OnGameOver();
            }
        }
        else
        {
            NotifyGameResultToServer(result);
        }
    }
    public void NotifyGameResult(bool isRobot, int result, float delayTime)
    {
    }
    public void NotifyGameResultToServer(int result)
    {
    }
    public void OnStartCD()
    {
    }
    /// <summary>
    /// An override that skips this base call leaves the room state and bInit unset and skips the
    /// head-position hook.
    /// </summary>
    public virtual void OnGameStart()
    {
        SetHeadImgPos();
        m_roomState = 1;
        bInit = true;
        Debug.Log("OnGameStart");
    }
    /// <summary>
    /// 开始时决定哪方先手
    /// </summary>
    /// <param name="selfTurn"></param>
    protected void FirstRoundTips(bool selfTurn, float delayTime)
    {
    }
    public virtual void OnGameOver()
    {
        m_roomState = 2;
        bSendResult = false;
        Debug.Log("OnGameOver");
    }
    #endregion

    #region 结算
    /// <summary>
    /// Passes selfIsRed and showResultSecond through to the panel, which then counts down and
    /// closes on its own.
    /// </summary>
    public void OnShowGameResult(int gameResult)
    {
        if (resultUI == null)
        {
            Debug.Log("没有给结算UI变量赋值");
            return;
        }
        resultUI.Show(selfIsRed, gameResult, showResultSecond);
    }

    protected virtual void SetHeadImgPos()
    {

    }
    #endregion

    #region 重开
    /// <summary>
    /// 部分没有重开就点了空气墙的情况
    /// 游戏内状态重置，同场重开不会触发这个
    /// </summary>
    public virtual void OnGameReset()
    {
    }
    #endregion

    #region 系统函数
    private bool justPlayVideo = true;
    /// <summary>
    /// Records the time on pausing only, for CheckDailyUpdate and CheckWeeklyUpdate to read. Both
    /// pausing and resuming are forwarded to the ad manager.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("响应程序暂停：" + pauseStatus);
        if (pauseStatus)
        {//进入暂停状态
            UpdateLogoutTime();//更新进入暂停状态的时间，实际为退出时间
        }

        SDK_AD_Manager.Inst.OnApplicationPause(pauseStatus);
    }

    /// <summary>
    /// CancelInvoke drops any banner still pending from DelayShowBanner, and StopAllCoroutines
    /// drops a pending midnight update.
    /// </summary>
    private void OnApplicationQuit()
    {
        SDK_GA_Manager.Inst.OnDestroy();
        CancelInvoke();
        StopAllCoroutines();

        SDK_AD_Manager.Inst.Destroy();
    }
    #endregion

    #region 播放奖励广告回调
    /// <summary>
    /// Only a successful view increases the saved count. This reads playerSetting directly, so
    /// settings must be loaded before an ad can finish.
    /// </summary>
    public virtual void VideoAdDone(bool isSuccessfulView, bool isCallToActionClicked)
    {
        Debug.LogFormat("视频广告播放完毕 isSuccessfulView:{0} isCallToActionClicked:{1}",
            isSuccessfulView, isCallToActionClicked);
        if (isSuccessfulView)
        {
            playerSetting.iWatchVideoADCount++;
            SetPlayerSetting();
        }
    }
    #endregion

    #region 辅助接口
    /// <summary>
    /// Invoke finds the method by its name string, so renaming ShowBannerFunc would silently stop
    /// the banner from loading.
    /// </summary>
    public void DelayShowBanner(float seconds)
    {
        Invoke("ShowBannerFunc", seconds);
    }

    void ShowBannerFunc()
    {
        SDK_AD_Manager.Inst.LoadBannerAD();
    }

    /// <summary>
    /// Lets code that is not a MonoBehaviour run coroutines on this object; they stop when this
    /// object's coroutines are stopped.
    /// </summary>
    public void StartCoroutineProxy(IEnumerator routine)
    {
        StartCoroutine(routine);
    }
    #endregion

    #region F&X SDK 接口
    /// <summary>
    /// start the application
    /// </summary>
    public void FX_StartApp()
    {
        // The FX_ and GA_ methods here only write to the Unity log.
        Debug.Log("Start App");
    }

    /// <summary>
    /// wanna play again by watching a video AD
    /// </summary>
    public void FX_RebornByWatchVideo()
    {
        Debug.Log("Reborn By Video");
    }

    /// <summary>
    /// wanna play again by spend your virtual currency
    /// </summary>
    public void FX_RebornByVirtualCurrency()
    {
        Debug.Log("Reborn By Currency");
    }

    /// <summary>
    /// when you achieve a certain level, call it
    /// </summary>
    public void FX_LevelAchieved(int level)
    {
        Debug.Log("Level Achieved");
    }

    /// <summary>
    /// log click reward/rewarded video
    /// </summary>
    public void FX_ClickRewardVideo()
    {
        Debug.Log("Click Video");
    }

    /// <summary>
    /// log click normal/second lifetime/interstitial ad
    /// </summary>
    public void FX_ClickInterstitialAd()
    {
        Debug.Log("Click Interstitial");
    }
    #endregion

    #region Game Analytics SDK
    /// <summary>
    /// finish a game
    /// </summary>
    /// <param name="level">level you achived</param>
    public void GA_HighestLevel(int level)
    {
        Debug.Log("Highest Level: " + level);
    }

    /// <summary>
    /// finish a game
    /// </summary>
    /// <param name="score">highest score this play</param>
    public void GA_HighestScore(int score)
    {
        Debug.Log("Highest Score: " + score);
    }

    /// <summary>
    /// 统计玩家选择关卡的进度事件，主要是统计卡关的状况
    /// 
    /// 如果有选择关卡
    /// </summary>
    /// <param name="level"></param>
    public void GA_LevelStart(int level)
    {
        Debug.Log("Level Start: " + level);
    }

    /// <summary>
    /// 统计玩家选择关卡的进度事件，主要是统计卡关的状况
    /// 
    /// 如果有选择关卡
    /// </summary>
    /// <param name="level"></param>
    public void GA_LevelFail(int level, int score)
    {
        Debug.Log(string.Format("Level Fail: level-{0} score-{1}", level, score));
    }

    /// <summary>
    /// 统计玩家选择关卡的进度事件，主要是统计卡关的状况
    /// 
    /// 如果有选择关卡
    /// </summary>
    /// <param name="level"></param>
    public void GA_LevelComplete(int level, int score)
    {
        Debug.Log(string.Format("Level Complete: level-{0} score-{1}", level, score));
    }
    #endregion
}
#endregion

#region 通用工具GUtil
public class GUtil
{
    /// <summary>
    /// Cached after the first successful load. A failed load leaves it null, and the next call
    /// tries again.
    /// </summary>
    private static UnityEngine.U2D.SpriteAtlas sAtlas = null;
    public static Sprite GetSprite(string imageName)
    {
        if (sAtlas == null)
        {
            sAtlas = Resources.Load<UnityEngine.U2D.SpriteAtlas>("Image");
        }

        if (sAtlas != null)
        {
            return sAtlas.GetSprite(imageName);
        }
        return null;
    }

    /// <summary>
    /// 获取当前游戏的图纹资源，依照GameScene文件夹下的场景名，因为调用的差不多都在场景类里，所以用这个场景名
    /// </summary>
    /// <param name="imageName"></param>
    /// <returns></returns>
    public static Sprite GetSprite(string imageName, int gameFolderNum = -1)
    {
        string path = "";
        if (gameFolderNum == -1)
        {
            string[] gameFolder = System.IO.Directory.GetDirectories("Assets");
            bool isDirFounded = false;
            foreach (string dir in gameFolder)
            {
                string[] temp = dir.Split(new char[] { '\\' });
                if (temp[temp.Length - 1].StartsWith("Game"))
                {
                    path = string.Format("Assets/{0}/Res/Image.spriteatlas", temp[temp.Length - 1]);
                    isDirFounded = true;
                    break;
                }
            }
            if (!isDirFounded)
            {
                return null;
            }
        }
        else
        {
            path = string.Format("Image", gameFolderNum);
        }
        UnityEngine.U2D.SpriteAtlas atlas = Resources.Load<UnityEngine.U2D.SpriteAtlas>(path);

        if (atlas != null)
        {
            return atlas.GetSprite(imageName);
        }
        return null;
    }

    /// <summary>
    /// 网络是否连接上。false时，需要弹提示。
    /// </summary>
    public static bool IsNetworkConnected()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
#endregion

#region 游戏结算面板
/// <summary>
/// Show enables the component and starts the timer. Update then counts down each frame and calls
/// Close at zero, which hides the root, reports the result and disables the component, so Update
/// stops until the next Show.
/// </summary>
public class CGameResultUI : MonoBehaviour
{
    public GameObject m_rootObj;
    /// <summary>
    /// 头像
    /// </summary>
    public Image leftHeadIcon;
    public Image rightHeadIcon;
    /// <summary>
    /// 头像框
    /// </summary>
    public Image leftHeadFrame;
    public Image rightHeadFrame;

    /// <summary>
    /// 倒计时
    /// </summary>
    private CTimer m_cdTimer = new CTimer();
    /// <summary>
    /// 结算倒计时时间：注意，关闭时间为结果推送时间+延迟时间+倒计时时间
    /// </summary>
    private int m_cdTime = 3;
    /// <summary>
    /// 结束类型1：1 = 你赢、2=输、3=和局、4=有玩家离开游戏，其他的自己定义
    /// </summary>
    private int m_gameResult;

    /// <summary>
    /// Returns early, changing nothing, if the root or any head image is unassigned. The first use
    /// of CCommonUI.Inst here also instantiates the shared UI window. The two frame sprites swap
    /// sides depending on selfIsRed.
    /// </summary>
    public virtual void Show(bool selfIsRed, int gameResult, int cdTime)
    {
        if (this.m_rootObj == null)
        {
            Debug.Log("UI根对象为空");
            return;
        }
        if (this.leftHeadIcon == null || this.rightHeadIcon == null || this.leftHeadFrame == null || this.rightHeadFrame == null)
        {
            Debug.Log("头像对象为空");
            return;
        }
        this.leftHeadIcon.sprite = CCommonUI.Inst().GetHeadIcon(true);
        this.rightHeadIcon.sprite = CCommonUI.Inst().GetHeadIcon(false);
        if (selfIsRed)
        {
            this.leftHeadFrame.sprite = Resources.Load<Sprite>("Image/common_9");
            this.rightHeadFrame.sprite = Resources.Load<Sprite>("Image/common_10");
        }
        else
        {
            this.leftHeadFrame.sprite = Resources.Load<Sprite>("Image/common_10");
            this.rightHeadFrame.sprite = Resources.Load<Sprite>("Image/common_9");
        }

        enabled = true;
        m_gameResult = gameResult;
        m_cdTime = cdTime;
        m_cdTimer.StartTimer();
        m_rootObj.SetActive(true);
    }

    protected virtual void Close()
    {
        m_rootObj.SetActive(false);
        // The result is passed on before it is reset.
        GameScene.NotifyGameResultToAPP(m_gameResult);
        m_gameResult = 0;
        m_cdTimer.StopTimer();
        enabled = false;
    }

    void Update()
    {
        // The cast applies to the milliseconds before the division. Example: with cdTime 3 and
        // 1800 ms elapsed, 1800 / 1000 = 1, leaving 2. At 3000 ms the result is 0 and the panel
        // closes. UpdateTime still receives 0 after Close.
        int time = m_cdTime - (int)m_cdTimer.GetTime_ms() / 1000;
        if (time <= 0)
        {
            time = 0;
            Close();
        }
        UpdateTime(time);
    }
    /// <summary>
    /// Override to show the remaining whole seconds; it is called every frame while the panel is
    /// enabled.
    /// </summary>
    protected virtual void UpdateTime(int remainingTime)
    {
    }
}
#endregion

#region startscene
/// <summary>
/// A lazily created plain-class singleton. RegGameScene stores the active scene in it, and
/// NotifyGameResult reads the scene back from it.
/// </summary>
public class StartScene
{
    private static StartScene self;
    public GameScene m_gameScene;
    public static StartScene Inst()
    {
        if (self == null)
        {
            self = new StartScene();
        }
        return self;
    }
    /// <summary>
    /// 是否和机器人对战
    /// </summary>
    public bool isRobotFight = true;
}
#endregion

#region 通用UI面板
//建立单例对象控制通用UI面板
public class CCommonUI
{
    private static CCommonUI _self = null;
    private Image vsImg = null;
    private RectTransform leftHead = null;
    private RectTransform rightHead = null;
    public static CCommonUI Inst()
    {
        if (_self == null)
        {
            _self = new CCommonUI();
        }
        return _self;
    }
    /// <summary>
    /// Needs a commonuiwindow prefab in Resources and an object named Canvas in the scene. Making
    /// the new window the last sibling draws it above the other children of that Canvas.
    /// </summary>
    private CCommonUI()
    {
        GameObject uiInst = GameObject.Instantiate(Resources.Load<GameObject>("commonuiwindow"), GameObject.Find("Canvas").transform);
        uiInst.transform.SetAsLastSibling();
        this.vsImg = UIExpand.Find<Image>(uiInst, "bg/top/bg/Image");

        this.leftHead = UIExpand.Find<RectTransform>(uiInst, "bg/top/left");
        this.rightHead = UIExpand.Find<RectTransform>(uiInst, "bg/top/right");
    }

    /// <summary>
    /// 调用每个游戏的设置（RP调整）
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    public void SetHeadImgPos(Vector2 left, Vector2 right, bool showVS)
    {
        this.vsImg.enabled = showVS;

        this.leftHead.anchoredPosition = left;
        this.rightHead.anchoredPosition = right;
    }
    /// <summary>
    /// 获取头像图
    /// </summary>
    /// <returns></returns>
    public Sprite GetHeadIcon(bool isSelf)
    {
        return null;
    }

    /// <summary>
    /// 只有红方黑方需要这个
    /// </summary>
    /// <param name="turnFirst"></param>
    public void SetHeadFrameColor(bool leftIsRed)
    {
    }
}
#endregion
