/*
 * Rebuilds three flat two-triangle meshes every frame so that together they span the screen in
 * pixel units centred on the origin, as a left, middle and right strip split by slanted edges,
 * each with its own UV layout.
 */
using UnityEngine;

public class LoginMeshRender : MonoBehaviour
{
    /// <summary>
    /// Screen size is read once in Start, and Update builds from this snapshot.
    /// </summary>
    int width;
    int height;

    public MeshFilter meshFilter;
    public MeshFilter meshFilter2;
    public MeshFilter meshFilter3;

    Mesh mesh;
    Mesh mesh2;
    Mesh mesh3;

    // Use this for initialization
    void Start()
    {
        width = Screen.width;
        height = Screen.height;

        // MeshFilter.mesh hands this renderer its own mesh instance, so the edits below leave the
        // shared asset unchanged.
        mesh = meshFilter.mesh;
        mesh2 = meshFilter2.mesh;
        mesh3 = meshFilter3.mesh;

        mesh.RecalculateNormals();
        mesh2.RecalculateNormals();
        mesh3.RecalculateNormals();
    }
	
	// Update is called once per frame
	void Update () 
    {
        // For 1920x1080, width/2 is integer division (960) and width/4f is 480, so this middle
        // strip runs from x -480 to 480 at y 540 and narrows to -240..240 at y -540; mesh2 and
        // mesh3 fill the rest out to ±960.
        mesh.vertices = new Vector3[6]{new Vector3(-(width/2-width/4f), height/2, 0),
                                       new Vector3(width/2-width/4f, height/2, 0),
                                       new Vector3(-(width/2*0.25f), -(height/2), 0),
                                       new Vector3(-(width/2*0.25f), -(height/2), 0),
                                       new Vector3(width/2-width/4f, height/2, 0),
                                       new Vector3(width/2*0.25f, -(height/2), 0),
                                      };
        mesh2.vertices = new Vector3[6]{new Vector3(width / 2 - width / 4f, height / 2, 0),
                                       new Vector3(width / 2, height / 2, 0),
                                       new Vector3(width / 2 * 0.25f, -(height / 2), 0),
                                       new Vector3(width / 2 * 0.25f, -(height / 2), 0),
                                       new Vector3(width / 2, height / 2, 0),
                                       new Vector3(width / 2, -(height/2), 0),
                                      };
        mesh3.vertices = new Vector3[6]{new Vector3(-(width / 2), height / 2, 0),
                                       new Vector3(-(width / 2 - width / 4f), height / 2, 0),
                                       new Vector3(-(width / 2), -(height / 2), 0),
                                       new Vector3(-(width / 2), -(height / 2), 0),
                                       new Vector3(-(width / 2 - width / 4f), height / 2, 0),
                                       new Vector3(-(width / 2 * 0.25f), -(height / 2), 0),
                                      };
        
        // UVs follow the vertex order above, one per vertex, so each array must keep six entries.
        mesh.uv = new Vector2[6]{new Vector2(0,1),new Vector2(1, 1), new Vector2(0.25f,0),   new Vector2(0.25f,0),  new Vector2(1, 1), new Vector2(0.75f,0)};
        mesh3.uv = new Vector2[6] { new Vector2(0, 1), new Vector2(0.5f, 1), new Vector2(0f, 0), new Vector2(0f, 0), new Vector2(0.5f, 1), new Vector2(0.75f, 0) };
        mesh2.uv = new Vector2[6] { new Vector2(0.25f, 1), new Vector2(0.75f, 1), new Vector2(0f, 0), new Vector2(0f, 0), new Vector2(0.75f, 1), new Vector2(0.75f, 0) };

        // Vertices are set before triangles so indices 0 to 5 are in range; the two triangles
        // share no vertex, which is why corners repeat in the arrays.
        mesh.triangles = new int[6] { 0, 1, 2, 3, 4, 5 };
        mesh2.triangles = new int[6] { 0, 1, 2, 3, 4, 5 };
        mesh3.triangles = new int[6] { 0, 1, 2, 3, 4, 5 };
    }
}
