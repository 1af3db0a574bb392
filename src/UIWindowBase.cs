/// <summary>
/// 由UIManager打开和关闭的界面
/// </summary>
public class UIWindowBase : UIBase
{
}
