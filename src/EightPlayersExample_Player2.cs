using UnityEngine;

/// <summary>
/// A player; the power-ups change its weight and hit force while their effect lasts.
/// </summary>
public class EightPlayersExample_Player2 : MonoBehaviour
{
    public float playerWeight = 1f;
    public float hitForce = 1f;
}
