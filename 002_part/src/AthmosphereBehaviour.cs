/*
 * Works out where the sun stands in the sky each frame from the date, time and observer
 * coordinates, then drives the sky dome, sun, ground fog, cloud layer and starfield from that
 * position. Update calls getHorizontalSunPosition, which turns year, month, day and UT into the
 * day count d, moves the sun's ecliptic position into equatorial coordinates and passes them to
 * convertEquatorialToHorizontal. That method reads the same d again to get azimuth and altitude,
 * builds a sun direction vector from them and samples gradient textures through
 * getInterpolatedColor for fog density, fog colour, light colour and sun sphere colour. Start must
 * cache the helper scripts before the first Update. setTime, setFog, setUserFogDensity and
 * setLowProfile are the public ways to change the inputs.
 */
using UnityEngine;

public class AthmosphereBehaviour : MonoBehaviour {
	
	public 	float minute 	= 0;
	public  int second		= 0;
	/// <summary>
	/// Hours of the day as a decimal, set by setTime; getHorizontalSunPosition adds UT/24 to d, and
	/// the starfield time is taken from UT * 3600 seconds.
	/// </summary>
	public 	float UT		= 0;
	public 	int latitude	= 0;
	public 	int longitude	= 0;
	/// <summary>
	/// altitude and azimuth are overwritten every frame by Update through the out parameters, so
	/// values set on them are not kept.
	/// </summary>
	public 	float altitude	= 90f;
	public 	float azimuth	= 0f;
	
	/// <summary>
	/// Day count shared between getHorizontalSunPosition, which writes it, and
	/// convertEquatorialToHorizontal, which reads it; the first must run before the second in the
	/// same frame.
	/// </summary>
	private float d = 0;
	private bool isNight 			= false;
	public 	float sunsetTime		= 0f;
	public 	float sundawnTime		= 0f;
	
	private bool isLowProfile		= false;

	public int day = 12;
	public int month = 6;
	public int year = 2008;
	public float hour = 12;
	public GameObject	_SkyDome;
	public GameObject	_Sun;
	public GameObject	_GroundFog;
	public GameObject	_CloudLayer;
	public GameObject	_Starfield;	// Der Sternenhintergrund	
	public float 		mGlobalFogDensityMultiplier = 1.0f;
	private float 		mSceneFogDensityMultiplier;
	private float 		mUserFogDensity;
	
	public Texture2D[]	_SkyGradientsImages;	// SkyGradientsImages with different colors
	public Texture2D[] 	_SunColorImages;
	
	public int			currentSkyGradientImageIndex = 0;
	public int			currentSunColorImageIndex = 0;
	
	private SunBehaviour			_SunScript;
	private GroundFogBehaviour		_GroundFogScript;
	private CloudLayerBehaviour		_CloudLayerScript;
	private StarfieldBehaviour		_StarfieldScript;
	
	private PlayStateGUI PSGUI;
	
	/// <summary>
	/// Update uses these cached script references every frame, so _Sun, _GroundFog, _CloudLayer and
	/// _Starfield must hold the matching components.
	/// </summary>
	void Start () { 
		this.mSceneFogDensityMultiplier = 1.0f;

		this._SunScript 		= this._Sun.GetComponent(typeof(SunBehaviour)) as SunBehaviour;
		this._GroundFogScript 	= this._GroundFog.GetComponent(typeof(GroundFogBehaviour)) as GroundFogBehaviour;
		this._CloudLayerScript 	= this._CloudLayer.GetComponent(typeof(CloudLayerBehaviour)) as CloudLayerBehaviour;
		this._StarfieldScript 	= this._Starfield.GetComponent(typeof(StarfieldBehaviour)) as StarfieldBehaviour;
	}
	
	/// <summary>
	/// Splits decimal hours into whole hours and minutes; e.g. 13.75 gives hour 13 and minute 45,
	/// while second is left as it is.
	/// </summary>
	public void setTime (float param) { 
		this.UT = param;
		this.hour = (int) Mathf.Floor(param);
		this.minute = (param - this.hour) * 60;
	}
	
	/// <summary>
	/// Once set, low profile stays on; the sky dome then gets a gray colour instead of the fog,
	/// cloud and star updates.
	/// </summary>
	public void setLowProfile() {
		this.isLowProfile = true;
		this._GroundFog.active = false;
		this._CloudLayer.active = false;
	}
	
	void Update ()
	{
		float jday 				= getJulianDayFromGregorianDateTime( this.year, this.month, this.day, (int) this.hour, (int) this.minute, this.second );
		getHorizontalSunPosition ( jday , this.longitude , this.latitude , out azimuth , out altitude );
		
	}
	
