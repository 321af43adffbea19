using UnityEngine;

/// <summary>
/// Doubles the hit strength of the player who collects it until the effect ends.
/// </summary>
public class StrengthPowerUp : PowerUp
{
    private float oldHitStrength;

    public StrengthPowerUp() : base(60f, 5f) { }

    protected override void _Start() { }

    protected override void _Update() { }

    protected override void StartEffect()
    {
        oldHitStrength = GetTargetHitStrength();
        SetTargetHitStrength(oldHitStrength * 2);
    }

    protected override void EndEffect()
    {
        SetTargetHitStrength(oldHitStrength);
    }
}
