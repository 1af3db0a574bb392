/*
 * Loads Unity scenes one at a time through a single static instance, which Init attaches to a
 * persistent GameObject. LoadScene records the previous scene, marks the current name as the
 * loading scene, opens PanelLoading and starts a coroutine. The coroutine polls LoadSceneAsync and
 * reports progress to the panel. When the load finishes, OnNextSceneLoaded updates the scene
 * names, closes the panel and invokes the caller's callback. Init must run before any other static
 * member, since they all dereference Inst.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneMgr : MonoBehaviour
{
    static SceneMgr Inst;
    System.Action m_onSceneLoaded;
    string m_strNextSceneName;
    string m_strCurSceneName;
    string m_strPreSceneName;
    bool m_bLoading;
    bool m_bDestroyAuto = true;
    const string m_strLoadSceneName = "LoadingScene";
    public static string s_strLoadedSceneName
    {
        get
        {
            // While a load is running, this returns the loading scene constant rather than the
            // target scene.
            return Inst.m_strCurSceneName;
        }
    }

    public static void Init(GameObject go)
    {
        // A second Init call is ignored, so the first GameObject keeps the only instance.
        if (null != Inst)
        {
            return;
        }
        Inst = go.AddComponent<SceneMgr>();
        DontDestroyOnLoad(Inst);

        Inst.m_strCurSceneName = SceneManager.GetActiveScene().name;
    }

    public static void LoadPreScene()
    {
        if (string.IsNullOrEmpty(Inst.m_strPreSceneName))
        {
            return;
        }

        LoadScene(Inst.m_strPreSceneName);
    }

    public static void LoadScene(string strLevelName)
    {
        Inst.LoadLevel(strLevelName, null);
    }

    public static void LoadScene(string strLevelName, System.Action onSecenLoaded)
    {
        Inst.LoadLevel(strLevelName, onSecenLoaded);
    }

    private void LoadLevel(string strLevelName, System.Action onSecenLoaded, bool isDestroyAuto = true)
    {
        // A request made during a load, or for the scene already current, is not queued: its
        // callback runs at once and the load is skipped.
        if (m_bLoading || m_strCurSceneName == strLevelName)
        {
            onSecenLoaded?.Invoke();
            return;
        }

        m_bLoading = true;
        m_onSceneLoaded = onSecenLoaded;
        m_strNextSceneName = strLevelName;
        // The current name is saved before being overwritten so LoadPreScene can go back. Only one
        // step of history is kept.
        m_strPreSceneName = m_strCurSceneName;
        m_strCurSceneName = m_strLoadSceneName;
        m_bDestroyAuto = isDestroyAuto;
        panelLoading = UIManager.OpenUIWindow<PanelLoading>();
        StartCoroutine(StartLoadSceneOnEditor(m_strNextSceneName, OnNextSceneLoaded, (s) => { panelLoading.SetRate(s); }));
    }

    IEnumerator StartLoadSceneOnEditor(string strLevelName, System.Action OnSecenLoaded, System.Action<float> OnSceneProgress)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(strLevelName);
        if (async == null)
        {
            yield break;
        }
        while (async.isDone == false)
        {
            // Progress below 0.9 is passed through unchanged, and 0.9 or more is reported as 1.0.
            // For example, 0.45 shows as 45% and 0.9 as 100%.
            float progress = async.progress < 0.9f ? async.progress : 1.0f;
            OnSceneProgress?.Invoke(progress);
            yield return null;
        }
        OnSecenLoaded?.Invoke();
    }

    void OnNextSceneLoaded()
    {
        // State is reset and this load's panel closed before the callback runs, so the callback can
        // start another load.
        m_bLoading = false;
        m_strCurSceneName = m_strNextSceneName;
        m_strNextSceneName = null;
        if (panelLoading)
        {
            UIManager.CloseUIWindow(panelLoading);
        }
        m_onSceneLoaded?.Invoke();
    }

    private PanelLoading panelLoading;
}
