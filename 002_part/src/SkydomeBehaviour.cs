/*
 * Builds an inward-facing sphere mesh for the sky in Start and picks a material by shader support
 * and quality level. Every frame it moves the dome onto the first Player-tagged object;
 * shipSwapped repeats that lookup. The two setters push clamped inverse values into the current
 * material.
 */
using UnityEngine;

public class SkydomeBehaviour : MonoBehaviour {

    public Transform target;

    public Material[] mMaterials;

    public Mesh mFallbackMesh;

    Vector3 targetPosition;
    Mesh SkydomeMesh;
    MeshFilter meshFilter;
	public AudioClip[] WindSounds;
	

    void Start () {
		target=GameObject.FindGameObjectsWithTag("Player")[0].transform;
        meshFilter = GetComponent(typeof(MeshFilter)) as MeshFilter;

        createSkydomeGeometry(32);

        // Between Simple and Good, or when the matching shader is unsupported, neither branch
        // runs, and the renderer keeps its existing material and the generated sphere.
        if (mMaterials[0].shader.isSupported && QualitySettings.currentLevel >= QualityLevel.Good) {
            renderer.material = mMaterials[0];
		}
        else if (mMaterials[1].shader.isSupported && QualitySettings.currentLevel <= QualityLevel.Simple ) {
			((AthmosphereBehaviour)GameObject.Find("WeatherSystem").GetComponent(typeof(AthmosphereBehaviour))).setLowProfile();
            renderer.material = mMaterials[1];
            // The fallback mesh replaces the sphere built above.
            meshFilter.mesh = mFallbackMesh;
        }
    }
	
	void Update()
	{
		//Keeps Skydome centered
		transform.position = target.position;	
	}

    void setAthmosphereHeight(float height)
    {
        // Height is forced into (0, 1] before inverting: 0.25 sends 4, anything 0 or below sends
        // 100000, and anything above 1 sends 1.
        if (height <= 0.0)
        {
            height = 0.00001f;
        }
        else if (height > 1.0)
        {
            height = 1.0f;
        }

        renderer.material.SetFloat("atmosphereInvHeight", 1.0f / height);
    }

    void setLightScattering(float scattering)
    {
        // Only the lower bound is enforced, so a large scattering just gives a small inverse, and
        // 0 sends 100000.
        if (scattering <= 0)
        {
            scattering = 0.00001f;
        }

        renderer.material.SetFloat("lightInvScattering", 1.0f / scattering);
    }
	
	private void shipSwapped(){
		target=GameObject.FindGameObjectsWithTag("Player")[0].transform;
	}

    // This creates a geometric sphere so that the sky stretches around the Scene
    void createSkydomeGeometry(int segments)
    {
        SkydomeMesh = new Mesh();

        float latitudeIncrement = Mathf.PI / segments;
        float longitudeIncrement = 2.0f * Mathf.PI / segments;

        // The mesh is segments−1 rings of segments vertices each, plus the two poles: 32 segments
        // give 31×32+2 = 994.
        Vector3[] vertices = new Vector3[segments * (segments - 1) + 2];
        Vector3[] normals = new Vector3[segments * (segments - 1) + 2];
        Vector2[] uv = new Vector2[segments * (segments - 1) + 2];

        // The index count matches exactly: segments−2 bands of two triangles per quad, plus two
        // fans of segments triangles each. For 32 segments that is 5760+96+96 = 5952.
        int[] triangles = new int[2 * segments * (segments - 1) * 3];

        int index = 0;

        // sets vertices and normals of the sphere horizontal rings
        for (int i = 1; i < segments; i++)
        {
            // Ring i sits at polar angle i·π/segments, so the rings stop one step short of each
            // pole.
            float latitude = Mathf.Sin(i * latitudeIncrement);          // xz circle radius
            float y = Mathf.Cos(i * latitudeIncrement);                 // y distance

            for (int j = 0; j < segments; j++)
            {
                float x = latitude * Mathf.Sin(j * longitudeIncrement);
                float z = latitude * Mathf.Cos(j * longitudeIncrement);

                Vector3 vertex = new Vector3(x, y, z);
                // Normals point toward the centre, so the inside surface faces the viewer for
                // lighting.
                Vector3 normal = new Vector3(-x, -y, -z);

                // Only v varies: it runs from 0 at the top to 2 at the bottom, so a texture is
                // sampled by height alone.
                Vector2 texCoord = new Vector2(0, 1f - y);

                vertices[index] = vertex;
                normals[index] = normal;
                uv[index] = texCoord;
                index++;
            }
        }

        {
            // finalizes top vertex and normal
            Vector3 vertex = new Vector3(0, 1, 0);
            Vector3 normal = new Vector3(0, -1, 0);

            Vector2 texCoord = new Vector2(0, 0);

            vertices[index] = vertex;
            normals[index] = normal;
            uv[index] = texCoord;

            // finalizes bottom vertex and normal
            vertex = new Vector3(0, -1, 0);
            normal = new Vector3(0, 1, 0);

            texCoord = new Vector2(0, 2);

            index++;

            vertices[index] = vertex;
            normals[index] = normal;
            uv[index] = texCoord;
        }

        SkydomeMesh.vertices = vertices;
        SkydomeMesh.normals = normals;
        SkydomeMesh.uv = uv;

        // sets triangles of the capped sphere
        int bufferIndex = 0;

        for (int i = 0; i < segments - 2; i++)
        { // puts quad between vertex circles in triangles
            for (int j = 0; j < segments; j++)
            {

                triangles[bufferIndex++] = segments * i + j;
                // The modulo joins each ring's last vertex back to its first, closing the seam.
                triangles[bufferIndex++] = segments * i + (j + 1) % (segments);
                triangles[bufferIndex++] = segments * (i + 1) + (j + 1) % (segments);

                triangles[bufferIndex++] = segments * i + j;
                triangles[bufferIndex++] = segments * (i + 1) + (j + 1) % (segments);
                triangles[bufferIndex++] = segments * (i + 1) + j;
            }
        }

        for (int i = 0; i < segments; i++)
        { // puts quad between vertex circles and top vertex

            // The top pole sits at index segments×(segments−1), right after the rings, and fans
            // onto ring 0.
            triangles[bufferIndex++] = segments * (segments - 1);
            triangles[bufferIndex++] = (i + 1) % (segments);
            triangles[bufferIndex++] = i;
        }

        for (int i = 0; i < segments; i++)
        { // puts quad between vertex circles and bottom vertex

            // The bottom pole is the next index and fans onto the last ring, which starts at
            // segments×(segments−2).
            triangles[bufferIndex++] = segments * (segments - 1) + 1;
            triangles[bufferIndex++] = segments * (segments - 2) + i;
            triangles[bufferIndex++] = segments * (segments - 2) + (i + 1) % (segments);
        }


        SkydomeMesh.triangles = triangles;
        SkydomeMesh.RecalculateBounds();
        SkydomeMesh.Optimize();

        meshFilter.mesh = SkydomeMesh;
    }
}
