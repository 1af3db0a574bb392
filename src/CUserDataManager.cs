/*
 * Gives one lazily created CUserDataManager through Inst, whose GetUserID returns the fixed value
 * 0 and GetIsRoomOwner the fixed value true.
 */
using UnityEngine;

public class CUserDataManager
{
    private static CUserDataManager _self;
    public static CUserDataManager Inst()
    {
        if (_self == null)
        {
            _self = new CUserDataManager();
        }
        return _self;
    }

    public uint GetUserID()
    {
        return 0;
    }

    public bool GetIsRoomOwner()
    {
        return true;
    }
}
