using UnityEngine;

/// <summary>
/// Follows the player at a fixed height and writes the cloud settings into its material's shader
/// properties.
/// </summary>
public class CloudLayerBehaviour : MonoBehaviour {
	private Transform target;
	private bool mIsAnimating;
	private Vector2 mCloudSpeed;
	private float mCloudBlendTime;			
	private Vector2 mCloudMassOffset;					// offset of the main clouds relative to the horizontal plane
	private Vector2 mCloudDetailOffset; 					// offset of the cloud details relative to cloudMassOffset
	private float mCloudCover;											// the relative amount of clouds ( 0 = clear, 1 = completely overcast )
	private float mCloudMassBlend;
	private Texture2D mCloudCoverLookup;
	private Color _MainColor;
	// Use this for initialization
	void Start () {
		// Takes the first Player-tagged object and throws if none exists.
		target = GameObject.FindGameObjectsWithTag("Player")[0].transform;
		setAnimating(true);			
		setCloudCover( 0.5f );
		setCloudMassBlend( 0.5f );
		// Order matters: setCloudBlendTime resets the mass blend to 0, replacing the 0.5 set just
		// above.
		setCloudBlendTime( 100.0f );
		setCloudSpeed( Vector2.zero );	
	}
	
	// Update is called once per frame
	void Update () {
		Transform myTransform = transform;
		// Only x and z follow the player, and the height stays at 30.
		Vector3 newPosition = new Vector3(target.position.x, 30.0f, target.position.z);
		myTransform.position = newPosition;
	}
	
	public void shipSwapped()
	{
		target = GameObject.FindGameObjectsWithTag("Player")[0].transform;
	}
	
	private bool isAnimating() {
		return mIsAnimating;
	}
	
	private void setAnimating( bool animating ) {
		mIsAnimating = animating;
	}
	
	private void setCloudSpeed( Vector2 cloudSpeed ) {
		mCloudSpeed = cloudSpeed;
	}
	
	private Vector2 getCloudSpeed() {
		return mCloudSpeed;
	}
	
	public void setMainColor(Color mainColor)
	{
		_MainColor = mainColor;
		this.renderer.material.SetColor("_Color", _MainColor);
	}
	
	private void setCloudBlendTime( float CloudBlendTime ) {
		mCloudBlendTime = CloudBlendTime;
	
		// reset offsets
		renderer.material.SetTextureOffset( "_CloudTex1", new Vector2(mCloudBlendTime * 4.0f * 0.25f, 0.0f) );
		// The x offset is blendTime * 4 * 0.25, which equals blendTime, so 100 gives (100, 0).
		renderer.material.SetTextureOffset( "_CloudTex2", new Vector2(mCloudBlendTime * 4.0f * 0.25f, 0.0f) );
	
		// disable mix between both layers
		setCloudMassBlend( 0.0f );
	}
	
	private float getCloudBlendTime() {
		return mCloudBlendTime;
	}
	
	public void setSunDirection( Vector3 sunDir ) {
		renderer.material.SetVector("_SunDirection", new Vector4(sunDir.x, sunDir.y, sunDir.z, 1.0f));
	}
	
	public void setSunColor( Color sunCol ) {
		renderer.material.SetColor("_SunColor", sunCol);
	}
	
	public void setFogColor( Color fogCol ) {
			renderer.material.SetColor("_FogColor", fogCol);
	}		
	/// <summary>
	/// Defines the cloud offsets.
	/// </summary>
	/// <param name="cloudMassOffset">
	/// A <see cref="Vector2"/>
	/// The offset of the main clouds. ( x = horizontal, y = depth )
	/// </param>
	/// <param name="cloudDetailOffset">
	/// A <see cref="Vector2"/>
	/// The offset of the details relative to the main clouds. ( x = horizontal, y = depth )
	/// </param>
	private void setCloudMassDetailOffset( Vector2 cloudMassOffset, Vector2 cloudDetailOffset ) {
		renderer.material.SetVector( "_CloudMassDetailOffset", new Vector4( cloudMassOffset.x, cloudMassOffset.y, cloudDetailOffset.x, cloudDetailOffset.y ) );
		mCloudMassOffset = cloudMassOffset;
		mCloudDetailOffset = cloudDetailOffset;
	}
	