	/// <summary>
	/// Shifts the value by one turn at most, so -30 becomes 330 and 400 becomes 40, but -400
	/// becomes -40.
	/// </summary>
	private float normalizeAngle (float val) { if(val < 0) { val += 360.0f; } if(val > 360) { val -= 360; } return val; }
	
	private void convertRectangularToSpherical (float x, float y, float z, out float rasc, out float decl, out float dist) {
		dist = Mathf.Sqrt( x*x + y*y + z*z );
		// Atan2 keeps the right ascension in -180 to 180 degrees and the declination in -90 to 90.
		rasc = Mathf.Atan2( y , x ) * Mathf.Rad2Deg;
		decl = Mathf.Atan2 ( z , Mathf.Sqrt ( x*x + y*y ) ) * Mathf.Rad2Deg;
	}
	
	private void convertSphericalToRectangular (float rasc, float decl, float dist, out float x, out float y, out float z) {
		x =  dist * Mathf.Cos( rasc * Mathf.Deg2Rad ) * Mathf.Cos( decl * Mathf.Deg2Rad );
		y =  dist * Mathf.Sin( rasc * Mathf.Deg2Rad ) * Mathf.Cos( decl * Mathf.Deg2Rad );
		z =  dist * Mathf.Sin( decl * Mathf.Deg2Rad );
	}
	
	private void convertEquatorialToHorizontal (double jday, float longitude, float latitude, float rasc, float decl, out float azimuth, out float altitude) {
       
        double w = (282.9403991699219 + (4.70935e-05 * this.d));
        float M = 356.0470f + (0.98560023f * this.d);
        double L = w + M;

        // The hour angle grows with the fraction of d as a day in degrees; at d = 3086.5 that term
        // adds 180.
        double HA = longitude + L + 180.0 + ((this.d % 1f) * 360f) - rasc;

        float x = Mathf.Cos((float)HA * Mathf.Deg2Rad) * Mathf.Cos(decl * Mathf.Deg2Rad);
        float y = Mathf.Sin((float)HA * Mathf.Deg2Rad) * Mathf.Cos(decl * Mathf.Deg2Rad);
        float z = Mathf.Sin(decl * Mathf.Deg2Rad);

        // Rotating by the latitude tilts the equatorial vector into the local horizon frame, where
        // zhor is the height above the horizon.
        float xhor = x * Mathf.Sin(latitude * Mathf.Deg2Rad) - z * Mathf.Cos(latitude * Mathf.Deg2Rad);
        float yhor = y;
        float zhor = x * Mathf.Cos(latitude * Mathf.Deg2Rad) + z * Mathf.Sin(latitude * Mathf.Deg2Rad);
        azimuth		= Mathf.Atan2(yhor, xhor) * Mathf.Rad2Deg;
        altitude	= Mathf.Atan2(zhor, Mathf.Sqrt(xhor * xhor + yhor * yhor)) * Mathf.Rad2Deg;
		
		Vector3 tempSunDir;
		// azimut and altitude are angles in degree...
		tempSunDir.x = -1 * Mathf.Sin( azimuth * Mathf.Deg2Rad );
		// The y term is negated, so when the sun is above the horizon the vector points down,
		// along the light.
		tempSunDir.y = -1 * Mathf.Sin( altitude * Mathf.Deg2Rad );
		
		tempSunDir.z = -1 * Mathf.Cos( azimuth * Mathf.Deg2Rad );
		this._SkyDome.renderer.material.SetVector("_sunDirection", tempSunDir.normalized);
		
		float offset = Vector3.Dot(tempSunDir, Vector3.up);
		// Since the y part is -sin(altitude), offset is 0 with the sun straight overhead, 0.5 at
		// the horizon and 1 straight below.
		offset = offset * 0.5f + 0.5f;			// Remapping
		
		float currentFogDensity;
		currentFogDensity = this.getFogDensity(tempSunDir);
		Color fogColor = this.getFogColor(tempSunDir);
		Color lSunColor = this.getSunLightColor(tempSunDir);
		Color _SunColor = this.getSunSphereColor(tempSunDir);
		
		if (!this.isLowProfile) {
			this._SkyDome.renderer.material.SetFloat("_offset", offset);
			this._SkyDome.renderer.material.SetTextureOffset("_DepthTex", new Vector2(offset, 0f));
			
			this._GroundFogScript.setColor(fogColor);
			this._GroundFogScript.setDensity(currentFogDensity * 0.1f + this.mUserFogDensity);
			this._GroundFogScript.setVerticalDecay(0.2f);
			this._GroundFogScript.setGroundLevel(20);
			this._GroundFogScript.setCameraHeight(Camera.main.transform.position.y);
			
			this._CloudLayerScript.setSunDirection(tempSunDir);
			this._CloudLayerScript.setSunColor(lSunColor);
			this._CloudLayerScript.setFogColor(fogColor);
			// Alpha follows the ambient gray: 0.3 gives 0.6, while anything up to 0.1 gives 0.
			this._CloudLayerScript.setMainColor(new Color(
					RenderSettings.ambientLight.r,
					RenderSettings.ambientLight.g,
					RenderSettings.ambientLight.b,
					(RenderSettings.ambientLight.grayscale > 0.1f) ? RenderSettings.ambientLight.grayscale*2 : 0.0f
					)
				);
			
			double julianDay = getJulianDayFromGregorianDateTime ( this.year, this.month, this.day, this.UT * 3600 );
			int nTmpJD		= (int) julianDay;
			// The Julian day starts at noon, so this fraction is 0 at UT 12 and 0.5 at UT 0
			// (2454629.5 truncated to 2454629).
			float relDayTime = (float) (julianDay - nTmpJD);
			
			_StarfieldScript.setFogColorAlpha(1 - fogColor.a);
			_StarfieldScript.setRelDayTime(relDayTime);
			
			
			// Scaling by the gray of the sun light darkens the fog colour as the light fades.
			RenderSettings.fogColor = fogColor * lSunColor.grayscale;
		} else {
			RenderSettings.fogColor = fogColor * 0.2f;
			_SkyDome.renderer.material.SetColor("_Color", new Color(lSunColor.grayscale, lSunColor.grayscale, lSunColor.grayscale) * new Color(_SunColor.grayscale, _SunColor.grayscale, _SunColor.grayscale));
		}

		_SunScript.setSunDirection(tempSunDir);
		_SunScript.setSunSphereColor(_SunColor);
		_SunScript.setSunLightColor(lSunColor);
		
		// Light intensity drops with the square of the gradient fog density and with the user fog;
		// e.g. density 0.5 and user fog 0.1 give 0.65.
		_Sun.light.intensity = 1.0f - Mathf.Pow(currentFogDensity, 2) * 1 - this.mUserFogDensity;
		
		Quaternion newRot = Quaternion.Euler(altitude - 20, azimuth - 90, 0);
		_Sun.transform.rotation = newRot;
		
		// Uses the intensity just set on the light, so the fog thins as the light dims.
		RenderSettings.fogDensity = Mathf.Pow(currentFogDensity, 2) * 0.01f * _Sun.light.intensity + this.mUserFogDensity;
	}
	
