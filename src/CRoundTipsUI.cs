/*
 * Keeps one lazily created CRoundTipsUI, reachable only through Inst because the constructor is
 * private, and offers Show for a round flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CRoundTipsUI
{
    private static CRoundTipsUI self = null;
    public static CRoundTipsUI Inst()
    {
        if (self == null)
        {
            self = new CRoundTipsUI();
        }
        return self;
    }
    private CRoundTipsUI()
    {
    }
    public void Show(bool isSelfRound)
    {
    }
}
