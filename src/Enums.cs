/// <summary>
/// 网络协议号
/// </summary>
public enum PUBLIC_AGREEMENT
{
}

/// <summary>
/// 广告类型
/// </summary>
public enum VideoType
{
}
