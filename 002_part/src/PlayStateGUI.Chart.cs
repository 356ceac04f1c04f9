using UnityEngine;

/// <summary>
/// The chart window: the map camera's picture (or the radar) around the boat, the route trail when
/// north-up, and an icon bar with size, zoom, north-up and radar buttons.
/// </summary>
public partial class PlayStateGUI {
	
	/// <summary>
	/// Must not be called before radBehav is set.
	/// </summary>
	private void ChartPanel(int windowID){ //chart window, mini (256 px map) or maximized (512 px map)
		float mapSize = isChartWindowMaximized ? 512 : 256;
		
		Rect closeButtonRect = new Rect(mapSize-13,2,19, 19); //close button
		if(GUI.Button(closeButtonRect, "", GUI.skin.customStyles[0])){
			drawChartWindow = !drawChartWindow;
		}
		
		// The radar belongs to the current player boat, which is replaced on every restart.
		RadarBehaviour currentRadar = target.GetComponent(typeof(RadarBehaviour)) as RadarBehaviour;
		if(currentRadar != radBehav){
			radBehav = currentRadar;
			// An active radar is switched on again on the new boat, so the toggle state carries
			// over.
			if(isRadarActive && radBehav != null)
				radBehav.setRadar(true);
		}
		
		// The map camera looks straight down on the boat, course-up or with north (-x) at the top.
		Camera mapCamera = GameObject.Find("MapCamera").camera;
		mapCamera.transform.position = new Vector3(targetTransform.position.x, mapCamera.transform.position.y, targetTransform.position.z);
		// A yaw of 270 puts world -x at the top of the picture.
		mapCamera.transform.rotation = Quaternion.Euler(90, isChartNorthAligned ? 270 : targetTransform.eulerAngles.y, 0);
		
		Rect mapRect = new Rect(5,26,mapSize,mapSize);
		if(!isRadarActive){
			GUI.DrawTexture(mapRect, ChartRadarRT); //map camera image
			if(isChartNorthAligned && RouteTexture != null){ //route trail: its 1024 px span the 3200 m world with z to the right and x downwards, like the north-up map
				// An orthographicSize of 300 shows 600 m. On the 256 px map that is about 0.43
				// px/m, so the 3200 m trail is drawn about 1365 px wide.
				float pixelsPerMetre = mapSize/(2*mapCamera.orthographicSize);
				GUI.BeginGroup(mapRect);
				// The texture origin is world (0, 0), shifted so that the boat's z and x fall on
				// the map centre. The group clips the rest.
				GUI.DrawTexture(new Rect(mapSize/2 - targetTransform.position.z*pixelsPerMetre, mapSize/2 - targetTransform.position.x*pixelsPerMetre, 3200*pixelsPerMetre, 3200*pixelsPerMetre), RouteTexture);
				GUI.EndGroup();
				GUI.DrawTexture(new Rect(9,30,48,48), ChartWindrose); //north is up
			}
		}else if(radBehav != null){ //radar display of the boat's surroundings
			GUI.DrawTexture(mapRect, RadarTexture);
			GUI.DrawTexture(mapRect, radBehav.radarHits);
			GUI.DrawTexture(mapRect, RadarOverlay);
		}
		// The 16 px icon is centred on the map, where the camera keeps the boat.
		GUI.DrawTexture(new Rect(5+mapSize/2-8, 26+mapSize/2-8, 16, 16), PositionTexture); //the boat is in the middle
		
		Rect iconBarRect = new Rect(5, 28+mapSize, mapSize, 57); //icon bar below the map, the buttons lie over its painted icons
		GUI.DrawTexture(iconBarRect, isChartWindowMaximized ? ChartMaxIconBar : ChartIconBar);
		isChartWindowMaximized = GUI.Toggle(new Rect(11, 34+mapSize, 46, 46), isChartWindowMaximized, new GUIContent("", getGUIText(43)), GUIStyle.none); //mini/max toggle, shows tooltip
		// Zoom-in clicks are ignored once orthographicSize is 100 or less.
		if(GUI.Button(new Rect(62, 34+mapSize, 46, 46), new GUIContent("", getGUIText(38)), GUIStyle.none) && mapCamera.orthographicSize > 100){ //zoom in
			zoomMap(-50);
		}
		if(GUI.Button(new Rect(113, 34+mapSize, 46, 46), new GUIContent("", getGUIText(39)), GUIStyle.none)){ //zoom out
			zoomMap(50);
		}
		isChartNorthAligned = GUI.Toggle(new Rect(164, 34+mapSize, 46, 46), isChartNorthAligned, new GUIContent("", getGUIText(44)), GUIStyle.none); //north-up toggle
		bool radarToggle = GUI.Toggle(new Rect(215, 34+mapSize, 46, 46), isRadarActive, new GUIContent("", getGUIText(45)), GUIStyle.none); //radar toggle
		// Without a radar on the boat the click is dropped and the toggle springs back.
		if(radarToggle != isRadarActive && radBehav != null){
			isRadarActive = radarToggle;
			radBehav.setRadar(isRadarActive);
		}
		
		Rect windowDragRect = new Rect(0,0,800,26); //panel drag
		// 800 px wide, so the strip covers the title bar of either window size.
		GUI.DragWindow(windowDragRect);
	}
}
