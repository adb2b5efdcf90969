using UnityEngine;

/// <summary>
/// The points each player has scored this session, index 0 for ONE.
/// </summary>
public class SessionInfo : Singleton<SessionInfo>
{
    public int[] points = new int[3];

    public void AddPoints(PlayerControl.Player player, int points, Vector3 position)
    {
        this.points[(int)player] += points;
    }
}