	private Vector2 getCloudMassOffset() {
		return mCloudMassOffset;
	}
	
	private Vector2 getCloudDetailOffset() {
		return mCloudDetailOffset;
	}
	
	private void setCloudMassBlend( float cloudMassBlend ) {
		mCloudMassBlend = cloudMassBlend;
		renderer.material.SetFloat("_CloudMassBlend", cloudMassBlend );
	}
	
	private float getCloudMassBlend() {
		return mCloudMassBlend;
	}
	/// <summary>
	/// Define the amount of clouds
	/// </summary>
	/// <param name="cloudCover">
	/// A <see cref="System.Single"/>
	/// value between 0 and 1. ( 0 = clear, 1 = completely overcast )
	/// </param>
	private void setCloudCover( float cloudCover ) {
		mCloudCover = cloudCover;
		
		float cloudCoverThreshold = 0.0f;
		
		// A lookup texture supplies the threshold from its red channel, sampled at x = cover on
		// the top row. Without one, the threshold is 1 - cover: cover 0.8 gives 0.2.
		if ( mCloudCoverLookup != null )
			cloudCoverThreshold = getInterpolatedColor( cloudCover, 1.0f, false, mCloudCoverLookup ).r;
		else
			cloudCoverThreshold = 1.0f - cloudCover;
		
		renderer.material.SetFloat("_CloudCoverageThreshold", cloudCoverThreshold );
	}
	
	private float getCloudCover() {
		return mCloudCover;
	}
	
	private void setCloudCoverLookup( Texture2D cloudCoverLookup ) {
		mCloudCoverLookup = cloudCoverLookup;
	}
	
	private void disableCloudCoverLookup() {
		// Destroys the texture object itself, not just this reference.
		GameObject.Destroy( mCloudCoverLookup );
		mCloudCoverLookup = null;
	}
	
	/// <summary>
	/// Samples at normalized fx and fy. x blends linearly between two neighbouring pixels, and y
	/// takes the row at or below.
	/// </summary>
	private Color getInterpolatedColor( float fx, float fy, bool wrapX, Texture2D lookupTexture) {
					
		int xCount = lookupTexture.width;
		int yCount = lookupTexture.height;
					
		// The absolute value of fy is used, then clamped to a row. fy 1 on a texture 8 pixels high
		// gives row 7.
		int y = (int)Mathf.Floor( Mathf.Abs( fy ) * ( yCount - 1 ) );
					
		y = Mathf.Max( 0, Mathf.Min( y, yCount - 1 ) );
					
		// Example: width 5 and fx 0.3 give ox 1.2, so pixels 1 and 2 are blended as 0.8 * c0 + 0.2
		// * c1.
		float ox = fx * ( xCount - 1.0f );
		int x0 = (int)Mathf.Floor( ox );
		int x1 = (int)Mathf.Ceil( ox );
					
		if( wrapX ) {
			// Wraps negative indices too: with width 5, -1 becomes 4.
			x0 = ( x0 % xCount + xCount ) % xCount;
			x1 = ( x1 % xCount + xCount ) % xCount;
		}else{
			x0 = Mathf.Max( 0, Mathf.Min( x0, xCount - 1 ) );
			x1 = Mathf.Max( 0, Mathf.Min( x1, xCount - 1 ) );
		}
					
		Color c0 = lookupTexture.GetPixel( x0, y );
		Color c1 = lookupTexture.GetPixel( x1, y );
					
		// When ox is a whole number, x0 equals x1 and the weight is 0.
		float c = ox - x0;
		Color cx;
		cx = c0 * ( 1.0f - c ) + c1 * c;
		return cx;
					
	}
}
