/*
 * Long-lived app root that relays Unity's Update, FixedUpdate and LateUpdate to static callbacks
 * that other code subscribes to. Its AppLaunch sets up the platform and initializes the subsystems
 * in a fixed order. When isLogError is set, log messages are also appended to an on-screen debug
 * panel, which pops up on errors.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ApplicationManager : MonoBehaviour
{
    private static ApplicationManager instance;
    public static ApplicationManager Instance
    {
        get
        {
            // Looks the instance up lazily in the loaded scenes on first access, so it stays null
            // if none exists yet.
            if (instance == null)
            {
                instance = FindObjectOfType<ApplicationManager>();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    #region 全局事件驱动


    /// <summary>
    /// These are static, so subscribers outlive scenes, but they are invoked only while this
    /// component is enabled and receiving its own updates.
    /// </summary>
    public static ApplicationCallBack s_Update;
    public static ApplicationCallBack s_LateUpdate;
    public static ApplicationCallBack s_FixedUpdate;
    #endregion
    /// <summary>
    /// 程序开始
    /// </summary>
    public void AppLaunch()
    {
        if (isLogError)
            Application.logMessageReceived += LogMessageReceived;

        // Keeps this object, and so the callback relays, alive across scene loads.
        DontDestroyOnLoad(gameObject);
        // -1 is Unity's never-sleep timeout.
        Screen.sleepTimeout = -1; //屏幕不休眠
        Application.runInBackground = true;
        Debug.unityLogger.logEnabled = logEnable;
        ResPath.Init();
        Timer.Init();
        InputManager.Init();
        UIManager.Init();
        ApplicationStatusManager.Init();
    }

    private void Update()
    {
        s_Update?.Invoke();
    }
    private void FixedUpdate()
    {
        s_FixedUpdate?.Invoke();
    }
    private void LateUpdate()
    {
        s_LateUpdate?.Invoke();
    }

    [Header("是否正常打印log信息")]
    public bool logEnable = true;
    [Header("是否引导")]
    public bool isGuide = true;
    [Header("是否打印错误输出信息")]
    public bool isLogError = false;

    private GameObject debugPanel;
    private Text debugText;

    private void OnDestroy()
    {
        if (isLogError)
            Application.logMessageReceived -= LogMessageReceived;
    }

    private void LogMessageReceived(string logValue, string stackTrace, LogType type)
    {
        if (debugPanel == null)
        {
            var prefab = Resources.Load<GameObject>("PanelDebug");
            if (prefab != null)
            {
                // The panel is built lazily on the first message, parented under the first UI
                // camera's pop-up layer, and starts hidden.
                debugPanel = Instantiate(prefab, UIManager.UILayerManager.UICameraList[0].m_PopUpLayerParent);
                debugText = debugPanel.transform.Find<Text>("Scroll View/Viewport/debugText");
                debugPanel.gameObject.SetActive(false);
            }
        }
        // Without the prefab there is no panel to write to.
        if (debugPanel == null)
        {
            return;
        }

        if (type == LogType.Error || type == LogType.Exception)
        {
            // Scrolls to the bottom (0 is the bottom for a vertical ScrollRect) and shows the
            // panel only for errors and exceptions. Other messages are appended without revealing
            // it.
            debugPanel.transform.Find<ScrollRect>("Scroll View").verticalNormalizedPosition = 0;
            debugText.text += $"<color=red>{logValue}\n{stackTrace}</color>";//修改颜色为红色
            debugPanel.SetActive(true);
        }
        else
        {
            debugText.text += $"{logValue}\n{stackTrace}";
        }
    }

    [Header("打开所有关卡")]
    public bool isUnlockAllLevel = false;
}
