/*
 * Singleton holding the chosen game mode; the setters write the car type and play mode into it.
 */
using UnityEngine;

/// <summary>
/// 游戏设置
/// </summary>
public class GameData : Singleton<GameData>
{
    public GameModeData gameMode;

    public void SetCarType(CarType type)
    {
        gameMode.carType = type;
    }

    public void SetPlayMode(PlayMode mode)
    {
        gameMode.playMode = mode;
    }
}
