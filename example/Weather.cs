// The weather objects of the level scenes: "WeatherSystem" (AthmosphereBehaviour with the sky dome, sun, ground fog,
// cloud layer and star field as its children, so Player's "shipSwapped" broadcast reaches them) and "RainEmitter".
// The gradient and sun-colour images are small ramps, so every pixel differs and the looked-up colours read back.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>"WeatherSystem": AthmosphereBehaviour and the sky objects it drives.</summary>
	public static GameObject BuildWeatherSystem()
	{
		GameObject weather = new GameObject("WeatherSystem");
		AthmosphereBehaviour athmosphere = (AthmosphereBehaviour)weather.AddComponent(typeof(AthmosphereBehaviour));
		athmosphere._SkyGradientsImages = new Texture2D[] { Ramp("SkyGradient0", 8, 4, 0f), Ramp("SkyGradient1", 8, 4, 1f) };
		athmosphere._SunColorImages = new Texture2D[] { Ramp("SunColor0", 8, 2, 0f), Ramp("SunColor1", 8, 2, 1f) };

		GameObject sky = Sphere("SkyDome", weather);
		SkydomeBehaviour skydome = (SkydomeBehaviour)sky.AddComponent(typeof(SkydomeBehaviour));
		skydome.mMaterials = new Material[] { new Material(), new Material() };
		skydome.mMaterials[0].name = "Skydome";
		skydome.mMaterials[1].name = "SkydomeFallback";
		skydome.mFallbackMesh = new Mesh();
		athmosphere._SkyDome = sky;

		GameObject sun = Sphere("Sun", weather);
		sun.AddComponent(typeof(SunBehaviour));
		Light light = (Light)sun.AddComponent(typeof(Light));
		light.type = LightType.Directional;
		sun.AddComponent(typeof(LensFlare));
		athmosphere._Sun = sun;

		GameObject fog = Sphere("GroundFog", weather);
		fog.AddComponent(typeof(GroundFogBehaviour));
		athmosphere._GroundFog = fog;

		GameObject clouds = Sphere("CloudLayer", weather);
		clouds.AddComponent(typeof(CloudLayerBehaviour));
		athmosphere._CloudLayer = clouds;

		GameObject stars = Sphere("Starfield", weather);
		stars.AddComponent(typeof(StarfieldBehaviour));
		athmosphere._Starfield = stars;
		return weather;
	}

	/// <summary>"RainEmitter": RainSystemBehaviour on a particle emitter, not emitting until rain is set.</summary>
	public static GameObject BuildRainEmitter()
	{
		GameObject rain = new GameObject("RainEmitter");
		ParticleEmitter emitter = (ParticleEmitter)rain.AddComponent(typeof(ParticleEmitter));
		emitter.emit = false;
		rain.AddComponent(typeof(RainSystemBehaviour));
		return rain;
	}

	/// <summary>A child with a mesh and a renderer with its own material.</summary>
	static GameObject Sphere(string name, GameObject parent)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		g.AddComponent(typeof(MeshFilter));
		Renderer r = (Renderer)g.AddComponent(typeof(MeshRenderer));
		r.sharedMaterial = new Material();
		r.sharedMaterial.name = name;
		return g;
	}

	/// <summary>A placeholder image whose pixels differ: red falls 1..0 along x, green rises 0..1 along y, blue is
	/// the given value, alpha is half of blue plus half of red.</summary>
	static Texture2D Ramp(string name, int width, int height, float blue)
	{
		Texture2D t = Blank(name, width, height);
		for (int y = 0; y < height; y++)
			for (int x = 0; x < width; x++)
				t.SetPixel(x, y, new Color(1f - x / (width - 1f), y / (height - 1f), blue, blue * 0.5f + (1f - x / (width - 1f)) * 0.5f));
		t.Apply();
		return t;
	}
}