	public float getFogDensity (Vector3 sunDir) {
		Vector3 inverseSunDir = sunDir;
		// Flipping y makes the offset sin(altitude) * 0.5 + 0.5, so the density is read at offset
		// 1 with the sun overhead, the opposite end from getFogColor.
		inverseSunDir.y *= -1;
				
		float dotResult = Vector3.Dot(inverseSunDir, Vector3.up);
		float offset 	= dotResult * 0.5f + 0.5f;
		
		return getInterpolatedColor(offset, 1.0f, false, _SkyGradientsImages[currentSkyGradientImageIndex]).a;
	}

	public Color getFogColor (Vector3 sunDir) {
		float dotResult = Vector3.Dot(sunDir, Vector3.up);
		float offset 	= dotResult * 0.5f + 0.5f;
		
		Color targetColor = getInterpolatedColor(offset, 1.0f, false, _SkyGradientsImages[currentSkyGradientImageIndex]);
		return targetColor;
	}
	
	public Color getSunLightColor (Vector3 sunDir) { 
		float dotResult = Vector3.Dot(sunDir, Vector3.up);
		float offset 	= dotResult * 0.5f + 0.5f;
		
		// The row is picked by the same offset as the column, so the light colour comes from a
		// diagonal of the gradient.
		Color lSunColor = getInterpolatedColor(offset, offset, false, _SkyGradientsImages[currentSkyGradientImageIndex]);
		
		float avg = (lSunColor.r + lSunColor.g + lSunColor.b) / 3.0f;	// Make it gray scale
		lSunColor = new Color(avg, avg, avg, 1.0f);
		
		return lSunColor;
	}
	
	public Color getSunSphereColor (Vector3 sunDir) {
		float dotResult = Vector3.Dot(sunDir, Vector3.up);
		// The horizon maps to 1.3; values outside 0 to 1 are pinned to the first or last column of
		// the sun colour texture.
		dotResult = dotResult*2 + 1.3f;
		
		Color targetColor = getInterpolatedColor(dotResult, 1.0f, false, _SunColorImages[currentSunColorImageIndex]);
		return targetColor;
	}
	
