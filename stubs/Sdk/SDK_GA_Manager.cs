// Stand-in for the analytics SDK: no event leaves the machine; the calls are only logged.
using UnityEngine;

public class SDK_GA_Manager
{
    private static SDK_GA_Manager self;

    public static SDK_GA_Manager Inst
    {
        get
        {
            if (self == null)
            {
                self = new SDK_GA_Manager();
            }
            return self;
        }
    }

    public void Init()
    {
        Debug.Log("SDK_GA_Manager.Init");
    }

    public void OnDestroy()
    {
        Debug.Log("SDK_GA_Manager.OnDestroy");
    }
}
