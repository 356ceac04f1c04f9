/*
 * A five-value rotation enum ending in NA, and a source and destination mesh pair.
 */
using UnityEngine;

public enum AnlegeRotation{
	LANG_BB	  	= 0,
	LANG_STB    = 1,
	BREIT_ACHTERN   = 2,   
	BREIT_VORNE = 3,
	NA			=4
}

public struct AnimationStageStruct{
	public Mesh srcMesh;
	public Mesh destMesh;
}
