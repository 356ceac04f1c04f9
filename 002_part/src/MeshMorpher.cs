using UnityEngine;

[RequireComponent (typeof (MeshFilter))]
public class MeshMorpher : MonoBehaviour
{
	public AnimationStage[] AnimationStages;
	public float m_AutomaticTime = 0f;
	public WrapMode m_WrapMode = WrapMode.PingPong;
	//Memory  allocation hacks
	Mesh m_Mesh;
	public int currentAnimationIndex = 0;
	public bool _animateMultipleStages = false;
	public bool animateForward = true;
	int firstAutoAnimIndex, lastAutoAnimIndex;
	float Windpower;
	Vector3[] vdst;
	void Awake() {
		MeshFilter mf = GetComponent(typeof(MeshFilter)) as MeshFilter;
		// The first stage source mesh is assigned before reading mf.mesh, so the instance copy
		// starts from that shape.
		mf.sharedMesh = AnimationStages[currentAnimationIndex].srcMesh;
		m_Mesh = mf.mesh;
		// Buffer is reused every frame to avoid allocating; all stage meshes need this vertex
		// count.
		vdst = new Vector3[m_Mesh.vertexCount];
	}
	
	public void SetComplexMorph (int srcIndex, int dstIndex, float t)
	{
		// Always blends the current stage source and destination; srcIndex and dstIndex are not
		// used.
		Vector3[] v_src = AnimationStages[currentAnimationIndex].srcMesh.vertices;
		Vector3[] v_dest = AnimationStages[currentAnimationIndex].destMesh.vertices;
		
		for (int i = 0; i < vdst.Length; i++)
		{
			vdst[i] = Vector3.Lerp(v_src[i], v_dest[i], t); 
		}
		
		m_Mesh.vertices = vdst;
		m_Mesh.RecalculateBounds();
	}
	public void SetMorph (float t)
	{
		// Only the fraction of t matters in practice: t 0.4 gives f 0.4, t 1.0 gives i 1 and f 0.
		int i = (int)t;
		i = Mathf.Clamp(i, 0, 1);
		float f = t - i;
		f = Mathf.Clamp(t - i, 0, 1);
		
		SetComplexMorph (i, i+1, f);
	}
	
	
	public void animateMultipleStages(bool enabled, int firstIndex, int lastIndex ,float vWindpower){
		// The stage index only resets when the mode actually toggles, so repeated calls do not
		// restart the animation.
		if (enabled != _animateMultipleStages)
		{
			_animateMultipleStages = enabled;
			currentAnimationIndex = firstIndex;
		}
		
		firstAutoAnimIndex = firstIndex;
		lastAutoAnimIndex = lastIndex;
		Windpower = vWindpower;
	}
	
	void Update () {
		
		// for morphing through multiple stages
		if(_animateMultipleStages && animateForward)	{
			// One stage takes 1 / (2 * Windpower) seconds; zero wind stops the morph.
			m_AutomaticTime += Time.deltaTime * Windpower * 2;
			if (m_AutomaticTime >= 1f){
				m_AutomaticTime = 0f;
				currentAnimationIndex++;
				// Past the last stage the direction flips and the index steps back to lastIndex,
				// one step before that stage's end (SetMorph shows t 1 as the start shape).
				if(currentAnimationIndex > lastAutoAnimIndex){
					animateForward = false;
					currentAnimationIndex -= 1;
					m_AutomaticTime = 1f - Time.deltaTime * Windpower * 2;
				}	
			}
			SetMorph(m_AutomaticTime);
		}
		else if (_animateMultipleStages && !animateForward){
			m_AutomaticTime -= Time.deltaTime * Windpower * 2;
			if (m_AutomaticTime <= 0f){
				
				// Adds 1 rather than resetting, so the overshoot below zero carries into the next
				// stage.
				m_AutomaticTime += 1;
				currentAnimationIndex -= 1;
				// Below the first stage the direction flips forward and the index stays at
				// firstIndex, from that stage's start.
				if(currentAnimationIndex < firstAutoAnimIndex){
					animateForward = true;
					currentAnimationIndex += 1;
					m_AutomaticTime = 0f;
				}	
			}
			SetMorph(m_AutomaticTime);
		}
		
}
}
