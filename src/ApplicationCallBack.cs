/// <summary>
/// 全局帧事件回调
/// </summary>
public delegate void ApplicationCallBack();
