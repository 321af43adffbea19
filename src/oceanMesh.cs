/*
 * Builds a flat grid mesh of 100 by 100 quads in the XY plane, rebuilding its vertices and
 * triangles on every Update while reusing the one Mesh made on the first call.
 */
using UnityEngine;

public class oceanMesh : MonoBehaviour 
{
    Mesh mesh;
    Vector3[] vertices;
    int xSize = 100, ySize = 100;
    // Use this for initialization
    void Start()
    {
    }

    void Update()
    {
        // Refills one mesh every frame, a 101 by 101 grid of vertices.
        Generate();
    }


    private void Generate()
    {
        if (mesh == null) GetComponent<MeshFilter>().mesh = mesh = new Mesh();
        mesh.name = "Procedural Grid";

        vertices = new Vector3[(xSize + 1) * (ySize + 1)];
        for (int i = 0, y = 0; y <= ySize; y++)
        {
            for (int x = 0; x <= xSize; x++, i++)
            {
                vertices[i] = new Vector3(x, y);
            }
        }

        mesh.vertices = vertices;

        int[] triangles = new int[xSize * ySize * 6];

        // vi takes one extra step per row to skip that row's last vertex; the first quad gets
        // triangles (0, 101, 1) and (1, 101, 102).
        for(int ti = 0, vi = 0, y = 0; y < ySize; y++, vi++)
        {
            for(int x = 0; x < xSize; x++, ti += 6, vi++)
            {
                triangles[ti] = vi;
                triangles[ti + 3] = triangles[ti + 2] = vi + 1;
                triangles[ti + 4] = triangles[ti + 1] = vi + xSize + 1;
                triangles[ti + 5] = vi + xSize + 2;
            }
        }

        mesh.triangles = triangles;
    }



}
