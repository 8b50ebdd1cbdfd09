using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class MapControl : MonoBehaviour
{
	public int MeshX;
	public int MeshY;
	public int SectorsX;
	public int SectorsY;
	public Vector2[,] SectorBorders = new Vector2[1,1];
	public GameObject[] GraphicMeshObjects = new GameObject[1];
	public Mesh[] GraphicMeshes = new Mesh[1];
	public Texture2D[] MinimapTextures = new Texture2D[1];
	public GameObject[] Features = new GameObject[5];
	public GameObject MapHolder;
	public GameObject SectorPrefab;
	// From a hex centre to each neighbour's centre, in Neighbor's direction order: upper right,
	// right, lower right, lower left, left, upper left.
	public Vector3[] FeatureOffset = new Vector3[] { new Vector3(0.25f,0f,0.425f), new Vector3(0.5f,0f,0f), new Vector3(0.25f,0f,-0.425f), new Vector3(-0.25f,0f,-0.425f), new Vector3(-0.5f,0f,0f), new Vector3(-0.25f,0f,0.425f) };
	public Vector2[] HexSidePoints = new Vector2[24];
	public Vector2[] UVSet0;
	public Vector2[] UVSet1;
	public Vector2[] UVSet2;
	public Vector2[] UVSet3;
	public bool IsElevationMap;
	public bool TieredMap;
	public float MinimapOriginX;
	public float MinimapOriginY;
	public bool MinimapActive;
	
	// The map, row-major with a row stride of MeshX: terrain types (negative is off the map),
	// heights in steps, river flags and road flags.
	public int[] HexTypes = new int[1];
	public int[] Heights = new int[1];
	public int[] Rivers = new int[1];
	public int[] Roads = new int[1];
	
	// A sector's map texture has 16 pixels a hex across and rows 13.6 pixels apart, with the
	// first hex centre 16 pixels in from the top left; its minimap texture is a quarter of that.
	const int TextureWidth = 544;
	const int TextureHeight = 464;
	
	public virtual int QueryHeight(int x,int y)
	{
		return Heights[y*MeshX+x];
	}
	
	public virtual int QueryRiver(int x,int y)
	{
		return Rivers[y*MeshX+x];
	}
	
	public virtual int QueryRoad(int x,int y)
	{
		return Roads[y*MeshX+x];
	}
	
	public virtual void Start()
	{
		int sectors = SectorsX*SectorsY;
		GraphicMeshObjects = new GameObject[sectors];
		GraphicMeshes = new Mesh[sectors];
		MinimapTextures = new Texture2D[sectors];
		// Each border is one hex before a multiple of 32, so every sector after the first starts on
		// the previous sector's last hex.
		SectorBorders = new Vector2[SectorsX+1,SectorsY+1];
		for (int y = 0; y <= SectorsY; y++)
		{
			for (int x = 0; x <= SectorsX; x++)
			{
				SectorBorders[x,y] = new Vector2(Mathf.Max(32*x-1,0),Mathf.Max(32*y-1,0));
			}
		}
		// Sectors after the first row start on map row 31, an odd row.
		UVSet0 = MakeUVSet(32,32,0);
		UVSet1 = MakeUVSet(33,32,0);
		UVSet2 = MakeUVSet(32,33,1);
		UVSet3 = MakeUVSet(33,33,1);
		// Four points a side around a pointy-top hex 16 pixels across, clockwise from the top
		// corner.
		float radius = 16f/Mathf.Sqrt(3f);
		for (int i = 0; i < 24; i++)
		{
			float angle1 = (90f-60f*(i/4))*Mathf.Deg2Rad;
			float angle2 = angle1-60f*Mathf.Deg2Rad;
			float part = (i%4)/4f;
			HexSidePoints[i] = new Vector2(radius*(Mathf.Cos(angle1)*(1f-part)+Mathf.Cos(angle2)*part)/TextureWidth,
				radius*(Mathf.Sin(angle1)*(1f-part)+Mathf.Sin(angle2)*part)/TextureHeight);
		}
		for (int s = 0; s < sectors; s++)
		{
			GMeshControl sector = (GMeshControl)Instantiate(SectorPrefab).GetComponent(typeof(GMeshControl));
			sector.Sector = s;
			sector.TempTypeArray = new Array(HexTypes);
			sector.Textures = new Texture2D(TextureWidth,TextureHeight);
			MinimapTextures[s] = new Texture2D(TextureWidth/4,TextureHeight/4);
			sector.SetUp();
			// The hex centres in map coordinates: 0.5 a column, odd rows 0.25 further, -0.425 a
			// row and 0.1 a height step, so neighbouring sectors share their seam vertices exactly.
			sector.GVertices = new Array();
			for (int y = 0; y <= sector.YSize; y++)
			{
				for (int x = 0; x <= sector.XSize; x++)
				{
					int mapx = x+sector.XOffset;
					int mapy = y+sector.YOffset;
					sector.GVertices.Add(new Vector3(0.5f*mapx+0.25f*(mapy%2),0.1f*QueryHeight(mapx,mapy),-0.425f*mapy));
				}
			}
			sector.MakeTriangles();
			// StitchEdges averages the normals across the seams, so the mesh needs them first.
			GraphicMeshes[s].RecalculateNormals();
			sector.MakeWater();
			sector.MakeMoveMesh();
			sector.PaintHexes();
			sector.PaintHexRivers();
			sector.PaintHexRoads();
			sector.PopulateHexes();
		}
		for (int s = 0; s < sectors; s++)
		{
			GMeshControl sector = (GMeshControl)GraphicMeshObjects[s].GetComponent(typeof(GMeshControl));
			sector.StitchEdges();
			sector.Textures.Apply();
			MinimapTextures[s].Apply();
		}
	}
	
	// The UVs of a sector's hex centres, row-major; parity 1 when its first row is an odd map row.
	public virtual Vector2[] MakeUVSet(int columns,int rows,int parity)
	{
		Vector2[] uvs = new Vector2[columns*rows];
		for (int y = 0; y < rows; y++)
		{
			for (int x = 0; x < columns; x++)
			{
				uvs[y*columns+x] = new Vector2((16f+16f*x+8f*((y+parity)%2))/TextureWidth,(TextureHeight-16f-13.6f*y)/TextureHeight);
			}
		}
		return uvs;
	}
}
