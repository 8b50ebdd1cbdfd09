using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;

// The hex map's scene, built in code as the engine would load it: the MapControl with a map of
// 2 × 2 sectors (64 × 64 hexes) and its sector and feature prefabs, the MapHolder for the features,
// a camera looking down on the map and a HexgridPointer. The art is blank one-colour placeholders.
public static class MapScene
{
	public const int Size = 64;
	public static MapControl Map;
	public static HexgridPointer Pointer;
	public static GameObject MainCamera;

	// Terrain types by blocks of 8 × 8 hexes; 0 is water. Row 0 and column 0 are off the map (-1).
	static readonly int[] Terrains = { 1, 0, 7, 10, 1, 11, 12, 2, 17, 18, 39, 3 };

	public static int Type(int x, int y)
	{
		return x == 0 || y == 0 ? -1 : Terrains[(x / 8 + 3 * (y / 8)) % Terrains.Length];
	}

	// Water is at height 0, land 1 to 3 steps by blocks of 4 × 4 hexes.
	public static int Height(int x, int y)
	{
		return Type(x, y) == 0 ? 0 : 1 + (x / 4 + y / 4) % 3;
	}

	// A fresh map scene before its first frame: MapControl's Start builds the map on that frame.
	public static void Build(int seed = 1)
	{
		EngineHost.Reset(seed);
		var types = new int[Size * Size];
		var heights = new int[Size * Size];
		var rivers = new int[Size * Size];
		var roads = new int[Size * Size];
		for (int y = 0; y < Size; y++)
			for (int x = 0; x < Size; x++)
			{
				types[y * Size + x] = Type(x, y);
				heights[y * Size + x] = Height(x, y);
			}
		// One river down the map along the right and lower right sides of a hex a row, drifting one
		// column left every two rows (flags 2 + 4, kind 1).
		for (int y = 1; y < Size; y++) rivers[y * Size + 40 - (y + 1) / 2] = 6;
		// One road along row 40 from column 4 to 60: right is flag 2, left flag 16.
		for (int x = 4; x <= 60; x++) roads[40 * Size + x] = (x < 60 ? 2 : 0) + (x > 4 ? 16 : 0);

		var features = new GameObject[5];
		for (int i = 0; i < 5; i++) features[i] = EngineHost.MakePrefab(new GameObject("Feature" + i));

		var sector = EngineHost.MakePrefab(new GameObject("Sector", typeof(MeshFilter)));
		var frameSet = Child(sector, "FrameSet");
		var frames = new GameObject[6];
		string[] sides = { "FrameTop", "FrameLeft", "FrameBottom", "FrameRight" };
		for (int i = 0; i < 4; i++) frames[i] = Child(frameSet, sides[i]);
		var mesh = sector.AddComponent<GMeshControl>();
		mesh.FrameSet = frameSet;
		mesh.Frames = frames;
		mesh.MoveMeshObj = Child(sector, "MoveMeshObj", typeof(MeshFilter), typeof(MeshCollider));
		mesh.Water1MeshObj = Child(sector, "Water1MeshObj", typeof(MeshFilter));
		mesh.Water2MeshObj = Child(sector, "Water2MeshObj", typeof(MeshFilter));
		mesh.MinimapMeshObj = Child(sector, "MinimapMeshObj", typeof(MeshFilter));
		mesh.VectorOffset = new Vector3[19];
		mesh.MasterTextures = new Texture2D[40];
		mesh.MiniMapIcons = new Texture2D[40];
		for (int t = 0; t < 40; t++)
		{
			mesh.MasterTextures[t] = Blank(16, 19, TypeColor(t));
			mesh.MiniMapIcons[t] = Blank(4, 5, TypeColor(t));
		}
		mesh.BlankIcon = Blank(4, 5, Color.black);
		mesh.HexPattern = Blank(16, 19, new Color(0, 0, 0, 0.5f));

		Map = new GameObject("MapControl").AddComponent<MapControl>();
		Map.MeshX = Size;
		Map.MeshY = Size;
		Map.SectorsX = 2;
		Map.SectorsY = 2;
		Map.HexTypes = types;
		Map.Heights = heights;
		Map.Rivers = rivers;
		Map.Roads = roads;
		Map.IsElevationMap = true;
		Map.Features = features;
		Map.MapHolder = new GameObject("MapHolder");
		Map.SectorPrefab = sector;
		Map.MinimapOriginX = 1620;
		Map.MinimapOriginY = 300;

		// Looking straight down on the middle of the map, the top of the screen toward row 0.
		MainCamera = new GameObject("Main Camera", typeof(Camera));
		MainCamera.tag = "MainCamera";
		MainCamera.transform.position = new Vector3(15.9f, 25, -13.4f);
		MainCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
		Pointer = new GameObject("HexgridPointer").AddComponent<HexgridPointer>();
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		var g = new GameObject(name, components);
		g.transform.parent = parent.transform;
		return g;
	}

	public static Color TypeColor(int type)
	{
		return new Color((type * 37 + 30) % 100 / 100f, (type * 61 + 50) % 100 / 100f, (type * 83 + 70) % 100 / 100f);
	}