	private void getHorizontalSunPosition (float jday, float longitude, float latitude, out float azimuth, out float altitude) {
		// Whole-day part uses integer division on the year, month and day fields, not the
		// parameters; for 12 June 2008 it gives 736936 - 3515 + 183 + 12 - 730530 = 3086, plus
		// UT/24.
		this.d = (367 * year 
         - 7 * ( year + ((month + 9) / 12) ) / 4 
         + 275 * month / 9 
         + day 
         - 730530) 
         + this.UT / 24;
        
        double w = (282.9403991699219 + 4.70935e-05d * this.d);
        double e = (0.01670899987220764 - 1.151e-09d * this.d);
        float M = 356.0470f + (0.98560023f * this.d);
        double oblecl = (23.439300537109375 - 3.563e-07d * d);

        // E is in degrees like M, so it is converted to radians for Cos and Sin below.
        double E = M + e * Mathf.Sin(M * Mathf.Deg2Rad) * (1.0 + e * Mathf.Cos(M * Mathf.Deg2Rad));

        double xv = Mathf.Cos((float)E * Mathf.Deg2Rad) - e;
        double yv = Mathf.Sin((float)E * Mathf.Deg2Rad) * Mathf.Sqrt((float)(1.0 - e * e));

        // v holds the distance in the orbit plane and r the angle, offset by w.
        float v = Mathf.Sqrt((float)(xv * xv + yv * yv));
        float r = Mathf.Atan2((float)yv, (float)xv) * 57.2957795f + (float)w;

        float xWorld = v * Mathf.Cos(r * Mathf.Deg2Rad);
        float yWorld = v * Mathf.Sin(r * Mathf.Deg2Rad);
        float zWorld = 0;

        float xEq = xWorld;
        // Rotating about the x axis by oblecl moves the point from ecliptic to equatorial
        // coordinates; zWorld is 0, so only the yWorld terms count.
        float yEq = yWorld * Mathf.Cos((float)oblecl * Mathf.Deg2Rad) - zWorld * Mathf.Sin((float)oblecl * Mathf.Deg2Rad);
        float zEq = yWorld * Mathf.Sin((float)oblecl * Mathf.Deg2Rad) + zWorld * Mathf.Cos((float)oblecl * Mathf.Deg2Rad);

        float a; 
		float b; 
		float c;
		
        convertRectangularToSpherical(xEq, yEq, zEq, out a, out b, out c);
		
        convertEquatorialToHorizontal(jday, longitude, latitude, a, b, out azimuth, out altitude);
        
		
    }
	
	// Gregorian date to Julian date.
	// From NOVAS function julian_date.
	private int getJulianDayFromGregorianDate (int year, int month, int day) {
		// tmp is 1 for January and February and 0 otherwise, so the counted year begins in March;
		// 12 June 2008 gives 2454630.
		int tmp 		= (14 - month) / 12;
		int year_tmp	= year + 4800 - tmp;
		int month_tmp	= month + (12 * tmp) - 3;
		return day + (((153 * month_tmp) + 2) / 5) + (365 * year_tmp) + (year_tmp/4) - (year_tmp/100) + (year_tmp/400) - 32045;
	}
	
	// Julian day number from Gregorian date and time.
	// second is passed as float to allow decimals.
	private float getJulianDayFromGregorianDateTime (int year, int month, int day, int hour, int minute, float second) {
		int jdn 		= getJulianDayFromGregorianDate(year, month, day);
		// Subtracting 12 hours makes the fraction 0 at noon, because the day number starts there.
		float jdfrac 	= (( hour - 12  ) / 24.0f) + (minute / 1440.0f) + (second / 86400.0f);
		return jdn + jdfrac;
	}
	
	// Julian day additional method with the seconds from midnight as input and minus 0.5 days
	// Julian days starts at noon
	// A double, since a float near 2.45 million days keeps the day only to a quarter.
	private double getJulianDayFromGregorianDateTime (int year, int month, int day, float secondsFromMidnight) {
		int jdn 		= getJulianDayFromGregorianDate(year, month, day);
		float jdfrac 	= (secondsFromMidnight / 86400.0f) - 0.5f;
		return jdn + (double) jdfrac;
	}
	
