/*
 * Button item that, once OnInit wires its click, sets GameData's play mode to its configured mode.
 */
using UnityEngine;

public class TestModeItem : MonoBehaviour
{
    public PlayMode mode;

    public void OnInit()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        Singleton<GameData>.Inst.SetPlayMode(mode);
    }
}
