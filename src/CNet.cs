/*
 * Keeps one lazily created CNet instance, reached through Inst, with a SendMsg entry point that
 * takes a MsgPacket.
 */
using UnityEngine;
public class CNet
{
    private static CNet self = null;
    public static CNet Inst()
    {
        if (self == null)
        {
            self = new CNet();
        }
        return self;
    }
    public void SendMsg(MsgPacket msg)
    {
    }
}
