using UnityEngine;

/// <summary>
/// Doubles the weight of the player who collects it until the effect ends.
/// </summary>
public class WeightPowerUp : PowerUp
{
    private float oldWeight;

    public WeightPowerUp() : base(60f, 5f) { }

    protected override void _Start() { }

    protected override void _Update() { }

    protected override void StartEffect()
    {
        oldWeight = GetTargetWeight();
        SetTargetWeight(oldWeight * 2);
    }

    protected override void EndEffect()
    {
        SetTargetWeight(oldWeight);
    }
}
