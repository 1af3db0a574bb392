/*
 * Builds one persistent root that holds the UI camera and the popup layer. Each window is opened
 * by loading the Resources prefab named after its class and copying it under that root, and is
 * closed by destroying its GameObject. Init must run before any other call, because the others
 * read the static UILayerManager that it sets.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面管理：界面预制体按类名放在Resources下，打开时实例化到UIManager根节点下
/// </summary>
public class UIManager
{
    public static UILayerManager UILayerManager;

    /// <summary>
    /// Makes the persistent "UIManager" root with the UI camera and the popup layer.
    /// </summary>
    public static void Init()
    {
        GameObject root = new GameObject("UIManager");
        Object.DontDestroyOnLoad(root);
        UILayerManager = root.AddComponent<UILayerManager>();
        UILayerManager.UICameraData data = new UILayerManager.UICameraData();
        data.m_camera = new GameObject("UICamera").AddComponent<Camera>();
        data.m_camera.transform.SetParent(root.transform);
        data.m_PopUpLayerParent = new GameObject("PopUp").transform;
        data.m_PopUpLayerParent.SetParent(root.transform);
        UILayerManager.UICameraList.Add(data);
    }

    public static Camera UICamera()
    {
        // Reads the first camera entry, which is the one Init adds.
        return UILayerManager.UICameraList[0].m_camera;
    }

    public static T OpenUIWindow<T>() where T : UIWindowBase
    {
        // For a window class MainWindow, the prefab "MainWindow" is loaded and copied; every call
        // makes another copy.
        GameObject window = Object.Instantiate(Resources.Load<GameObject>(typeof(T).Name), UILayerManager.transform);
        T ui = window.GetComponent<T>();
        ui.OnInit();
        return ui;
    }

    public static void CloseUIWindow(UIWindowBase window)
    {
        // Destroy is deferred, so the window stays in the hierarchy until the frame ends.
        Object.Destroy(window.gameObject);
    }
}

/// <summary>
/// UI层级，每个UI相机一组
/// </summary>
public class UILayerManager : MonoBehaviour
{
    public class UICameraData
    {
        public Camera m_camera;
        public Transform m_PopUpLayerParent;
    }

    public List<UICameraData> UICameraList = new List<UICameraData>();
}
