using UnityEngine;

public class TrimBehaviour : MonoBehaviour {
	
	public GameObject Vorsegel; 								//  set in the unity gui
	public GameObject Grosssegel;

	private Player _Player;
	private GameObject rootObject;

	private MeshFilter VorsegelMesh;
	private MeshFilter GrosssegelMesh;

	public Mesh[] VorsegelMeshes;	//=> array for the correct mesh depending on the trim direction 
	public Mesh[] GrosssegelMeshes;

	private Quaternion initialVorsegelRotation;
	private Quaternion initialGrosssegelRotation;

	public Material[] VorsegelMaterials;
	public Material[] GrosssegelMaterials;

	public void Start(){
		
		_Player = GameObject.Find("PlayerObject").GetComponent(typeof(Player)) as Player;
		rootObject = transform.parent.gameObject;
		
		
		if(!rootObject){print("couldnt initialise the rootObject");}
		

		initialVorsegelRotation = Vorsegel.transform.localRotation;
		initialGrosssegelRotation = Grosssegel.transform.localRotation;
		
		VorsegelMesh = Vorsegel.GetComponent(typeof(MeshFilter)) as MeshFilter;
		GrosssegelMesh = Grosssegel.GetComponent(typeof(MeshFilter)) as MeshFilter;

		
		//pick a random set of Sails for variation
		int index = Mathf.RoundToInt((Random.value)*(VorsegelMaterials.Length-1));
		
		// Both sails use the same random index, so GrosssegelMaterials needs at least as many
		// entries as VorsegelMaterials.
		Vorsegel.renderer.material = VorsegelMaterials[index];
		Grosssegel.renderer.material = GrosssegelMaterials[index];
		
	}
	
	public void Update () {

		// compute the angle between the turning axis of the players boat and the global wind vector
		float shipRotation = rootObject.transform.rotation.eulerAngles.y;
		
		// The +90 turns the heading-to-wind difference into a trim angle, then it is wrapped into
		// -180..180.
		float trimAngle = shipRotation - _Player.currentTrueGlobalWinddirection + 90;

		if(trimAngle>180) {trimAngle -= 360;}
		if(trimAngle<-180){trimAngle += 360;}
		
		//compute the amount the trimmed part of the boat should be rotated
		if(Mathf.Abs(trimAngle)<90){
			// Within 90 degrees the boom holds a fixed 10 degrees off centre; Mathf.Sign gives 1
			// for zero, so dead-on counts as positive.
			transform.localRotation = Quaternion.AngleAxis( Mathf.Sign(trimAngle) * -10f , Vector3.up);
		}
		else{
			// Past 90 degrees the swing grows with the excess: trimAngle 150 gives -60 degrees.
			transform.localRotation = Quaternion.AngleAxis( (Mathf.Abs(trimAngle)-90)*-Mathf.Sign(trimAngle) , Vector3.up);
		}


		// apply the <trimAngle>-based rotations to the sails 
		Grosssegel.transform.localRotation = initialGrosssegelRotation*transform.localRotation;
		Vorsegel.transform.localRotation   = initialVorsegelRotation*transform.localRotation;
		// The jib gets a further 10 degrees on top of the shared trim rotation.
		Vorsegel.transform.Rotate(0,Mathf.Sign(trimAngle) * -10f,0);

		//find out if we are starboard or port
		GrosssegelMesh.mesh = (Mathf.Sign(trimAngle) > 0) ? GrosssegelMeshes[1] : GrosssegelMeshes[0];
		// Index 1 is used for a positive sign and index 0 otherwise, so each mesh array needs two
		// entries.
		VorsegelMesh.mesh =  (Mathf.Sign(trimAngle) > 0) ? VorsegelMeshes[1] : VorsegelMeshes[0];
	
	}


}
