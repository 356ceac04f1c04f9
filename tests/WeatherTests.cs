// Job 20, weather and sky. The builders' gradient images are ramps: pixel (column u, row v) of image k is
// (1 - u, v, k, k/2 + (1 - u)/2), so each looked-up colour can be told from the sun offset and the fog setting.
using UnityEngine;
using Xunit;

public class WeatherTests
{
	/// <summary>
	/// Shared across the helpers. Each test sets it first, either through `Scene` or through the
	/// lookup in the conditions test.
	/// </summary>
	static AthmosphereBehaviour weather;

	/// <summary>The weather system in a small scene with what it looks up: main camera, player, water.</summary>
	static void Scene(QualityLevel quality = QualityLevel.Fantastic)
	{
		Host.Reset();
		// The quality level is set before `Build` runs, which the lowest-quality test relies on.
		QualitySettings.currentLevel = quality;
		Host.Build(() =>
		{
			GameObject cam = new GameObject("PlayerCamera");
			cam.tag = "MainCamera";
			cam.AddComponent(typeof(Camera));
			new GameObject("Player").tag = "Player";
			new GameObject("WaterObject").AddComponent(typeof(WaterObjectAquatica));
			// The weather system is built last, after the camera, player and water objects it
			// looks up already exist.
			weather = (AthmosphereBehaviour)Scenes.BuildWeatherSystem().GetComponent(typeof(AthmosphereBehaviour));
		});
	}

	/// <summary>
	/// One frame after `setTime` lets the per-frame update apply the new hour before anything is
	/// read.
	/// </summary>
	static void At(float hour) { weather.setTime(hour); Host.Step(1); }
	static Material Mat(string name) { return GameObject.Find(name).renderer.material; }
	static void Near(float expected, float actual) { Assert.InRange(actual, expected - 1e-3f, expected + 1e-3f); }
	static void Near(Color e, Color a) { Near(e.r, a.r); Near(e.g, a.g); Near(e.b, a.b); Near(e.a, a.a); }

	/// <summary>Clicks the i-th horizontal slider drawn last frame at a fraction of its width, then runs a frame.</summary>
	static void Slide(int i, float t)
	{
		// `i` counts only horizontal sliders, in draw order. In the conditions window 0 is the
		// time, 2 the fog and 3 the rain.
		Rect r = GUI.lastFrame.FindAll(c => c.kind == "HorizontalSlider")[i].rect;
		// Clicking at the slider's vertical centre and a fraction of its width sets it linearly:
		// 0.25 gives 6 h and 0.5 gives 12 h, so the slider spans 0..24.
		Host.Click(r.x + r.width * t, r.y + r.height / 2f);
		Host.Step(1);
	}

	[Fact]
	public void ConditionsWindowDrivesTimeOfDayFogAndRain()
	{
		Play.Load(2);
		Play.Click("Conditions");
		weather = (AthmosphereBehaviour)GameObject.Find("WeatherSystem").GetComponent(typeof(AthmosphereBehaviour));
		// The level starts at 14 h. Moving to 6 h must lower the sun's altitude, and moving to
		// noon must raise it.
		Assert.Equal(14f, weather.UT);
		float afternoon = weather.altitude;
		Slide(0, 0.25f);
		Near(6f, weather.UT);
		Assert.True(weather.altitude < afternoon);
		Slide(0, 0.5f);
		Near(12f, weather.UT);
		Assert.True(weather.altitude > afternoon);
		Slide(2, 0.5f);
		Assert.Same(weather._SkyGradientsImages[1], Mat("SkyDome").GetTexture("_GradientTex"));
		Assert.True(RenderSettings.fogDensity >= 0.015f);
		ParticleEmitter rain = GameObject.Find("RainEmitter").particleEmitter;
		Vector3 cam = GameObject.Find("PlayerCamera").transform.position;
		// The rain emitter follows the camera in x and z and sits at height 30.
		Assert.Equal(new Vector3(cam.x, 30f, cam.z), rain.transform.position);
		Assert.False(rain.emit);
		Slide(3, 0.5f);
		Assert.True(rain.emit);
		// Rain at half setting emits 300 to 400 particles.
		Assert.Equal(300f, rain.minEmission);
		Assert.Equal(400f, rain.maxEmission);
		Slide(3, 0f);
		Assert.False(rain.emit);
	}

