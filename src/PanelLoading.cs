/*
 * Loading window whose SetRate shows a 0–1 progress as a percentage, so 0.5 appears as 50%.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelLoading : UIWindowBase
{
    Text rateText;
    public override void OnInit()
    {
        base.OnInit();
        rateText = GetText("rate");
    }

    public void SetRate(float rate)
    {
        rateText.text = $"正在加载中，{rate*100}%...";
    }
}
