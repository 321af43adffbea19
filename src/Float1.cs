/*
 * Follows the water like Float but ignores players: the noise slope sets the rotation and the
 * noise height sets y, each eased 2% per Update from the values captured in Start.
 */
using UnityEngine;

public class Float1 : MonoBehaviour
{
    WorleyNoise water;
    FloatMean positionMean;

    Quaternion waterRot;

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

        // Samples sit 0.05 apart around (0.25, 0.25) but are laid out five units apart below,
        // which scales down the resulting slope.
        floats[0] = water.Sample(0.2f, 0.25f);
        floats[1] = water.Sample(0.3f, 0.25f);
        floats[2] = water.Sample(0.25f, 0.2f);
        floats[3] = water.Sample(0.25f, 0.3f);

        Vector3[] positions = new Vector3[4];
        positions[0] = new Vector3(2.5f, floats[0], 5f);
        positions[1] = new Vector3(7.5f, floats[1], 5f);
        positions[2] = new Vector3(5f, floats[2], 2.5f);
        positions[3] = new Vector3(5f, floats[3], 7.5f);

        Vector3 forward = Vector3.Normalize(positions[1] - positions[0]);
        Vector3 right = Vector3.Normalize(positions[3] - positions[2]);

        Vector3 up = Vector3.Cross(forward, right);

        waterRot = Quaternion.Lerp(waterRot, Quaternion.LookRotation(forward, -up), 0.02f);
        // Rotation is replaced outright each frame instead of compounded.
        transform.rotation = waterRot;
        
        position.y = (water.Sample(position.x + 0.5f, position.z + 0.5f) + 0.2f) * 9;


        transform.position = Vector3.Lerp(transform.position, position, 0.02f);
    }
}
