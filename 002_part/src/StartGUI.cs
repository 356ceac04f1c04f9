using UnityEngine;

/// <summary>
/// Start menu drawn with the immediate-mode GUI; hands over to IntroGUI.
/// </summary>
public class StartGUI : MonoBehaviour {
	public Texture2D background;
	public Texture2D Rand;
	public Texture2D VerlaufOben;
	public Texture2D VerlaufUnten;
	public Texture2D orange_verlauf;
	public Texture2D Lorlelio_Logo;
	public Texture2D Unity_Logo;
	public GUISkin guiskin;

	private IntroGUI IntroGUIScript;
	// Use this for initialization
	
	public void Awake (){
		// Needs GUIObject with an IntroGUI component.
		IntroGUIScript=GameObject.Find("GUIObject").GetComponent(typeof(IntroGUI)) as IntroGUI;
		//wenn vorher schon Mission gestartet wurde, suche das GameObject andernfalls überspringe Start-GUI und gehe in MissionGUI.
		if(GameObject.Find("LoadingObject")!=null){
			IntroGUIScript.enabled=true;
			this.enabled=false;
		}else{
			IntroGUIScript.enabled=false;
			this.enabled=true;
		}
		
	}
	
	public void OnGUI() {
		GUI.skin=guiskin;
		//Untergrund (Weißer Kasten hinter dem Menüpunkten)
		Rect Rect1=new Rect(Screen.width/2-background.width/2,Screen.height/2-background.height/2,background.width,background.height);
		// Everything is laid out around the centred background texture, using integer pixel math.
		GUI.DrawTexture(Rect1,background);
		
		//Rand links
		Rect Rect2=new Rect(0,Screen.height/2-background.height/2,Screen.width/2-background.width/2,Rand.height);
		// Each border fills from the screen edge to the background edge: 1280 wide with an
		// 800-wide background gives 240 px.
		GUI.DrawTexture(Rect2,Rand);
		
		//Rand rechts
		Rect Rect3=new Rect(Screen.width/2+background.width/2,Screen.height/2-background.height/2,Screen.width/2-background.width/2,Rand.height);
		GUI.DrawTexture(Rect3,Rand);
		
		//Verlauf oben
		Rect Rect4=new Rect(0,0,Screen.width,Screen.height/2-background.height/2);
		GUI.DrawTexture(Rect4,VerlaufOben);
		
		//Verlauf unten
		Rect Rect5=new Rect(0,Screen.height/2+background.height/2,Screen.width,Screen.height/2-background.height/2);
		GUI.DrawTexture(Rect5,VerlaufUnten);
		
		
		//aktueller Verlauf, größe wird an das aktuelle Fenster angepasst.
		if(Screen.width>1024){
		Rect Rect6=new Rect(Screen.width/2-background.width/2-1,Screen.height/2-orange_verlauf.height/2-100,orange_verlauf.width,orange_verlauf.height+200);
		GUI.DrawTexture(Rect6,orange_verlauf);
		
		//aktueller Verlauf, größe wird an das aktuelle Fenster angepasst.
		Rect Rect7=new Rect(Screen.width/2+background.width/2-1,Screen.height/2-orange_verlauf.height/2-100,orange_verlauf.width,orange_verlauf.height+200);
		GUI.DrawTexture(Rect7,orange_verlauf);
		}
		//Button starten
		Rect Rect8=new Rect(Screen.width/2+background.width/2-267,Screen.height/2-10,267,31);
		// The skin needs at least 27 custom styles; the labels come from IntroGUI text entries 107
		// and 108.
		if(GUI.Button(Rect8,IntroGUIScript.getGUIText(107),GUI.skin.customStyles[26])){
			this.enabled=false;
			IntroGUIScript.enabled=true;
		}
		
		//Button beenden
		Rect Rect9=new Rect(Screen.width/2+background.width/2-267,Screen.height/2+40,267,31);
		if(GUI.Button(Rect9,IntroGUIScript.getGUIText(108),GUI.skin.customStyles[26])){
			Application.Quit();
		}

		//Logo Lorlelio
		Rect Rect10=new Rect(Screen.width/2+background.width/2-300,Screen.height/2+background.height/2+30,Lorlelio_Logo.width,Lorlelio_Logo.height);
		GUI.DrawTexture(Rect10,Lorlelio_Logo);
		
		//Logo Unity
		Rect Rect11=new Rect(Screen.width/2+background.width/2-150,Screen.height/2+background.height/2+30,Unity_Logo.width,Unity_Logo.height);
		GUI.DrawTexture(Rect11,Unity_Logo);

	}
}