	[Fact]
	public void SunRisesThroughTheMorningAndTheSunSphereFollowsIt()
	{
		Scene();
		GameObject sun = GameObject.Find("Sun");
		At(0f);
		Assert.True(weather.altitude < 0f);
		Assert.True(sun.transform.position.y < 0f);
		// With the ramp formula, (0, 1, 0, 0) is pixel u = 1, v = 1 of image 0, which is the sun
		// offset for a sun below the horizon.
		Near(new Color(0f, 1f, 0f, 0f), sun.renderer.material.GetColor("_AmbColor"));
		At(6f);
		float a6 = weather.altitude;
		At(9f);
		float a9 = weather.altitude;
		At(12f);
		Assert.True(a6 < a9 && a9 < weather.altitude && weather.altitude > 0f);
		Assert.True(sun.transform.position.y > 0f);
		Color sphere = sun.renderer.material.GetColor("_AmbColor");
		// (1, 1, 0, 0.5) is pixel u = 0, v = 1 of image 0: 1 − 0 = 1 and alpha 0 + 1/2.
		Near(new Color(1f, 1f, 0f, 0.5f), sphere);
		Near(sphere, ((LensFlare)sun.GetComponent(typeof(LensFlare))).color);
		// The lens flare and the water's sunlight colour must both take the same colour as the sun
		// sphere.
		Near(sphere, ((WaterObjectAquatica)GameObject.Find("WaterObject").GetComponent(typeof(WaterObjectAquatica))).sunLightColor);
		Assert.Equal("Skydome", Mat("SkyDome").name);
		// The star sphere turns with the hour, by tens of degrees between 3 h and noon and a few from noon to 13 h.
		Host.Step(1);
		Quaternion noon = GameObject.Find("Starfield").transform.rotation;
		At(3f);
		Host.Step(1);
		Assert.True(Quaternion.Angle(noon, GameObject.Find("Starfield").transform.rotation) > 10f);
		At(13f);
		Host.Step(1);
		Assert.InRange(Quaternion.Angle(noon, GameObject.Find("Starfield").transform.rotation), 3f, 8f);
	}

	[Fact]
	public void FogSkyCloudsAndStarsFollowTheTimeOfDayAndTheFogSetting()
	{
		Scene();
		Host.Step(1);
		Light sun = GameObject.Find("Sun").light;
		foreach (bool fog in new[] { false, true })
			foreach (float hour in new[] { 9f, 21f })
			{
				// `k` selects gradient image 0 or 1, and `user` is the extra fog density added on
				// top.
				float k = fog ? 1f : 0f, user = fog ? 0.02f : 0f;
				weather.setFog(fog);
				weather.setUserFogDensity(user);
				At(hour);
				Material sky = Mat("SkyDome");
				Assert.Same(weather._SkyGradientsImages[(int)k], sky.GetTexture("_GradientTex"));
				float off = sky.GetFloat("_offset");
				// The offset stays below 0.5 in the morning and above 0.5 in the evening.
				Assert.True(hour < 12f ? off < 0.5f : off > 0.5f);
				Near(off, sky.GetTextureOffset("_DepthTex").x);
				// The ramp pixel at u = off, v = 1 of image k, built from the formula in the
				// header.
				Color fogColor = new Color(1f - off, 1f, k, k / 2f + (1f - off) / 2f);
				// For example, off = 0.25 and k = 0 give grey = (0.75 + 0/3 + 0) / 3 = 0.25 and
				// density = 0.125.
				float grey = (1f - off + Mathf.Floor(off * 3f) / 3f + k) / 3f, density = k / 2f + off / 2f;
				Near(new Color(grey, grey, grey, 1f), sun.color);
				// With that example, intensity = 1 − 0.015625 − 0 = 0.984375.
				Near(1f - density * density - user, sun.intensity);
				// The fog density depends on the sun intensity already set this frame.
				Near(density * density * 0.01f * sun.intensity + user, RenderSettings.fogDensity);
				Near(fogColor * grey, RenderSettings.fogColor);
				Near(fogColor, Mat("GroundFog").GetColor("_fogColor"));
				Near(density * 0.1f + user, Mat("GroundFog").GetFloat("_fogDensity"));
				Near(fogColor, Mat("CloudLayer").GetColor("_FogColor"));
				Near(sun.color, Mat("CloudLayer").GetColor("_SunColor"));
				// Star alpha is (1 − fog alpha) · 10, so stars fade as the fog colour's alpha
				// grows.
				Near((1f - fogColor.a) * 10f, Mat("Starfield").GetColor("_Color").a);
			}
	}

	[Fact]
	public void LowestQualityTurnsGroundFogAndCloudsOffAndUsesTheFallbackSky()
	{
		Scene(QualityLevel.Fastest);
		At(12f);
		Assert.False(weather._GroundFog.active);
		Assert.False(weather._CloudLayer.active);
		// At this quality the ground fog material lacks the `_fogColor` property entirely.
		Assert.False(weather._GroundFog.renderer.material.HasProperty("_fogColor"));
		SkydomeBehaviour sky = (SkydomeBehaviour)weather._SkyDome.GetComponent(typeof(SkydomeBehaviour));
		// The sky dome switches to its second material and its fallback mesh.
		Assert.Same(sky.mMaterials[1], weather._SkyDome.renderer.sharedMaterial);
		Assert.Same(sky.mFallbackMesh, weather._SkyDome.GetComponent<MeshFilter>().sharedMesh);
		// The offset follows altitude: 90° gives 0, 0° gives 0.5 and −90° gives 1.
		float off = -Mathf.Sin(weather.altitude * Mathf.Deg2Rad) * 0.5f + 0.5f;
		// Unlike the full-quality grey, there is no fog term, and the result is scaled by the
		// grayscale of (1, 1, 0), about 0.886 by Unity's luminance weights.
		float grey = (1f - off + Mathf.Floor(off * 3f) / 3f) / 3f * new Color(1f, 1f, 0f).grayscale;
		// The fog colour is the image-0 ramp pixel scaled by 0.2.
		Near(new Color(1f - off, 1f, 0f, (1f - off) / 2f) * 0.2f, RenderSettings.fogColor);
		Near(new Color(grey, grey, grey), weather._SkyDome.renderer.material.GetColor("_Color"));
	}
}
