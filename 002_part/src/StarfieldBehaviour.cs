/*
 * Builds a sphere mesh of rings without pole caps. Each frame it turns the mesh from the day-time
 * fraction and the inclination, and sets the material's _Color alpha from a fog value. These three
 * values are written only through the public setters, except for the inclination of 32 set in
 * Start, which replaces any value set before Start runs.
 */
using System;
using UnityEngine;

//Modifizierte Version von SkydomeBehaviour
public class StarfieldBehaviour : MonoBehaviour {

    public Transform target;
	
    Vector3 targetPosition;
    Mesh StarfieldMesh;
    MeshFilter meshFilter;
	
	float mInclination;
	
	/*Wird von AthmosphereBehaviour beschrieben*/
	float relDayTime;
	/// <summary>
	/// This value is scaled by 10 when written into the alpha, so 0.05 gives 0.5.
	/// </summary>
	float mFogColorAlpha;

    void Start () {
		target=GameObject.FindGameObjectsWithTag("Player")[0].transform;
        meshFilter = GetComponent(typeof(MeshFilter)) as MeshFilter;
        createStarfieldGeometry(32);						//Creates Starfield Geometry
		mInclination=32;									//Sonnenneigung in Grad
    }
	
	void Update()
	{	
		
		//Drehung nachdem Sonnenauf-und untergänge
		Quaternion sceneRotation = Quaternion.identity;
		// The order matters: the tilt about the left axis comes first, then the turn about up.
		// With relDayTime 0.5 and inclination 32 that is 61°, then 16°. At relDayTime 0 the
		// rotation is identity.
		sceneRotation *= Quaternion.AngleAxis(relDayTime * (mInclination + 90), Vector3.left);	
		sceneRotation *= Quaternion.AngleAxis(relDayTime * mInclination, Vector3.up);
		transform.rotation=sceneRotation;
		
		Color fog=renderer.material.GetColor("_Color");
		fog.a=mFogColorAlpha*10;
		renderer.material.SetColor("_Color",fog);
	}
	
	public void setInclination(float incl){
		mInclination=incl;
	}
	
	public void setRelDayTime(float relDT){
		relDayTime=relDT;
	}
	
	public void setFogColorAlpha(float fogalpha){
		mFogColorAlpha=fogalpha;
	}

    void createStarfieldGeometry(int segments)
    {
        StarfieldMesh = new Mesh();

        float latitudeIncrement = Mathf.PI / segments;
        float longitudeIncrement = 2.0f * Mathf.PI / segments;

        // For 32 segments the rings fill 31×32 = 992 slots and the poles the next two. No triangle
        // below references the poles, so the sphere is open at both ends.
        Vector3[] vertices = new Vector3[(segments+1) * (segments+1)];
        Vector3[] normals = new Vector3[(segments+1) * (segments+1)];
        Vector2[] uv = new Vector2[(segments+1) * (segments+1)];

        int[] triangles = new int[2 * (segments+1) * (segments) * 3];

        int index = 0;

        // sets vertices and normals of the sphere horizontal rings
        for (int i = 1; i < segments; i++)
        {
            // Ring i sits at polar angle i·π/segments: its cosine gives the height and its sine
            // the ring radius.
            float latitude = Mathf.Sin(i * latitudeIncrement);          // xz circle radius
            float y = Mathf.Cos(i * latitudeIncrement);                 // y distance

            for (int j = 0; j < segments; j++)
            {
                float x = latitude * Mathf.Sin(j * longitudeIncrement);
                float z = latitude * Mathf.Cos(j * longitudeIncrement);

                Vector3 vertex = new Vector3(x, y, z);
                Vector3 normal = new Vector3(-x, -y, -z);

                // Only v varies, from 0 at the top to 2 at the bottom.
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

        StarfieldMesh.vertices = vertices;
        StarfieldMesh.normals = normals;
        StarfieldMesh.uv = uv;

        // sets triangles of the capped sphere
        int bufferIndex = 0;

        // Only the bands between neighbouring rings are triangulated: segments−2 bands × segments
        // quads × 2 triangles, which is 5760 indices for 32 segments.
        for (int i = 0; i < segments - 2; i++)
        { // puts quad between vertex circles in triangles
            for (int j = 0; j < segments; j++)
            {

                triangles[bufferIndex++] = segments * i + j;
                // The modulo links a ring's last vertex to its first, closing the seam.
                triangles[bufferIndex++] = segments * i + (j + 1) % (segments);
                triangles[bufferIndex++] = segments * (i + 1) + (j + 1) % (segments);

                triangles[bufferIndex++] = segments * i + j;
                triangles[bufferIndex++] = segments * (i + 1) + (j + 1) % (segments);
                triangles[bufferIndex++] = segments * (i + 1) + j;
            }
        }
        StarfieldMesh.triangles = triangles;
        StarfieldMesh.RecalculateBounds();
        StarfieldMesh.Optimize();

        meshFilter.mesh = StarfieldMesh;
    }
}
