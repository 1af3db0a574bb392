// Stand-in for the analytics SDK: no event leaves the machine; the calls are only logged.
using UnityEngine;

public class SDK_GA_Manager : Singleton<SDK_GA_Manager>
{
    public void Init()
    {
        Debug.Log("SDK_GA_Manager.Init");
    }

    public void OnDestroy()
    {
        Debug.Log("SDK_GA_Manager.OnDestroy");
    }
}
