/*
 * Destroys its GameObject once m_TimeLimit seconds of fixed timesteps have passed since Start,
 * counting down in FixedUpdate.
 */
using UnityEngine;

public class DestroyAfterTimeLimit : MonoBehaviour
{
    public float m_TimeLimit = 2f;

    private float m_TimeLeft;

    private void Start()
    {
        m_TimeLeft = m_TimeLimit;
    }

    private void FixedUpdate()
    {
        m_TimeLeft -= Time.fixedDeltaTime;

        if (m_TimeLeft < 0)
        {
            Destroy(gameObject);
        }
    }
}
