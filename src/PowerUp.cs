/*
 * Abstract base for pickups: a subclass supplies _Start, _Update, StartEffect and EndEffect, and
 * this class drives them through a lifetime. Until a player touches it, the object is destroyed
 * after lifeTime seconds; on pickup it hides its mesh, records the player and start time, and runs
 * StartEffect. Once effectDuration seconds pass, Update calls EndEffect and destroys the object,
 * so every effect has to be undone there.
 */
using UnityEngine;

public abstract class PowerUp : MonoBehaviour
{

    protected bool canBePickedUp = true;

    protected EightPlayersExample_Player2 target;
    protected float creationTime;
    protected float lifeTime;
    protected float effectStartTime;
    protected float effectDuration;
    
    protected PowerUp(float lifeTime, float effectDuration) {
        this.lifeTime = lifeTime;
        this.effectDuration = effectDuration;
    }

    public void ApplyEffect(EightPlayersExample_Player2 target) {
        effectStartTime = Time.time;
        this.target = target;
        StartEffect();
    }
    
    // Called from Start
    protected abstract void _Start();

    // Called from Update
    protected abstract void _Update();

    // Apply the effect to the player (i.e. slow down her speed)
    protected abstract void StartEffect();

    // Undo the effect to the player (i.e. restore her speed)
    protected abstract void EndEffect();
    
    void Start() {
        creationTime = Time.time;
        _Start();
    }

    void Update()
    {
        float currentTime = Time.time; 
        // target doubles as the picked-up flag: null means the pickup is still waiting in the
        // world.
        if ( target == null) {
            if ( currentTime - creationTime > lifeTime) {
                Destroy(gameObject);
                return;
            }
        } else if (currentTime - effectStartTime > effectDuration) {
            EndEffect();
            Destroy(gameObject);
            return;
        }
        _Update();
    }

    void OnTriggerEnter(Collider collider) {
        // canBePickedUp blocks a second pickup while the hidden object keeps running until its
        // effect ends.
        if (collider.CompareTag("Player") && canBePickedUp)
        {
            canBePickedUp = false;

            // Hide the mesh
            gameObject.GetComponent<MeshRenderer>().enabled = false;

            Debug.Log("Collected by: " + collider.transform.parent.name);
            target = collider.gameObject.GetComponent<EightPlayersExample_Player2>();
            ApplyEffect(target);
        }
    }

    /// <summary>
    /// These accessors read and write fields on target, so they work only after pickup has set it.
    /// </summary>
    protected float GetTargetWeight()
    {
        return target.playerWeight;
    }
    protected void SetTargetWeight(float value)
    {
        target.playerWeight = value;
    }

    protected float GetTargetHitStrength()
    {
        return target.hitForce;
    }
    protected void SetTargetHitStrength(float value)
    {
        target.hitForce = value;
    }

    
    protected float GetTargetFriction()
    {
        return 0.0f;
    }
    protected void SetTargetFriction(float value)
    {
    }   
}
