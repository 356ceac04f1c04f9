/*
 * Tests for the level-2 water surface, which the "WaterObject" component exposes as a geomipmap
 * grid. Heights are sampled along lines of 32 points taken along x or z. The tests check that the
 * surface varies more across the wind than along it, changes with `Host.Step` and scales with
 * `setWaveHeight`. They also check that normals are unit length and lean away from rising ground,
 * and that a `Buoy` rigidbody stays on the surface and follows its normal. `Spread` is a rough
 * measure of how much a line varies.
 */
using System;
using UnityEngine;
using Xunit;

// Job 11: the water surface as the level scene holds it ("WaterObject" with WaterObjectAquatica).
public class WaterTests
{
	static cGeoMipMapGrid Grid(out WaterObjectAquatica water)
	{
		Play.Load(2);
		water = (WaterObjectAquatica)GameObject.Find("WaterObject").GetComponent(typeof(WaterObjectAquatica));
		// This grid instance is kept and re-sampled after steps, so the first test checks that
		// `getWaterGrid` still returns the same object.
		return water.getWaterGrid();
	}

	// Heights along a line of 32 points, 6.25 apart (one tile of the map), from (1000, 1000).
	static float[] Line(cGeoMipMapGrid grid, bool alongX)
	{
		float[] h = new float[32];
		for (int i = 0; i < h.Length; i++)
			h[i] = grid.GetHeightAtPosition(alongX ? new Vector2(1000f + i * 6.25f, 1000f) : new Vector2(1000f, 1000f + i * 6.25f));
		return h;
	}

	static float Spread(float[] h)
	{
		float s = 0f;
		// Adds up the absolute steps between neighbours: a flat line gives 0, and heights 0, 1, 0
		// give 2.
		for (int i = 1; i < h.Length; i++) s += Math.Abs(h[i] - h[i - 1]);
		return s;
	}

	[Fact]
	public void TheWindDrivenSurfaceMovesRunsAcrossTheWindAndScalesWithTheWaveHeight()
	{
		WaterObjectAquatica water;
		cGeoMipMapGrid grid = Grid(out water);	// no menu: wind force 3 along x, waves 0.6
		float[] alongX = Line(grid, true), alongZ = Line(grid, false);
		Assert.NotEqual(alongX[0], alongX[5]);
		// Crests lying across the x wind make heights change faster along x, so the x line must
		// vary at least 1.5 times as much.
		Assert.True(Spread(alongX) > 1.5f * Spread(alongZ), "crests should run across the wind");

		Host.Step(20);
		float[] later = Line(grid, true);
		Assert.NotEqual(alongX[3], later[3]);
		Assert.Same(grid, water.getWaterGrid());

		water.setWaveHeight(3f);
		// Raising the wave height from 0.6 to 3 multiplies it by 5, and the test needs more than
		// three times the spread.
		Assert.True(Spread(Line(grid, true)) > 3f * Spread(later));

		water.setWaveHeight(0f);
		float[] flat = Line(grid, true);
		// Exact equality is required, so a zero wave height must give one identical height over
		// both lines.
		Assert.All(flat, h => Assert.Equal(flat[0], h));
		Assert.All(Line(grid, false), h => Assert.Equal(flat[0], h));
	}

	[Fact]
	public void NormalsAreUnitLengthAndLeanDownhill()
	{
		WaterObjectAquatica water;
		cGeoMipMapGrid grid = Grid(out water);
		water.setWaveHeight(3f);
		float agreeX = 0f, agreeZ = 0f;
		for (int i = 0; i < 32; i++)
		{
			Vector2 p = new Vector2(1000f + i * 6.25f, 1003f);
			Vector3 n = grid.GetNormalAtPosition(p);
			Assert.Equal(1f, n.magnitude, 3);
			// Central differences over ±6.25 give the local rise along x and along z.
			float dx = grid.GetHeightAtPosition(p + new Vector2(6.25f, 0f)) - grid.GetHeightAtPosition(p - new Vector2(6.25f, 0f));
			float dz = grid.GetHeightAtPosition(p + new Vector2(0f, 6.25f)) - grid.GetHeightAtPosition(p - new Vector2(0f, 6.25f));
			// A normal leaning downhill has its x part opposite in sign to dx, so −n.x·dx is
			// positive; summing over 32 points lets single points disagree as long as the total
			// agrees.
			agreeX += -n.x * dx;
			agreeZ += -n.z * dz;
		}
		Assert.True(agreeX > 0f && agreeZ > 0f, "the normals should tilt away from the rising side");
	}

	[Fact]
	public void ABuoyOnTheWaterRisesAndFallsWithIt()
	{
		WaterObjectAquatica water;
		cGeoMipMapGrid grid = Grid(out water);
		GameObject buoy = null;
		Host.Build(() =>
		{
			buoy = new GameObject("TestBuoy");
			buoy.transform.position = new Vector3(1200f, 10f, 1200f);
			buoy.transform.rotation = Quaternion.Euler(20f, 90f, 0f);
			buoy.AddComponent(typeof(Rigidbody));
			((Buoy)buoy.AddComponent(typeof(Buoy))).blendSpeed = 1f;
		});
		float low = float.MaxValue, high = float.MinValue;
		for (int i = 0; i < 40; i++)
		{
			Host.Step(5);
			float y = buoy.transform.position.y;
			// The expected height is the start height 10 plus the surface height at the buoy's x,
			// z, within 0.05.
			Assert.True(Math.Abs(10f + grid.GetHeightAtPosition(new Vector2(1200f, 1200f)) - y) < 0.05f, "the buoy should sit on the surface");
			low = Math.Min(low, y); high = Math.Max(high, y);
		}
		// Forty samples five steps apart cover 200 frames; the buoy must have moved more than 0.05
		// between its lowest and highest sample.
		Assert.True(high - low > 0.05f, "the buoy should ride the waves");
		// Set in leaning, it settles upright on the water normal and keeps its heading.
		Assert.True(Vector3.Dot(buoy.transform.up, grid.GetNormalAtPosition(new Vector2(1200f, 1200f))) > 0.9998f);
		// The yaw from `Euler(20, 90, 0)` must stay within 89..91 degrees while the 20-degree
		// pitch is removed.
		Assert.InRange(buoy.transform.eulerAngles.y, 89f, 91f);
	}
}