	// Calculates a gregorian date from the julian day.
	// Algorithm from "Explanatory Supplement to the Astronomical Almanac".
	private void getGregorianDateFromJulianDay (int julianDay, out int year, out int month, out int day) {
		int jdn = julianDay;
		int tmp = jdn + 32044;
		// n1 counts 400-year cycles of 146097 days, n2 centuries, n3 four-year cycles of 1461 days
		// and n4 years, each time keeping the rest in tmp.
		int n1	= tmp / 146097;
		tmp = tmp % 146097;
		int n2	= (( tmp/36524 + 1) * 3) / 4;
		tmp = tmp - n2 * 36524;
		int n3	= tmp / 1461;
		tmp = tmp % 1461;
		int n4	= ((tmp / 365 + 1) * 3 ) / 4;
		tmp = tmp - n4 * 365;
		// compute and return gregorian calendar date
		int y	= n1*400 + n2*100 + n3*4 + n4;
		// m counts months from March, so (m+2) % 12 + 1 turns it back into a calendar month and
		// the year steps on for January and February.
		int m	= (tmp*5+308) / 153 - 2;
		int d	= tmp - (m+4)*153 / 5 + 122;
		
		year 	= y - 4800 + ((m+2)/12);
		month	= ((m+2) % 12) + 1;
		day		= d + 1;
	}
	
	private void getGregorianDateTimeFromJulianDay (float julianDay, out int year, out int month, out int day, out int hour, out int minute, out float second) {
		// Adding 0.5 moves the day boundary from noon to midnight; e.g. 2454629.75 gives day
		// 2454630 and 21600 seconds, which is 6:00:00.
		int calcDay = (int) Mathf.Floor(julianDay + 0.5f);
		getGregorianDateFromJulianDay(calcDay, out year, out month, out day);
		
		float a = (julianDay + 0.5f - calcDay) * 86400;
		hour 	= (int) Mathf.Floor(a / 3600);
		a 		-= hour * 3600;
		minute 	= (int) Mathf.Floor(a / 60);
		a 		-= minute * 60;
		second 	= a;
	}
	
	// Not in use	
	private void getGregorianDateFromJulianDay (float julianDay, out int year, out int month, out int day) {
		int hour;
		int minute;
		float second;
		
		getGregorianDateTimeFromJulianDay(julianDay, out year, out month, out day, out hour, out minute, out second);
	}
	
	public bool Night ()
	{
		return this.isNight;
	}
	
	public void setFog(bool val) {
		
		if(val) {
			// Both texture arrays need at least two entries, because fog on selects index 1.
			this.currentSkyGradientImageIndex 	= 1;
			this.currentSunColorImageIndex 		= 1;
		} else {
			this.currentSkyGradientImageIndex 	= 0;
			this.currentSunColorImageIndex 		= 0;
		}
		
		// The getters read the new index on the next frame either way; only the sky dome texture
		// depends on the profile.
		if(!this.isLowProfile) {
			_SkyDome.renderer.material.SetTexture("_GradientTex", _SkyGradientsImages[ currentSkyGradientImageIndex ]);
		}
	}
	
	public void setUserFogDensity (float userfog) { this.mUserFogDensity = userfog; }
	
	public Color getInterpolatedColor( float fx, float fy, bool wrapX, Texture2D lookupTexture)
	{	
		int texWidth 		= lookupTexture.width;
		int texHeight 		= lookupTexture.height;
		
		// y-coordinate simply clamped
		int y 				= (int)Mathf.Floor( Mathf.Abs(fy) * (texHeight-1) );
		// fy is taken as an absolute value and clamped, so it picks one row with no blending.
		y 					= Mathf.Max( 0, Mathf.Min(y, (texHeight-1)) );
		
		// x can be wrapped or clamped
		float rX 			= fx * (texWidth - 1);
		int pX1				= (int) Mathf.Floor( rX ); 
		int pX2				= (int) Mathf.Ceil( rX ); 
		
		if (wrapX) {
			// Wrapping keeps negative columns in range; e.g. -1 with width 256 becomes 255.
			pX1				= ((pX1 % texWidth) + texWidth) % texWidth;
			pX2				= ((pX2 % texWidth) + texWidth) % texWidth;
		} else {
			pX1				= Mathf.Max( 0, Mathf.Min(pX1, (texWidth-1)) );
			pX2				= Mathf.Max( 0, Mathf.Min(pX2, (texWidth-1)) );
		}
		// Blend based on fractionals
		Color rColor1 		= lookupTexture.GetPixel(pX1, y);
		Color rColor2		= lookupTexture.GetPixel(pX2, y);
		// For fx 0.5 and width 256, rX is 127.5, so columns 127 and 128 are mixed half and half.
		float rWeight		= rX - pX1;
		Color rOutput 		= rColor1 * (1 - rWeight) + rColor2 * rWeight;
		return rOutput;
	}
}
