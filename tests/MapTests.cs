using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
	// The map scene after its first frame, on which MapControl's Start builds the map.
	static MapControl Built()
	{
		MapScene.Build();
		EngineHost.Step();
		Assert.Equal(0, EngineHost.Errors);
		return MapScene.Map;
	}

	static GMeshControl Sector(int s) { return MapScene.Sector(s); }

	// A map hex's centre: 0.5 a column, odd rows 0.25 further, -0.425 a row, 0.1 a height step.
	static Vector3 Centre(int x, int y) { return new Vector3(0.5f * x + 0.25f * (y % 2), 0.1f * MapScene.Height(x, y), -0.425f * y); }

	static Color Pixel(Texture2D t, Vector2 uv, int dx = 0) { return t.GetPixel((int)(uv.x * t.width) + dx, (int)(uv.y * t.height)); }

	// Where the camera looking down shows a point.
	static Vector3 OnScreen(Vector3 p)
	{
		Vector3 c = MapScene.MainCamera.transform.position;
		float depth = c.y - p.y, tan = Mathf.Tan(30 * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
		return new Vector3(((p.x - c.x) / depth / tan / aspect + 1) / 2 * Screen.width, ((p.z - c.z) / depth / tan + 1) / 2 * Screen.height);
	}

	[Fact]
	public void MapControlBuildsEverySectorWithItsHexCentresAndFeatures()
	{
		MapControl map = Built();
		for (int s = 0; s < 4; s++)
		{
			GMeshControl g = Sector(s);
			Assert.Equal(s % 2 == 0 ? 31 : 32, g.XSize);
			Assert.Equal(s < 2 ? 31 : 32, g.YSize);
			Vector3[] vertices = map.GraphicMeshes[s].vertices;
			Assert.Equal((g.XSize + 1) * (g.YSize + 1), vertices.Length);
			Assert.Equal(6 * g.XSize * g.YSize, map.GraphicMeshes[s].triangles.Length);
			for (int y = 0; y <= g.YSize; y++)
				for (int x = 0; x <= g.XSize; x++)
					Assert.Equal(Centre(x + 32 * (s % 2) - s % 2, y + 32 * (s / 2) - s / 2), vertices[x + y * (g.XSize + 1)]);
			// The UVs follow the vertices at 32 pixels a unit, so the hexes drawn line up with the mesh.
			Vector2[] uv = map.GraphicMeshes[s].uv;
			for (int i = 0; i < vertices.Length; i++)
			{
				Assert.Equal(uv[0].x * 544 - 32 * vertices[0].x, uv[i].x * 544 - 32 * vertices[i].x, 2);
				Assert.Equal(uv[0].y * 464 - 32 * vertices[0].z, uv[i].y * 464 - 32 * vertices[i].z, 2);
			}
		}
		Assert.True(map.MapHolder.transform.childCount > 10000);
	}

	[Fact]
	public void GMeshControlMakesTheWaterMoveMeshAndBorderFrames()
	{
		MapControl map = Built();
		GMeshControl g = Sector(3);
		Mesh mesh = map.GraphicMeshes[3], water = g.Water2MeshObj.GetComponent<MeshFilter>().mesh;
		Assert.Equal(map.UVSet3, mesh.uv);
		Assert.Equal(mesh.triangles, water.triangles);
		Assert.All(water.vertices, v => Assert.Equal(0f, v.y));
		Assert.Equal(-0.2f, g.Water2MeshObj.transform.position.y);
		Assert.Equal((Vector3[])g.GVertices.ToBuiltin(typeof(Vector3)), g.MoveMeshObj.GetComponent<MeshCollider>().sharedMesh.vertices);
		// Sector 3 is the bottom right one: only its bottom and right frames stay.
		Assert.Equal(new[] { false, false, true, true }, g.Frames.Take(4).Select(f => f.activeSelf));
	}

	[Fact]
	public void HexgridPointerTellsTheMapHexUnderTheMouseAndHidesOverTheMinimap()
	{
		MapControl map = Built();
		HexgridPointer pointer = MapScene.Pointer;
		// One hex in each sector, and the map's middle hex, which all four sectors share.
		foreach (var hex in new[] { (5, 6), (40, 9), (9, 50), (60, 61), (31, 31) })
		{
			Input.mousePosition = OnScreen(Centre(hex.Item1, hex.Item2) + new Vector3(0.05f, 0, 0.03f));
			EngineHost.Step();
			Assert.False(pointer.Hide || map.MinimapActive);
			Assert.Equal(hex, (pointer.WorldXCoord, pointer.WorldZCoord));
		}
		// A collider with no parent over a hex: the pointer keeps the hex it had.
		new GameObject("lone", typeof(SphereCollider)).transform.position = Vector3.Lerp(Centre(5, 6), MapScene.MainCamera.transform.position, 0.5f);
		Input.mousePosition = OnScreen(Centre(5, 6));
		EngineHost.Step();
		Assert.Equal((31, 31), (pointer.WorldXCoord, pointer.WorldZCoord));
		// The minimap corner is right of MinimapOriginX and at or below MinimapOriginY, both included.
		Input.mousePosition = new Vector3(map.MinimapOriginX, map.MinimapOriginY);
		EngineHost.Step();
		Assert.True(pointer.Hide && map.MinimapActive);
		Input.mousePosition = new Vector3(map.MinimapOriginX - 1, map.MinimapOriginY);
		EngineHost.Step();
		Assert.False(pointer.Hide || map.MinimapActive);
		Assert.Equal(0, EngineHost.Errors);
	}

	[Fact]
	public void SeamVerticesAreEqualInBothSectorsAndStitchingEvensTheirNormals()
	{
		MapControl map = Built();
		foreach (var (a, b, right) in new[] { (0, 1, true), (2, 3, true), (0, 2, false), (1, 3, false) })
		{
			GMeshControl g = Sector(a), h = Sector(b);
			Mesh ma = map.GraphicMeshes[a], mb = map.GraphicMeshes[b];
			for (int i = 0; i <= (right ? g.YSize : g.XSize); i++)
			{
				int va = right ? g.XSize + i * (g.XSize + 1) : i + g.YSize * (g.XSize + 1);
				int vb = right ? i * (h.XSize + 1) : i;
				Assert.Equal(ma.vertices[va], mb.vertices[vb]);
				// Pairwise stitching leaves the map's middle vertex, in all four sectors, apart.
				if (ma.vertices[va] != Centre(31, 31)) Assert.Equal(ma.normals[va], mb.normals[vb]);
			}
		}
	}

	[Fact]
	public void EachHexTakesItsTypesArtOutlineAndIconAndOffMapHexesStayBlank()
	{
		MapControl map = Built();
		GMeshControl g = Sector(3);
		// Map hex (45, 50) is hex (14, 19) of sector 3.
		Vector2 uv = (Vector2)g.UV[14 + 19 * 33];
		Color art = MapScene.TypeColor(MapScene.Type(45, 50));
		Assert.Equal(art, Pixel(g.Textures, uv));
		Assert.Equal(Color.Lerp(art, g.HexPattern.GetPixel(0, 0), 0.5f), Pixel(g.Textures, uv, 7));
		Assert.Equal(art, Pixel(map.MinimapTextures[3], uv));
		// Row 0 is off the map.
		uv = (Vector2)Sector(0).UV[5];
		Assert.Equal(Color.clear, Pixel(Sector(0).Textures, uv));
		Assert.Equal(Color.black, Pixel(map.MinimapTextures[0], uv));
	}

	[Fact]
	public void RoadFlagsMarkTheLineFromTheCentreToThatSideAndRiverFlagsTheSides()
	{
		MapControl map = Built();
		Color road = new Color(0.5f, 0.35f, 0.2f), river = new Color(0.2f, 0.4f, 0.9f);
		Vector2[] side = map.HexSidePoints;
		// Map hex (45, 40), hex (14, 9) of sector 3, has roads right and left.
		Texture2D tex = Sector(3).Textures;
		Vector2 uv = (Vector2)Sector(3).UV[14 + 9 * 33];
		for (int dx = -7; dx <= 7; dx++) Assert.Equal(road, Pixel(tex, uv, dx));
		foreach (int p in new[] { 2, 10, 14, 22 }) Assert.NotEqual(road, Pixel(tex, uv + side[p]));
		// Map hex (38, 4), hex (7, 4) of sector 1, has the river on its right and lower right sides.
		tex = Sector(1).Textures;
		uv = (Vector2)Sector(1).UV[7 + 4 * 33];
		int x = (int)((uv + side[4]).x * tex.width), top = (int)((uv + side[4]).y * tex.height), bottom = (int)((uv + side[8]).y * tex.height);
		for (int y = bottom; y <= top; y++) Assert.Equal(river, tex.GetPixel(x, y));
		Assert.Equal(river, Pixel(tex, uv + side[12]));
		foreach (int p in new[] { 2, 18 }) Assert.NotEqual(river, Pixel(tex, uv + side[p]));
	}

	[Fact]
	public void FeaturesOnAHexLevelWithItsNeighboursSitLevelWithItsCentre()
	{
		MapControl map = Built();
		int level = 0;
		foreach (Transform f in map.MapHolder.transform)
		{
			MapScene.HexOf(f.position, out int x, out int y);
			// Neighbours off the map leave the offsets of an earlier hex.
			if (x < 2 || y < 2 || x > 62 || y > 62) continue;
			if (Enumerable.Range(0, 6).Select(d => Sector(0).Neighbor(x, y, d)).Any(n => MapScene.Height((int)n.x, (int)n.y) != MapScene.Height(x, y))) continue;
			level++;
			Assert.True(Mathf.Abs(f.position.y - Centre(x, y).y) < 0.02f, "feature at " + f.position + " on hex " + x + ", " + y);
		}
		Assert.True(level > 1000);
	}
}