	static Texture2D Blank(int width, int height, Color color)
	{
		var tex = new Texture2D(width, height);
		var pixels = new Color[width * height];
		Array.Fill(pixels, color);
		tex.SetPixels(pixels);
		return tex;
	}

	// The map hex a point lies in: the nearest hex centre of the two rows around it.
	public static void HexOf(Vector3 p, out int x, out int y)
	{
		x = y = 0;
		float best = float.MaxValue;
		int top = Mathf.FloorToInt(-p.z / 0.425f);
		for (int row = top; row <= top + 1; row++)
		{
			int column = Mathf.RoundToInt((p.x - 0.25f * (row & 1)) / 0.5f);
			float d = new Vector3(0.5f * column + 0.25f * (row & 1) - p.x, 0, -0.425f * row - p.z).sqrMagnitude;
			if (d < best) { best = d; x = column; y = row; }
		}
	}

	public static GMeshControl Sector(int s)
	{
		return Map.GraphicMeshObjects[s].GetComponent<GMeshControl>();
	}

	// Builds the map and prints each sector, then the hex under a few mouse positions, and writes
	// the first sector's map texture to a PNG file.
	public static void Run()
	{
		Build();
		EngineHost.Step();
		int sectors = Map.SectorsX * Map.SectorsY;
		var features = new int[sectors];
		foreach (Transform f in Map.MapHolder.transform)
		{
			HexOf(f.position, out int x, out int y);
			features[x / 32 + y / 32 * Map.SectorsX]++;
		}
		for (int s = 0; s < sectors; s++)
		{
			GMeshControl g = Sector(s);
			Mesh m = Map.GraphicMeshes[s];
			Debug.Log("sector " + s + ": XSize " + g.XSize + ", YSize " + g.YSize + ", " + m.vertices.Length + " vertices, "
				+ m.triangles.Length / 3 + " triangles, " + features[s] + " features; seams: right "
				+ (g.IsRightSide ? "none" : Seam(s, s + 1, true)) + ", bottom " + (g.IsBottomSide ? "none" : Seam(s, s + Map.SectorsX, false)));
		}
		foreach (var mouse in new[] { new Vector3(960, 540), new Vector3(500, 900), new Vector3(1300, 250), new Vector3(1800, 150) })
		{
			Input.mousePosition = mouse;
			EngineHost.Step();
			Debug.Log("mouse (" + mouse.x + ", " + mouse.y + "): " + (Pointer.Hide ? "over the minimap, MinimapActive " + Map.MinimapActive
				: "hex " + Pointer.WorldXCoord + ", " + Pointer.WorldZCoord + " (sector vertex " + Pointer.Vertex + "), type " + Type(Pointer.WorldXCoord, Pointer.WorldZCoord)));
		}
		string path = Path.GetFullPath("map-sector0.png");
		WritePng(Sector(0).Textures, path);
		Debug.Log("sector 0's map texture written to " + path);
	}

	// Of the seam between sector a and the sector right of or below it: how many of a's seam
	// vertices the other sector has at the same place, and how many of them with the same normal.
	static string Seam(int a, int b, bool right)
	{
		GMeshControl g = Sector(a), h = Sector(b);
		Mesh ma = Map.GraphicMeshes[a], mb = Map.GraphicMeshes[b];
		int count = right ? g.YSize + 1 : g.XSize + 1, same = 0, normals = 0;
		for (int i = 0; i < count; i++)
		{
			int va = right ? g.XSize + i * (g.XSize + 1) : i + g.YSize * (g.XSize + 1);
			int vb = right ? i * (h.XSize + 1) : i;
			if (ma.vertices[va] != mb.vertices[vb]) continue;
			same++;
			if (ma.normals[va] == mb.normals[vb]) normals++;
		}
		return same + "/" + count + " vertices equal, " + normals + " normals equal";
	}

	static void WritePng(Texture2D tex, string path)
	{
		var raw = new MemoryStream();
		Color[] pixels = tex.GetPixels();
		for (int y = tex.height - 1; y >= 0; y--)
		{
			raw.WriteByte(0);
			for (int x = 0; x < tex.width; x++)
			{
				Color c = pixels[y * tex.width + x];
				foreach (float v in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Mathf.Clamp(Mathf.RoundToInt(v * 255), 0, 255));
			}
		}
		var packed = new MemoryStream();
		using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);
		var header = new byte[13];
		BinaryPrimitives.WriteInt32BigEndian(header, tex.width);
		BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), tex.height);
		header[8] = 8;
		header[9] = 6;
		using var file = File.Create(path);
		file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		Chunk(file, "IHDR", header);
		Chunk(file, "IDAT", packed.ToArray());
		Chunk(file, "IEND", new byte[0]);
	}

	static void Chunk(Stream file, string type, byte[] data)
	{
		var bytes = new byte[8 + data.Length];
		BinaryPrimitives.WriteInt32BigEndian(bytes, data.Length);
		Encoding.ASCII.GetBytes(type, 0, 4, bytes, 4);
		data.CopyTo(bytes, 8);
		uint crc = 0xFFFFFFFF;
		for (int i = 4; i < bytes.Length; i++)
		{
			crc ^= bytes[i];
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		var end = new byte[4];
		BinaryPrimitives.WriteUInt32BigEndian(end, ~crc);
		file.Write(bytes);
		file.Write(end);
	}
}
