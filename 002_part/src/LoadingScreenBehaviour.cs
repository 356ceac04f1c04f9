/*
 * Persists across scene loads and keeps the Values2Pass object that other code reads through
 * getValues. While isLoading is true, OnGUI centers the LoadingScreen image and fills the space
 * around a ShipSelectionBG-sized center area with border and gradient textures. On screens wider
 * than 1024 pixels it also adds orange strips at the image's left and right edges.
 */
using UnityEngine;

public class LoadingScreenBehaviour : MonoBehaviour
{
	public Texture2D LoadingScreen;
	public Texture2D ShipSelectionBG;
	public Texture2D VerlaufOben;
	public Texture2D VerlaufUnten;
	public Texture2D Rand;
	public Texture2D orange_verlauf;
	public bool isLoading = false;
	public Values2Pass valpass;
	// Seekarte -> Welt: die Karte deckt die 3200 x 3200 große Welt ab (eine Karte, kein Versatz)
	public Vector3 upToSeaCorners = new Vector3(3200, 0, 3200);
	public int xSeamaps = 1;
	public int ySeamaps = 1;
	public int NShash = 0;
	public int WEhash = 0;
	
	void Start()
	{
		// Keeping this object alive lets valpass reach the loaded scene.
		DontDestroyOnLoad(this);
		isLoading = false;
		// IntroGUI.Start fills valpass before this runs; keep it.
		if(valpass == null)
			valpass = new Values2Pass();
	}
	
	public Values2Pass getValues()
	{
		return this.valpass;
	}
	
	
	void OnGUI()
	{
		if(isLoading)
		{	
			// Integer centering: on a 1280 by 800 screen, a 1024 by 600 image starts at 128, 100.
			Rect loadingTitelRect = new Rect(Screen.width/2-LoadingScreen.width/2,Screen.height/2-LoadingScreen.height/2, LoadingScreen.width, LoadingScreen.height );
			GUI.DrawTexture(loadingTitelRect,LoadingScreen);
			
			
			//Ränder
			//links
			Rect leftRand = new Rect(0,Screen.height/2-ShipSelectionBG.height/2, Screen.width/2-ShipSelectionBG.width/2, Rand.height );
			GUI.DrawTexture(leftRand,Rand);
			//rechts
			Rect rightRand = new Rect(Screen.width/2+ShipSelectionBG.width/2,Screen.height/2-ShipSelectionBG.height/2, Screen.width/2-ShipSelectionBG.width/2, Rand.height );
			GUI.DrawTexture(rightRand,Rand);
			
			
			//Oben
			Rect Oben = new Rect( 0,0, Screen.width, Screen.height/2-ShipSelectionBG.height/2 );
			GUI.DrawTexture(Oben,VerlaufOben);
			//Unten
			Rect Unten = new Rect( 0, Screen.height/2+ShipSelectionBG.height/2, Screen.width, Screen.height/2-ShipSelectionBG.height/2 );
			GUI.DrawTexture(Unten,VerlaufUnten);
			
			// Schönere Linie am Bildrand, funktioniert nur ab einer Breite von > 1024
			if(Screen.width > 1024)
			{
				// Each strip extends 100 pixels above and below the orange texture's own height.
				Rect LinksObenVerlauf = new Rect( Screen.width/2-LoadingScreen.width/2-1,Screen.height/2-orange_verlauf.height/2-100, orange_verlauf.width, orange_verlauf.height+200 );
				GUI.DrawTexture(LinksObenVerlauf,orange_verlauf);
				Rect RechtsObenVerlauf = new Rect( Screen.width/2+LoadingScreen.width/2-1,Screen.height/2-orange_verlauf.height/2-100, orange_verlauf.width, orange_verlauf.height+200 );
				GUI.DrawTexture(RechtsObenVerlauf,orange_verlauf);
			}
		}
	}
}
