/*
 * Keeps a platform riding the shared WorleyNoise surface: each frame it samples the noise to tilt
 * and lift the platform, adds a tilt from each player's offset from its center, and starts a
 * return to the UI scene once playerCount falls below two. Start must run first, since it finds
 * the water and seeds waterRot from the initial rotation. All easing uses a fixed 2% step per
 * Update call, so how fast it responds follows the frame rate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Float : MonoBehaviour 
{
    WorleyNoise water;
    public List<Transform> players = new List<Transform>(4);
    public int playerCount = 4;
    FloatMean positionMean;

    Quaternion waterRot = new Quaternion(0, 0, 0, 0);
    public float weightSensitivity;

    private Vector3 oldRotVector = Vector3.zero;

    private bool gameEnding;

    void Start()
    {
        positionMean = new FloatMean();
        water = FindObjectOfType(typeof(WorleyNoise)) as WorleyNoise;
        waterRot = transform.rotation;
    }


    void Update()
    {
        Vector3 position = transform.position;

        float[] floats = new float[4];

        // Samples four points around the noise center, two along each axis, to estimate the local
        // slope.
        floats[0] = water.Sample(0.25f, 0.5f);
        floats[1] = water.Sample(0.75f, 0.5f);
        floats[2] = water.Sample(0.5f, 0.25f);
        floats[3] = water.Sample(0.5f, 0.75f);

        Vector3[] positions = new Vector3[4];
        // The samples become heights on a fixed layout five units apart on each axis, so only
        // height differences set the tilt.
        positions[0] = new Vector3(2.5f, floats[0], 5f);
        positions[1] = new Vector3(7.5f, floats[1], 5f);
        positions[2] = new Vector3(5f, floats[2], 2.5f);
        positions[3] = new Vector3(5f, floats[3], 7.5f);

        Vector3 forward = Vector3.Normalize(positions[1] - positions[0]);
        Vector3 right = Vector3.Normalize(positions[3] - positions[2]);

        Vector3 up = Vector3.Cross(forward, right);
        
        // Clip desired rotation
        transform.rotation = new Quaternion(0, 0, 0, 0);


        for (int i = 0; i < players.Count; i++)
        {
            if (players[i] != null)
            {
                // Calculate distance from the 'platform'
                Vector3 playerPosition = players[i].position;
                Vector3 platformPosition = transform.position;
                float distance = Mathf.Sqrt(Mathf.Pow(playerPosition.x - platformPosition.x, 2) + Mathf.Pow(playerPosition.z - platformPosition.z, 2));

                // Calculate direction towards platform center
                Vector3 dir = new Vector3(platformPosition.x - playerPosition.x, 0, platformPosition.z - playerPosition.z);

                // Calculate tangent
                Vector3 tangent = Vector3.Cross(dir.normalized, transform.up);
                
                // Compound weights to tangent and add to platform displacement
                Vector3 weightVec = tangent * (distance * weightSensitivity);

                
                // Lerp values from player weight to displacement vector
                oldRotVector = Vector3.Lerp(oldRotVector, weightVec, 0.02f);
                transform.rotation *= Quaternion.Euler(oldRotVector);

            }
        }

        waterRot = Quaternion.Lerp(waterRot, Quaternion.LookRotation(forward, -up), 0.02f);
        transform.rotation *= waterRot;

        // Target height is (sample + 0.2) * 9, so a sample of 0.3 gives 4.5, and the position then
        // eases 2% toward it.
        position.y = (water.Sample(position.x + 0.5f, position.z + 0.5f) + 0.2f) * 9;
        transform.position = Vector3.Lerp(transform.position, position, 0.02f);


        // gameEnding keeps the coroutine from being started again on later frames.
        if (playerCount < 2 && !gameEnding)
        {
            gameEnding = true;
            StartCoroutine( EndGame() );
        }
    }
    
    // In case 3 players die, finish the levels
    IEnumerator EndGame() 
    {
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene("UI");
    }
}
