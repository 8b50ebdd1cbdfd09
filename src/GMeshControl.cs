/*
 * Builds and decorates one rectangular sector of a hex map. It produces the sector's terrain mesh,
 * a flat water copy, a movement collider mesh, scattered prop objects, minimap paint, and seams
 * shared with the sectors to its right and below. All map-wide data lives on the component of the
 * "MapControl" scene object and is read and written only through reflection by member name, so
 * renaming any of those members breaks this class at run time. SetUp must run first: it fixes the
 * sector's grid position, hex range and offsets, and copies the type grid. MakeTriangles must then
 * run before MakeWater, MakeMoveMesh, the Paint methods and StitchEdges, because it fills
 * GTriangles, UV and the edge vertices they read.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public partial class GMeshControl : MonoBehaviour
{
	public Vector3[] MasterVertices = new Vector3[1];
	/// <summary>
	/// Vertex positions of this sector's grid in row-major order, XSize+1 per row; it must be
	/// filled before MakeTriangles, which indexes the ends of its first two rows and its last
	/// entry.
	/// </summary>
	public Array GVertices = new Array();
	/// <summary>
	/// Triangle index list rebuilt by MakeTriangles, six indices per grid cell.
	/// </summary>
	public Array GTriangles = new Array();
	/// <summary>
	/// Per-vertex UV coordinates, replaced in MakeTriangles by one of the map's four UV sets; the
	/// Paint methods look up a hex's UV by its vertex index x + y*(XSize+1).
	/// </summary>
	public Array UV = new Array();
	public GameObject MapControl;
	public Vector3[] VectorOffset = new Vector3[6]; 
	/// <summary>
	/// The MapControl component held as a plain object, so every access to it goes through
	/// reflection by field or method name.
	/// </summary>
	public object MapController;
	/// <summary>
	/// This sector's index into the map's per-sector lists, counted row by row with SectorsX
	/// sectors per row.
	/// </summary>
	public int Sector;
	public int SecX;
	public int SecY;
	public int SectorsX;
	public int SectorsY;
	/// <summary>
	/// Map size in hexes, copied from MapControl's MeshX and MeshY; MapX is also the row stride of
	/// TempTypeArray.
	/// </summary>
	public int MapX;
	public int MapY;
	public int XOffset;
	public int YOffset;
	/// <summary>
	/// Grid of sector corner positions with one more entry than sectors in each direction; SetUp
	/// takes left and top from [SecX,SecY] and right and bottom from the next column and row.
	/// </summary>
	public Vector2[,] SectorBorders = new Vector2[1,1];
	/// <summary>
	/// Flat hex type list with a row stride of MapX; it must be filled before SetUp, which copies
	/// it into TypeArray.
	/// </summary>
	public Array TempTypeArray = new Array();
	/// <summary>
	/// Hex types indexed [mapX, mapY] over the whole map; PaintHexes treats negative types as edge
	/// hexes.
	/// </summary>
	public int[,] TypeArray = new int[1,1];
	
	public int Left;
	public int Right;
	public int Top;
	public int Bottom;
	
	/// <summary>
	/// Inclusive local hex loop bounds set in SetUp: 0..32 normally, 0..31 in the first column or
	/// row, which has no preceding sector to overlap.
	/// </summary>
	public int LeftHex;
	public int RightHex;
	public int TopHex;
	public int BottomHex;
	
	/// <summary>
	/// True in the last column or last row; StitchEdges then skips that seam, and the river and
	/// road painters flag the last hex column or row only while these are false.
	/// </summary>
	public bool IsRightSide;
	public bool IsBottomSide;	
	public int XSize;
	public int YSize;	
	
	/// <summary>
	/// Set by MakeTriangles from the ends (R) and starts (L) of the first two vertex rows, each
	/// pair ordered so the first has the smaller x; StitchEdges uses the R pair as seam thresholds.
	/// </summary>
	public Vector3 REdgeVert1;
	public Vector3 REdgeVert2;
	public Vector3 LEdgeVert1;
	public Vector3 LEdgeVert2;
	
	/// <summary>
	/// Last vertex of GVertices; StitchEdges uses its z as the bottom seam line.
	/// </summary>
	public Vector3 BEdgeVert;
	
	/// <summary>
	/// StitchEdges sets this to false once the right-hand seam has been written.
	/// </summary>
	public bool IsStitching;
	
	public GameObject MoveMeshObj;
	public GameObject Water1MeshObj;
	public GameObject Water2MeshObj;
	public GameObject MinimapMeshObj;
	
	public Texture2D Textures;
	/// <summary>
	/// Palette the TinyMM methods pick from at random; it must hold at least one colour or the
	/// index throws.
	/// </summary>
	public Color[] ColorArray = new Color[1];
	public Material MasterMaterial;
	public Texture2D[] MasterTextures = new Texture2D[3];
	public Texture2D[] MiniMapIcons = new Texture2D[3];
	public Texture2D BlankIcon;
	public Texture2D HexPattern;
	public Texture2D SnowPattern;
	public Vector2[] RiverPath = new Vector2[5];
	public float AmountMult = 1f;
	
	/// <summary>
	/// DrawHexFeatures instantiates prefabs from the map's "Features" list, not from this field.
	/// </summary>
	public GameObject[] Features = new GameObject[5];
	public GameObject FrameSet;
	/// <summary>
	/// Frame pieces that SetUp keeps only on the map's outer borders: index 0 in the first row, 1
	/// in the first column, 2 in the last row and 3 in the last column.
	/// </summary>
	public GameObject[] Frames = new GameObject[6];
	

	/// <summary>
	/// Reads a public field of the MapControl component by name; a name with no such field makes
	/// GetField return null and the call throw.
	/// </summary>
	private object GetMapValue(string name)
	{
		return MapController.GetType().GetField(name).GetValue(MapController);
	}
	
	/// <summary>
	/// Same lookup cast to IList, so callers can both index and assign elements of the map's
	/// per-sector collections.
	/// </summary>
	private IList GetMapList(string name)
	{
		return (IList)GetMapValue(name);
	}

    /// <summary>
    /// Registers this sector with the map and derives its grid position, hex range, sizes and
    /// offsets. Sector must already be set and the map's lists sized to hold it. Example with
    /// SectorsX = 3 and Sector = 5: SecX = 5 % 3 = 2 and SecY = 5 / 3 = 1.
    /// </summary>
    public virtual void SetUp()
	{
		MapControl = GameObject.Find("MapControl");
		MapController = MapControl.GetComponent("MapControl");
        // Both registrations use Sector as the index, which lets StitchEdges in a neighbouring
        // sector reach this object and its mesh.
        GetMapList("GraphicMeshObjects")[Sector] = gameObject;
        GetMapList("GraphicMeshes")[Sector] = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
        SectorsX = (int)MapController.GetType().GetField("SectorsX").GetValue(MapController);
        SectorsY = (int)MapController.GetType().GetField("SectorsY").GetValue(MapController);
		SectorBorders = new Vector2[SectorsX+1,SectorsY+1];
        SectorBorders = (Vector2[,])MapController.GetType().GetField("SectorBorders").GetValue(MapController);
		SecX = Sector % SectorsX;
		SecY = Sector / SectorsX;
		// Sectors sit 16 units apart along x and 13.6 apart toward negative z, so later rows have
		// more negative z.
		FrameSet.transform.position = new Vector3(SecX*16f, 0f, SecY*-13.6f);
		// These flags stop StitchEdges from looking for a neighbour beyond the map's last column
		// or row.
		if (SecX == SectorsX-1)
		{
			IsRightSide = true;
			Frames[3].transform.Translate(-0.5f, 0f, 0f);
		}
		if (SecY == SectorsY-1)
		{
			IsBottomSide = true;
			Frames[2].transform.Translate(-0.25f, 0f, 0.425f);
		}
		// A frame piece is hidden unless the sector lies on that piece's outer border of the map.
		if (SecX<SectorsX-1 && SectorsX>1)
		{
			Frames[3].SetActive(false);
		}
		if (SecX>0 && SectorsX>1)
		{
			Frames[1].SetActive(false);
		}
		if (SecY<SectorsY-1 && SectorsY>1)
		{
			Frames[2].SetActive(false);
		}
		if (SecY>0 && SectorsY>1)
		{
			Frames[0].SetActive(false);
		}
		// Later sectors span 33 hexes (0..32) because their first hex repeats the preceding
		// sector's last one; a first column or row spans 32 (0..31).
		LeftHex = 0;
		TopHex = 0;
		RightHex = 32;
		BottomHex = 32;
		if (SecX == 0)
		{
			LeftHex = 0;
			RightHex = 31;
		}
		if (SecY == 0)
		{
			TopHex = 0;
			BottomHex = 31;
		}
		// XSize and YSize are the grid's cell counts in each direction; XSize+1 is the vertex row
		// stride used throughout.
		Left = (int)SectorBorders[SecX,SecY].x;
		Right = (int)SectorBorders[SecX+1,SecY].x;
		Top = (int)SectorBorders[SecX,SecY].y;
		Bottom = (int)SectorBorders[SecX,SecY+1].y;
		XSize = Right - Left;
		YSize = Bottom - Top;	
		// Local-to-map hex offset, one less than 32 per sector so a later sector starts on its
		// predecessor's last hex. For SecX = 2, XOffset = 63 and local x 0..32 covers map columns
		// 63..95; for SecX = 0 the -1 is clamped to 0, giving 0..31.
		XOffset = (32 * SecX)-1;
		YOffset = (32 * SecY)-1;
		if (XOffset < 0) XOffset = 0;
		if (YOffset < 0) YOffset = 0;
		MapX = (int)GetMapValue("MeshX");
		MapY = (int)GetMapValue("MeshY");
		// The copy covers SectorsX*32 columns with row stride MapX, so TempTypeArray needs at
		// least (SectorsY*32-1)*MapX + SectorsX*32 entries.
		TypeArray = new int[SectorsX * 32,SectorsY * 32];
		for (int y = 0; y < (SectorsY * 32); y++)
		{
			for (int x = 0; x < (SectorsX * 32); x++)
			{
				TypeArray[x,y] = (int)TempTypeArray[y*MapX+x];
			}
		}
	}
	
	/// <summary>
	/// Scatters prop prefabs over one hex, but only for types 10, 7, 11, 39, 12, 18 and 17; any
	/// other type places nothing. Each of the 19 offset slots rolls a spawn chance, then a second
	/// roll picks a prefab index from the map's "Features" list, or nothing. Props get a small
	/// random jitter, scale and rotation and are parented under the map's "MapHolder" object.
	/// </summary>
	public virtual void DrawHexFeatures(int x_coord,int y_coord,Vector3 hex_location,int type)
	{
		GameObject tempObj = null;
		Vector3 tempVec = new Vector3();
		Vector3 tempVec2 = new Vector3();		
		// Offsets are recomputed for every hex because their heights follow this hex's neighbours.
		SetupOffsetVectors(x_coord,y_coord);
		float extra1;
		float extra2;
		// Type 10: a slot spawns with chance 0.1, then prefab 1 below 0.05, prefab 0 from 0.05 to
		// 0.15, prefab 2 from 0.15 to 0.175, otherwise nothing, so about 1.75 percent of slots get
		// a prop.
		if (type == 10)
		{
			for (int tmpint = 0; tmpint < 19; tmpint++)
			{
				if (Random.Range(0f,1f) < 0.1f)
				{
					tempObj = null;
					// Horizontal jitter reaches up to 0.05; vertical jitter is cut to a third so
					// props stay near the surface.
					tempVec2 = Random.insideUnitSphere * 0.05f;
					tempVec2.y = tempVec2.y / 3;
					extra1 = Random.Range(0f,1f);
					if (extra1 < 0.05f)
					{
                        tempObj = (GameObject)Instantiate((Object)GetMapList("Features")[1], hex_location + VectorOffset[tmpint] + tempVec2, Quaternion.identity);
					}
					if (extra1 > 0.05f && extra1 < 0.15f)
					{
                        tempObj = (GameObject)Instantiate((Object)GetMapList("Features")[0], hex_location + VectorOffset[tmpint] + tempVec2, Quaternion.identity);
					}
					if (extra1 > 0.15f && extra1 < 0.175f)
					{
                        tempObj = (GameObject)Instantiate((Object)GetMapList("Features")[2], hex_location + VectorOffset[tmpint] + tempVec2, Quaternion.identity);
					}
					if (tempObj != null)
					{
						// Uniform size 0.2 to 0.3 with height stretched by 0.8 to 1.2, a tilt of
						// up to 5 degrees and a yaw of up to 45.
						extra2 = Random.Range(0.2f,0.3f);
						tempVec = new Vector3(extra2,extra2*Random.Range(0.8f,1.2f),extra2);
						tempObj.transform.localScale = tempVec;
						tempObj.transform.Rotate(Random.Range(-5f,5f),Random.Range(-45f,45f),Random.Range(-5f,5f));
                        tempObj.transform.parent = ((GameObject)GetMapValue("MapHolder")).transform;
					}
				}
			}
		}
		// Type 7: slot chance 0.25; prefab 1 below 0.3, prefab 3 from 0.3 to 0.35, prefab 4 from
		// 0.35 to 0.4.
		if (type == 7)
		{
			for (int tmpint = 0; tmpint < 19; tmpint++)
			{
				if (Random.Range(0f,1f) < 0.25f)
				{
					tempObj = null;
					tempVec2 = Random.insideUnitSphere * 0.05f;
					tempVec2.y = tempVec2.y / 3;
					extra1 = Random.Range(0f,1f);
					if (extra1 < 0.3f)
					{
                        tempObj = (GameObject)Instantiate((Object)GetMapList("Features")[1], hex_location + VectorOffset[tmpint] + tempVec2, Quaternion.identity);
					}
					if (extra1 > 0.3f && extra1 < 0.35f)
					{
                        tempObj = (GameObject)Instantiate((Object)GetMapList("Features")[3], hex_location + VectorOffset[tmpint] + tempVec2, Quaternion.identity);
					}
					if (extra1 > 0.35f && extra1 < 0.4f)
					{
                        tempObj = (GameObject)Instantiate((Object)GetMapList("Features")[4], hex_location + VectorOffset[tmpint] + tempVec2, Quaternion.identity);
					}
					if (tempObj != null)
					{
						extra2 = Random.Range(0.2f,0.3f);
						tempVec = new Vector3(extra2,extra2*Random.Range(0.8f,1.2f),extra2);
						tempObj.transform.localScale = tempVec;
						tempObj.transform.Rotate(Random.Range(-5f,5f),Random.Range(-45f,45f),Random.Range(-5f,5f));
                        tempObj.transform.parent = ((GameObject)GetMapValue("MapHolder")).transform;
					}
				}
			}
		}
		// Type 11: slot chance 0.5 with the same thresholds as type 7, but with prefabs 1, 0 and
		// 2.
		if (type == 11)
		{
			for (int tmpint = 0; tmpint < 19; tmpint++)
			{
				if (Random.Range(0f,1f) < 0.5f)
				{
					tempObj = null;
					tempVec2 = Random.insideUnitSphere * 0.05f;
					tempVec2.y = tempVec2.y / 3;
					extra1 = Random.Range(0f,1f);
					if (extra1 < 0.3f)
					{
                        tempObj = (GameObject)Instantiate((Object)GetMapList("Features")[1], hex_location + VectorOffset[tmpint] + tempVec2, Quaternion.identity);
					}
					if (extra1 > 0.3f && extra1 < 0.35f)
					{
                        tempObj = (GameObject)Instantiate((Object)GetMapList("Features")[0], hex_location + VectorOffset[tmpint] + tempVec2, Quaternion.identity);
					}
					if (extra1 > 0.35f && extra1 < 0.4f)
					{
                        tempObj = (GameObject)Instantiate((Object)GetMapList("Features")[2], hex_location + VectorOffset[tmpint] + tempVec2, Quaternion.identity);
					}
					if (tempObj != null)
					{
						extra2 = Random.Range(0.2f,0.3f);
						tempVec = new Vector3(extra2,extra2*Random.Range(0.8f,1.2f),extra2);
						tempObj.transform.localScale = tempVec;
						tempObj.transform.Rotate(Random.Range(-5f,5f),Random.Range(-45f,45f),Random.Range(-5f,5f));
                        tempObj.transform.parent = ((GameObject)GetMapValue("MapHolder")).transform;
					}
				}
			}
		}
		// Type 39 matches type 10 except that prefab 2 runs up to 0.2, so about 2 percent of slots
		// get a prop.
		if (type == 39)
		{
			for (int tmpint = 0; tmpint < 19; tmpint++)
			{
				if (Random.Range(0f,1f) < 0.1f)
				{
					tempObj = null;
					tempVec2 = Random.insideUnitSphere * 0.05f;
					tempVec2.y = tempVec2.y / 3;
					extra1 = Random.Range(0f,1f);
					if (extra1 < 0.05f)
					{
                        tempObj = (GameObject)Instantiate((Object)GetMapList("Features")[1], hex_location + VectorOffset[tmpint] + tempVec2, Quaternion.identity);
					}
					if (extra1 > 0.05f && extra1 < 0.15f)
					{
                        tempObj = (GameObject)Instantiate((Object)GetMapList("Features")[0], hex_location + VectorOffset[tmpint] + tempVec2, Quaternion.identity);
					}
					if (extra1 > 0.15f && extra1 < 0.2f)
					{
                        tempObj = (GameObject)Instantiate((Object)GetMapList("Features")[2], hex_location + VectorOffset[tmpint] + tempVec2, Quaternion.identity);
					}
					if (tempObj != null)
					{
						extra2 = Random.Range(0.2f,0.3f);
						tempVec = new Vector3(extra2,extra2*Random.Range(0.8f,1.2f),extra2);
						tempObj.transform.localScale = tempVec;
						tempObj.transform.Rotate(Random.Range(-5f,5f),Random.Range(-45f,45f),Random.Range(-5f,5f));
                        tempObj.transform.parent = ((GameObject)GetMapValue("MapHolder")).transform;
					}
				}
			}
		}
		// Type 12: 85 percent of slots always get prefab 0, larger (0.75 to 1 wide, 0.5 to 0.75
		// tall), tilted up to 20 degrees and turned to any yaw.
		if (type == 12)
		{
			for (int tmpint = 0; tmpint < 19; tmpint++)
			{
				if (Random.Range(0f,1f) < 0.85f)
				{
					tempVec2 = Random.insideUnitSphere * 0.05f;
					tempVec2.y = tempVec2.y / 3;
                    tempObj = (GameObject)Instantiate((Object)GetMapList("Features")[0], hex_location + VectorOffset[tmpint] + tempVec2, Quaternion.identity);
					tempVec = new Vector3(Random.Range(0.75f,1f),Random.Range(0.5f,0.75f),Random.Range(0.75f,1f));
					tempObj.transform.localScale = tempVec;
					tempObj.transform.Rotate(Random.Range(-20f,20f),Random.Range(-180f,180f),Random.Range(-20f,20f));
                    tempObj.transform.parent = ((GameObject)GetMapValue("MapHolder")).transform;
				}
			}
		}
		// Type 18: 85 percent of slots get an even choice of prefab 3 or 4, so tempObj is always
		// set here and needs no null check.
		if (type == 18)
		{
			for (int tmpint = 0; tmpint < 19; tmpint++)
			{
				if (Random.Range(0f,1f) < 0.85f)
				{
					tempVec2 = Random.insideUnitSphere * 0.05f;
					tempVec2.y = tempVec2.y / 3;
					if (Random.Range(0f,1f) < 0.5f)
					{
                        tempObj = (GameObject)Instantiate((Object)GetMapList("Features")[3], hex_location + VectorOffset[tmpint] + tempVec2, Quaternion.identity);
					}
					else
					{
                        tempObj = (GameObject)Instantiate((Object)GetMapList("Features")[4], hex_location + VectorOffset[tmpint] + tempVec2, Quaternion.identity);
					}
					extra2 = Random.Range(0.2f,0.3f);
					tempVec = new Vector3(extra2,extra2*Random.Range(0.8f,1.2f),extra2);
					tempObj.transform.localScale = tempVec;
					tempObj.transform.Rotate(Random.Range(-5f,5f),Random.Range(-45f,45f),Random.Range(-5f,5f));
                    tempObj.transform.parent = ((GameObject)GetMapValue("MapHolder")).transform;
				}
			}
		}
		// Type 17 works like type 18 but with half the slots and smaller props, 0.1 to 0.25.
		if (type == 17)
		{
			for (int tmpint = 0; tmpint < 19; tmpint++)
			{
				if (Random.Range(0f,1f) < 0.5f)
				{
					tempVec2 = Random.insideUnitSphere * 0.05f;
					tempVec2.y = tempVec2.y / 3;
					if (Random.Range(0f,1f) < 0.5f)
					{
                        tempObj = (GameObject)Instantiate((Object)GetMapList("Features")[3], hex_location + VectorOffset[tmpint] + tempVec2, Quaternion.identity);
					}
					else
					{
                        tempObj = (GameObject)Instantiate((Object)GetMapList("Features")[4], hex_location + VectorOffset[tmpint] + tempVec2, Quaternion.identity);
					}
					extra2 = Random.Range(0.1f,0.25f);
					tempVec = new Vector3(extra2,extra2*Random.Range(0.8f,1.2f),extra2);
					tempObj.transform.localScale = tempVec;
					tempObj.transform.Rotate(Random.Range(-5f,5f),Random.Range(-45f,45f),Random.Range(-5f,5f));
                    tempObj.transform.parent = ((GameObject)GetMapValue("MapHolder")).transform;
				}
			}
		}
	}
	
	/// <summary>
	/// Fills VectorOffset with 19 placement points around a hex centre from the map's six direction
	/// vectors in FeatureOffset, after bending each direction's y toward the height of the
	/// neighbouring hex.
	/// </summary>
	public virtual void SetupOffsetVectors(int x_coord,int y_coord)
	{
		Vector3[] _vectorarray = new Vector3[6];
        // GetValue hands back the map's own array, so the y values written below land in
        // FeatureOffset itself.
        _vectorarray = (Vector3[])MapController.GetType().GetField("FeatureOffset").GetValue(MapController);
        int origin = (int)MapController.GetType().GetMethod("QueryHeight").Invoke(MapController, new object[] { x_coord, y_coord });
		for (int i = 0; i < 6; i++)
		{
			Vector2 _coords = Neighbor(x_coord,y_coord,i);
			int _xc = (int)_coords.x;
			int _yc = (int)_coords.y;
			// Neighbours off the map come back as -1 and keep whatever y the array already holds.
			// Otherwise y is 0.1 per height step: a neighbour at 3 and an origin at 1 give 0.2.
			if (_xc != -1)
			{
                int tempdifference = (int)MapController.GetType().GetMethod("QueryHeight").Invoke(MapController, new object[] { _xc, _yc }) - origin;
				_vectorarray[i].y = 0.1f*tempdifference;
			}
		}
		// Slot 0 is the centre. Slots 1-6 lie a quarter of the way to each midpoint between
		// adjacent directions (sum over 8), slots 7-12 halfway there (sum over 4), and slots 13-18
		// a third of the way along each direction.
		VectorOffset[0] = Vector3.zero;
		VectorOffset[1] = (_vectorarray[5]+_vectorarray[0])/8;
		VectorOffset[2] = (_vectorarray[0]+_vectorarray[1])/8;
		VectorOffset[3] = (_vectorarray[1]+_vectorarray[2])/8;
		VectorOffset[4] = (_vectorarray[2]+_vectorarray[3])/8;
		VectorOffset[5] = (_vectorarray[3]+_vectorarray[4])/8;
		VectorOffset[6] = (_vectorarray[4]+_vectorarray[5])/8;
		VectorOffset[7] = (_vectorarray[5]+_vectorarray[0])/4;
		VectorOffset[8] = (_vectorarray[0]+_vectorarray[1])/4;
		VectorOffset[9] = (_vectorarray[1]+_vectorarray[2])/4;
		VectorOffset[10] = (_vectorarray[2]+_vectorarray[3])/4;
		VectorOffset[11] = (_vectorarray[3]+_vectorarray[4])/4;
		VectorOffset[12] = (_vectorarray[4]+_vectorarray[5])/4;
		VectorOffset[13] = _vectorarray[0]/3;
		VectorOffset[14] = _vectorarray[1]/3;
		VectorOffset[15] = _vectorarray[2]/3;
		VectorOffset[16] = _vectorarray[3]/3;
		VectorOffset[17] = _vectorarray[4]/3;
		VectorOffset[18] = _vectorarray[5]/3;
		// On tiered maps the inner ring stays at the hex's own height, while the outer slots still
		// follow the neighbours.
		if ((bool)GetMapValue("TieredMap"))
		{
			VectorOffset[1].y = 0;
			VectorOffset[2].y = 0;
			VectorOffset[3].y = 0;
			VectorOffset[4].y = 0;
			VectorOffset[5].y = 0;
			VectorOffset[6].y = 0;
		}
	}

	/** NEIGHBOR
	 * this function returns the coordinates of a neighboring
	 * hex when given the coordinates of the hex itself and
	 * a direction
	 */
	public virtual Vector2 Neighbor(int x_coord,int y_coord,int direction)
	{
		// Odd rows sit half a hex to the right, so the up and down neighbours shift by one column
		// between row parities. Example: from (5,4), an even row, direction 3 gives (4,5); from
		// (5,3), an odd row, it gives (5,4).
		int _xc = 0;
		int _yc = 0;
		if(y_coord % 2 == 0)
		{
			if(direction == 0)
			{			
				_xc = x_coord;
				_yc = y_coord-1;												//upper right
			}
			if(direction == 1)
			{
				_xc = x_coord+1;
				_yc = y_coord;													//right
			}
			if(direction == 2)
			{			
				_xc = x_coord;
				_yc = y_coord+1;
			}
			if(direction == 3)
			{			
				_xc = x_coord-1;
				_yc = y_coord+1;
			}
			if(direction == 4)
			{			
				_xc = x_coord-1;
				_yc = y_coord;
			}
			if(direction == 5)
			{			
				_xc = x_coord-1;
				_yc = y_coord-1;
			}
		}
		if (y_coord % 2 == 1)
		{
			if(direction == 0)
			{			
				_xc = x_coord+1;
				_yc = y_coord-1;
			}
			if(direction == 1)
			{
				_xc = x_coord+1;
				_yc = y_coord;
			}
			if(direction == 2)
			{			
				_xc = x_coord+1;
				_yc = y_coord+1;
			}
			if(direction == 3)
			{			
				_xc = x_coord;
				_yc = y_coord+1;
			}
			if(direction == 4)
			{			
				_xc = x_coord-1;
				_yc = y_coord;
			}
			if(direction == 5)
			{			
				_xc = x_coord;
				_yc = y_coord-1;
			}
		}
        // A result in column or row 0, or at or beyond MeshX or MeshY, is reported as (-1,-1),
        // which callers test on x. A direction outside 0..5, or a negative odd row, leaves (0,0)
        // and so also yields (-1,-1).
        if (_xc == 0 || _xc >= (int)MapController.GetType().GetField("MeshX").GetValue(MapController) || _yc == 0 || _yc >= (int)MapController.GetType().GetField("MeshY").GetValue(MapController))
		{
			_xc = -1;
			_yc = -1;
		}
		return new Vector2(_xc,_yc);
	}
	
	/// <summary>
	/// Places props on every hex of the range except the first row and column. For later sectors
	/// those are the hexes shared with the preceding sector, which that sector already covers. A
	/// prop sits at the hex's vertex: with XSize = 32, local (3,2) is vertex 3 + 2*33 = 69.
	/// </summary>
	public virtual void PopulateHexes()
	{
		for (int y = TopHex; y <= BottomHex; y++)
		{
			for (int x = LeftHex; x <= RightHex; x++)
			{
				int mapx = x+XOffset;
				int mapy = y+YOffset;
				int hextype = TypeArray[mapx,mapy];
				int index = x+y*(XSize+1);
				if (y > TopHex && x > LeftHex)
				{
					Vector3 chunkpos = (Vector3)GVertices[index];
					DrawHexFeatures(mapx,mapy,chunkpos,hextype);
				}
			}
		}
	}
	
	/// <summary>
	/// Unlike PopulateHexes, this paints every hex of the range, shared ones included, through the
	/// hex's UV point. Non-negative types get the icon call and negative ones the edge call; every
	/// hex then gets the hexagon and extras calls.
	/// </summary>
	public virtual void PaintHexes()
	{
		for (int y = TopHex; y <= BottomHex; y++)
		{
			for (int x = LeftHex; x <= RightHex; x++)
			{
				int mapx = x+XOffset;
				int mapy = y+YOffset;
				int hextype = TypeArray[mapx,mapy];
				int index = x+y*(XSize+1);
				Vector2 uvindex = (Vector2)UV[index];
				if (hextype >= 0)
					DrawMiniMapIcon(uvindex,hextype);
				else
					DrawMiniMapEdge(uvindex);
				DrawMapHexagon(uvindex,hextype);
				DrawMapHexExtras(uvindex,hextype);
			}
		}
	}
	
 	/**PAINTHEXRIVERS
	 * This function determines what rivers there are
	 * and what direction they are, after which it
	 * calls the draw river function
	 */
	public virtual void PaintHexRivers()
	{
		// The flags mark hexes on the last column or row of a sector that has a neighbour on that
		// side, and are passed on to DrawRiver.
		for (int y = TopHex; y <= BottomHex; y++)
		{
			for (int x = LeftHex; x <= RightHex; x++)
			{
				int mapx = x+XOffset;
				int mapy = y+YOffset;
				bool rb_edge = false;
				bool bottom_edge = false;
				if (x == RightHex && !IsRightSide)
					rb_edge = true;
				if (y == BottomHex && !IsBottomSide)
					bottom_edge = true;
                // QueryRiver returns a bit mask decoded from the high bit down by subtraction.
                // Bits 256, 128 and 64 draw with level 3; bits 32, 16 and 8 with level 2; bits 4,
                // 2 and 1 with level 1. Within each level the bits select the HexSidePoints
                // segments 8-12, 4-8 and 0-4. Example: 130 = 128 + 2 draws segment 4-8 at level 3
                // and again at level 1. The tests must stay in descending order, or a high bit
                // would also satisfy a lower test.
                int _rivermap = (int)MapController.GetType().GetMethod("QueryRiver").Invoke(MapController, new object[] { mapx, mapy });
				int index = x+y*(XSize+1);
				Vector2 uvindex = (Vector2)UV[index];
				if (_rivermap != 0)
				{
					if (_rivermap >= 256)
					{
                        DrawRiver(uvindex + (Vector2)GetMapList("HexSidePoints")[8], uvindex + (Vector2)GetMapList("HexSidePoints")[12], 3, bottom_edge, rb_edge);
                        _rivermap = _rivermap - 256;
					}
					if (_rivermap >= 128)
					{
                        DrawRiver(uvindex + (Vector2)GetMapList("HexSidePoints")[4], uvindex + (Vector2)GetMapList("HexSidePoints")[8], 3, bottom_edge, rb_edge);
                        _rivermap = _rivermap - 128;
					}
					if (_rivermap >= 64)
					{
                        DrawRiver(uvindex + (Vector2)GetMapList("HexSidePoints")[0], uvindex + (Vector2)GetMapList("HexSidePoints")[4], 3, bottom_edge, rb_edge);
                        _rivermap = _rivermap - 64;
					}
					if (_rivermap >= 32)
					{
                        DrawRiver(uvindex + (Vector2)GetMapList("HexSidePoints")[8], uvindex + (Vector2)GetMapList("HexSidePoints")[12], 2, bottom_edge, rb_edge);
                        _rivermap = _rivermap - 32;
					}
					if (_rivermap >= 16)
					{
                        DrawRiver(uvindex + (Vector2)GetMapList("HexSidePoints")[4], uvindex + (Vector2)GetMapList("HexSidePoints")[8], 2, bottom_edge, rb_edge);
                        _rivermap = _rivermap - 16;
					}
					if (_rivermap >= 8)
					{
                        DrawRiver(uvindex + (Vector2)GetMapList("HexSidePoints")[0], uvindex + (Vector2)GetMapList("HexSidePoints")[4], 2, bottom_edge, rb_edge);
                        _rivermap = _rivermap - 8;
					}
					if (_rivermap >= 4)
					{
                        DrawRiver(uvindex + (Vector2)GetMapList("HexSidePoints")[8], uvindex + (Vector2)GetMapList("HexSidePoints")[12], 1, bottom_edge, rb_edge);
                        _rivermap = _rivermap - 4;
					}
					if (_rivermap >= 2)
					{
                        DrawRiver(uvindex + (Vector2)GetMapList("HexSidePoints")[4], uvindex + (Vector2)GetMapList("HexSidePoints")[8], 1, bottom_edge, rb_edge);
                        _rivermap = _rivermap - 2;
					}
					if (_rivermap >= 1)
					{
                        DrawRiver(uvindex + (Vector2)GetMapList("HexSidePoints")[0], uvindex + (Vector2)GetMapList("HexSidePoints")[4], 1, bottom_edge, rb_edge);
                        _rivermap = _rivermap - 1;
					}
				}
			}
		}
	}

	
	/// <summary>
	/// Draws roads as strokes from the hex's own UV point to one HexSidePoints entry per set bit:
	/// 32 to 22, 16 to 18, 8 to 14, 4 to 10, 2 to 6 and 1 to 2, all with level 0. Example: a mask
	/// of 5 draws toward points 10 and 2.
	/// </summary>
	public virtual void PaintHexRoads()
	{
		for (int y = TopHex; y <= BottomHex; y++)
		{
			for (int x = LeftHex; x <= RightHex; x++)
			{
				int mapx = x+XOffset;
				int mapy = y+YOffset;
				bool rb_edge = false;
				bool bottom_edge = false;
				if (x == RightHex && !IsRightSide)
					rb_edge = true;
				if (y == BottomHex && !IsBottomSide)
					bottom_edge = true;
                // As with rivers, the bits are peeled off highest first, so the tests must keep
                // their descending order.
                int _roadmap = (int)MapController.GetType().GetMethod("QueryRoad").Invoke(MapController, new object[] { mapx, mapy });
				int index = x+y*(XSize+1);
				Vector2 uvindex = (Vector2)UV[index];
				if (_roadmap != 0)
				{
					if (_roadmap >= 32)
					{
                        DrawRiver(uvindex, uvindex + (Vector2)GetMapList("HexSidePoints")[22], 0, bottom_edge, rb_edge);
                        _roadmap = _roadmap - 32;
					}
					if (_roadmap >= 16)
					{
                        DrawRiver(uvindex, uvindex + (Vector2)GetMapList("HexSidePoints")[18], 0, bottom_edge, rb_edge);
                        _roadmap = _roadmap - 16;
					}
					if (_roadmap >= 8)
					{
                        DrawRiver(uvindex, uvindex + (Vector2)GetMapList("HexSidePoints")[14], 0, bottom_edge, rb_edge);
                        _roadmap = _roadmap - 8;
					}
					if (_roadmap >= 4)
					{
                        DrawRiver(uvindex, uvindex + (Vector2)GetMapList("HexSidePoints")[10], 0, bottom_edge, rb_edge);
                        _roadmap = _roadmap - 4;
					}
					if (_roadmap >= 2)
					{
                        DrawRiver(uvindex, uvindex + (Vector2)GetMapList("HexSidePoints")[6], 0, bottom_edge, rb_edge);
                        _roadmap = _roadmap - 2;
					}
					if (_roadmap >= 1)
					{
                        DrawRiver(uvindex, uvindex + (Vector2)GetMapList("HexSidePoints")[2], 0, bottom_edge, rb_edge);
                        _roadmap = _roadmap - 1;
					}
				}
			}
		}
	}

    
	/* ** DRAWPOINT
	 * This function colors a set of UVs a single pixel
	 */
	public virtual void DrawPoint(Texture2D tex, Vector3 aPoint)
	{
		// UV 0..1 is scaled to pixels by truncation and the pixel is always painted red; only x
		// and y of the Vector3 are used.
		int x = (int) (aPoint.x * tex.width);
		int y = (int) (aPoint.y * tex.height);
		tex.SetPixel(x, y, Color.red);
	}
	
	/* ** DRAWCURVE
	 * This function draws a path out of a series of points and vectors
	 */
	public virtual void DrawCurve(Texture2D tex,Vector3 aPoint, Array aPoints,Color aColor)
	{
		// Consecutive points, each shifted by aPoint, are joined with LineUV: n points give n-1
		// segments, and fewer than two points draw nothing.
		for (int i = 0; i < aPoints.length-1; i++) 
			LineUV(tex, (Vector2)aPoints[i]+(Vector2)aPoint, (Vector2)aPoints[i+1]+(Vector2)aPoint,aColor);
	}
	
	/* ** LINEUV
	 * This function colors a series of UVs, outputting to a texture
	 */
	public virtual void LineUV(Texture2D tex,Vector2 p1, Vector2 p2, Color col)
	{
		// Bresenham's integer line walk between the two UV points after converting them to pixel
		// coordinates.
		int x0 = (int)(p1.x*tex.width);
		int x1 = (int)(p2.x*tex.width);
		int y0 = (int)(p1.y*tex.height);
		int y1 = (int)(p2.y*tex.height);
     
        int dy = y1 - y0;
        int dx = x1 - x0;
        int stepx, stepy;
         
        if (dy < 0) { dy = -dy; stepy = -1; }
        else { stepy = 1; }
        if (dx < 0) { dx = -dx; stepx = -1; }
        else { stepx = 1; }
        // Doubling dx and dy lets the error term start at the half step dx>>1 without fractions.
        dy <<= 1;
        dx <<= 1;
         
        // Each pixel is bounds-checked on its own, so a line that runs off the texture is clipped
        // rather than dropped.
        if (x0 >= 0 && x0 < tex.width && y0 >= 0 && y0 < tex.height)
            tex.SetPixel(x0, y0, col);
        // Shallow lines advance one x per step and move y when the error reaches zero; steep lines
        // swap the roles. Example (0,0) to (4,2): doubled dx 8 and dy 4, starting error 0, gives
        // the pixels (0,0), (1,1), (2,1), (3,2) and (4,2).
        if (dx > dy) {
            int fraction = dy - (dx >> 1);
            while (x0 != x1) {
                if (fraction >= 0) {
                    y0 += stepy;
                    fraction -= dx;
                }
                x0 += stepx;
                fraction += dy;
				if (x0 >= 0 && x0 < tex.width && y0 >= 0 && y0 < tex.height)
	                tex.SetPixel(x0, y0, col);
            }
        }
        else {
            int fraction = dx - (dy >> 1);
            while (y0 != y1) {
                if (fraction >= 0) {
                    x0 += stepx;
                    fraction -= dy;
                }
                y0 += stepy;
                fraction += dx;
				if (x0 >= 0 && x0 < tex.width && y0 >= 0 && y0 < tex.height)
	                tex.SetPixel(x0, y0, col);
            }
        }
	}
	
	public virtual void TinyMMRoad(int originX,int originY,int size,int number)
	{
        // Blends random palette colours 50/50 into this sector's minimap texture at the origin
        // pixel and at number random pixels around it. Offsets are Random.Range(0,size) - size/2
        // with an exclusive upper bound: size 5 gives -2..2, size 4 gives -2..1.
        Texture2D tex = (Texture2D)GetMapList("MinimapTextures")[Sector];
		float amt1 = 0.5f;
		float amt2 = 0.5f;
		Color color1 = tex.GetPixel(originX,originY);
		tex.SetPixel(originX,originY,ColorArray[Random.Range(0,ColorArray.Length)]*amt1+color1*amt2);
		for (int i = 0; i < number; i++)
		{
			int xoffset = Random.Range(0,size)-(size/2);
			int yoffset = Random.Range(0,size)-(size/2);
			Color _color = tex.GetPixel(originX+xoffset,originY+yoffset);
			tex.SetPixel(originX+xoffset,originY+yoffset,ColorArray[Random.Range(0,ColorArray.Length)]*amt1+_color*amt2);
		}
	}
	
	public virtual void TinyMMSplat(int originX,int originY,int size,int number)
	{
        // Performs the same blend as TinyMMRoad, step for step.
        Texture2D tex = (Texture2D)GetMapList("MinimapTextures")[Sector];
		float amt1 = 0.5f;
		float amt2 = 0.5f;
		Color color1 = tex.GetPixel(originX,originY);
		tex.SetPixel(originX,originY,ColorArray[Random.Range(0,ColorArray.Length)]*amt1+color1*amt2);
		for (int i = 0; i < number; i++)
		{
			int xoffset = Random.Range(0,size)-(size/2);
			int yoffset = Random.Range(0,size)-(size/2);
			Color _color = tex.GetPixel(originX+xoffset,originY+yoffset);
			tex.SetPixel(originX+xoffset,originY+yoffset,ColorArray[Random.Range(0,ColorArray.Length)]*amt1+_color*amt2);
		}
	}
	
	/* ** MAKEWATER
	 * This function makes a default water mesh of size
	 * XSize x YSize (up to 32x32)
	 */
	public virtual void MakeWater()
	{
		// Builds one mesh at y 0 from the grid's x and z and reuses this sector's triangles and
		// UV, so MakeTriangles must have run. The same Mesh object is then shared by both water
		// layers and the minimap object.
		Mesh m = new Mesh();
		Array gVertices2 = new Array();
		for (int i = 0; i < GVertices.length; i++)
		{
			Vector3 tvector = new Vector3(((Vector3)GVertices[i]).x, 0f, ((Vector3)GVertices[i]).z);
			gVertices2.Add(tvector);
		}
		m.vertices = (Vector3[])gVertices2.ToBuiltin(typeof(Vector3));
		m.triangles = ((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).mesh.triangles;
		m.uv = (Vector2[])UV.ToBuiltin(typeof(Vector2));
		m.RecalculateNormals();
		((MeshFilter)Water1MeshObj.GetComponent(typeof(MeshFilter))).mesh = m;
		((MeshFilter)Water2MeshObj.GetComponent(typeof(MeshFilter))).mesh = m;
		((MeshFilter)MinimapMeshObj.GetComponent(typeof(MeshFilter))).mesh = m;
        // The two water layers drop to fixed depths, deeper on elevation maps: -0.01 and -0.2
        // instead of -0.005 and -0.06.
        if ((bool)GetMapValue("IsElevationMap") == false)
		{
			Water1MeshObj.transform.position = new Vector3(Water1MeshObj.transform.position.x,-0.005f,Water1MeshObj.transform.position.z);
			Water2MeshObj.transform.position = new Vector3(Water2MeshObj.transform.position.x,-0.06f,Water2MeshObj.transform.position.z);
		}
		else
		{
			Water1MeshObj.transform.position = new Vector3(Water1MeshObj.transform.position.x,-0.01f,Water1MeshObj.transform.position.z);
			Water2MeshObj.transform.position = new Vector3(Water2MeshObj.transform.position.x,-0.2f,Water2MeshObj.transform.position.z);
		}
	}
	

	
	/* ** MAKEMOVEMESH
	 * This function is responsible for producing a specially
	 * coordinated movement mesh which allows the unit manager
	 * to identify which hexes can be moved to depending on
	 * the unit's designated height
	 */
	public virtual void MakeMoveMesh()
	{
		// Keeps the full terrain heights, unlike the water copy. The same mesh also becomes the
		// MeshCollider's shape so physics queries hit the surface. It needs GTriangles and UV from
		// MakeTriangles.
		Mesh m = new Mesh();
			m.vertices = (Vector3[])GVertices.ToBuiltin(typeof(Vector3));
			
			m.triangles = (int[])GTriangles.ToBuiltin(typeof(int));
			m.uv = (Vector2[])UV.ToBuiltin(typeof(Vector2));
			((MeshFilter)MoveMeshObj.GetComponent(typeof(MeshFilter))).mesh = m;
			((MeshCollider)MoveMeshObj.GetComponent(typeof(MeshCollider))).sharedMesh = m;
		
	}
	
	/* ** STITCHEDGES
	 * This function builds stitch seams between adjacent sector meshes
	 */
	public virtual void StitchEdges()
	{

		// Right seam, skipped in the last column, and only valid once the sector at Sector+1 is
		// registered and built. Vertices of this mesh with x above REdgeVert1.x minus 0.01 are
		// matched with neighbour vertices whose x is below REdgeVert2.x plus 0.01. The two
		// thresholds are the staggered ends of rows 0 and 1, so each band takes in both staggered
		// columns.
		if (!IsRightSide)
		{
			Vector3[] _normals = new Vector3[((Mesh)GetMapList("GraphicMeshes")[Sector]).vertices.Length];
			Vector3[] _vertices = ((Mesh)GetMapList("GraphicMeshes")[Sector]).vertices;
			Array vertbln = new Array();
			Array aVertices = new Array();
			for (int i = 0; i < _vertices.Length; i++)
			{
				if (_vertices[i].x > (REdgeVert1.x-0.01f))
				{
					vertbln.Add(_vertices[i]);
					aVertices.Add(i);
				}
			}
			Vector3[] _vertices2 = new Vector3[((Mesh)GetMapList("GraphicMeshes")[Sector+1]).vertices.Length];
			_vertices2 = ((Mesh)GetMapList("GraphicMeshes")[Sector+1]).vertices;
			Array vertbln2 = new Array();
			Array aVertices2 = new Array();
			// The neighbour's mesh is fetched again through its own Sector field, which has to
			// equal Sector+1 for both lookups to agree.
			GMeshControl _mcref = (GMeshControl)((GameObject)GetMapList("GraphicMeshObjects")[Sector+1]).GetComponent("GMeshControl");
			_vertices2 = ((Mesh)GetMapList("GraphicMeshes")[_mcref.Sector]).vertices;
			for (int i = 0; i < _vertices2.Length; i++)
			{
				if (_vertices2[i].x < (REdgeVert2.x+0.01f))
				{
					vertbln2.Add(_vertices2[i]);
					aVertices2.Add(i);
				}
			}
			Array temparray = new Array();
			Array avtemp = new Array();
			Array bvtemp = new Array();
			// Pairs match only on exact x and z equality, so both sectors must produce identical
			// positions along the seam; every candidate is compared with every other.
			for (int i = 0; i < vertbln.length; i++)
			{
				for (int j = 0; j < vertbln2.length; j++)
				{
					if (((Vector3)vertbln[i]).x==((Vector3)vertbln2[j]).x &&
						((Vector3)vertbln[i]).z==((Vector3)vertbln2[j]).z)
					{
						// Both copies of a seam vertex get one shared height, picked at random
						// between the two original heights, which closes the seam without a gap.
						Vector3 avgvert = new Vector3(((Vector3)vertbln[i]).x,
							Random.Range(((Vector3)vertbln[i]).y,
							((Vector3)vertbln2[j]).y),((Vector3)vertbln[i]).z);
						temparray.Add(avgvert);
						avtemp.Add(aVertices[i]);
						bvtemp.Add(aVertices2[j]);
					}
				}
			}
			// Mesh.vertices and Mesh.normals return copies, so the arrays are edited here and
			// assigned back. Each seam normal becomes the normalized sum of both sides' normals so
			// lighting matches across the seam.
			_normals = ((Mesh)GetMapList("GraphicMeshes")[Sector]).normals;
			Vector3[] _normals2 = ((Mesh)GetMapList("GraphicMeshes")[Sector+1]).normals;
			for (int i = 0; i < temparray.length; i++)
			{
				_vertices[(int)avtemp[i]] = (Vector3)temparray[i];
				_vertices2[(int)bvtemp[i]] = (Vector3)temparray[i];
				Vector3 v3tmp = _normals[(int)avtemp[i]]+_normals2[(int)bvtemp[i]];
				v3tmp.Normalize();
				_normals[(int)avtemp[i]] = v3tmp;
				_normals2[(int)bvtemp[i]] = v3tmp;	//average between
			}
			((Mesh)GetMapList("GraphicMeshes")[Sector]).vertices = _vertices;
			((Mesh)GetMapList("GraphicMeshes")[Sector+1]).vertices = _vertices2;
			
			((MeshFilter)((GameObject)GetMapList("GraphicMeshObjects")[Sector]).GetComponent(typeof(MeshFilter))).mesh.normals = _normals;
			
			((MeshFilter)((GameObject)GetMapList("GraphicMeshObjects")[Sector+1]).GetComponent(typeof(MeshFilter))).mesh.normals = _normals2;
			IsStitching = false;
		}
		// Bottom seam, skipped in the last row. This mesh's vertices within 0.01 at or below
		// BEdgeVert.z are matched with vertices of the sector below (Sector+SectorsX) within 0.01
		// at or above it, since rows advance toward negative z.
		if (!IsBottomSide)
		{
			Vector3[] _normals = new Vector3[((Mesh)GetMapList("GraphicMeshes")[Sector]).vertices.Length];
			Vector3[] _vertices = ((Mesh)GetMapList("GraphicMeshes")[Sector]).vertices;
			Array vertbln = new Array();
			Array aVertices = new Array();
			for (int i = 0; i < _vertices.Length; i++)
			{
				if (_vertices[i].z < (BEdgeVert.z+0.01f))
				{
					vertbln.Add(_vertices[i]);
					aVertices.Add(i);
				}
			}
			Vector3[] _vertices2 = new Vector3[((Mesh)GetMapList("GraphicMeshes")[Sector+SectorsX]).vertices.Length];
			_vertices2 = ((Mesh)GetMapList("GraphicMeshes")[Sector+SectorsX]).vertices;
			Array vertbln2 = new Array();
			Array aVertices2 = new Array();
			GMeshControl _mcref = (GMeshControl)((GameObject)GetMapList("GraphicMeshObjects")[Sector+SectorsX]).GetComponent("GMeshControl");
			_vertices2 = ((Mesh)GetMapList("GraphicMeshes")[_mcref.Sector]).vertices;
			for (int i = 0; i < _vertices2.Length; i++)
			{
				if (_vertices2[i].z > (BEdgeVert.z-0.01f))
				{
					vertbln2.Add(_vertices2[i]);
					aVertices2.Add(i);
				}
			}
			Array temparray = new Array();
			Array avtemp = new Array();
			Array bvtemp = new Array();
			for (int i = 0; i < vertbln.length; i++)
			{
				for (int j = 0; j < vertbln2.length; j++)
				{
					if (((Vector3)vertbln[i]).x==((Vector3)vertbln2[j]).x &&
						((Vector3)vertbln[i]).z==((Vector3)vertbln2[j]).z)
					{
						Vector3 avgvert = new Vector3(((Vector3)vertbln[i]).x,
							Random.Range(((Vector3)vertbln[i]).y,
							((Vector3)vertbln2[j]).y),((Vector3)vertbln[i]).z);
						temparray.Add(avgvert);
						avtemp.Add(aVertices[i]);
						bvtemp.Add(aVertices2[j]);
					}
				}
			}
			_normals = ((Mesh)GetMapList("GraphicMeshes")[Sector]).normals;
			Vector3[] _normals2 = ((Mesh)GetMapList("GraphicMeshes")[Sector+SectorsX]).normals;
			for (int i = 0; i < temparray.length; i++)
			{
				_vertices[(int)avtemp[i]] = (Vector3)temparray[i];
				_vertices2[(int)bvtemp[i]] = (Vector3)temparray[i];
				Vector3 v3tmp = _normals[(int)avtemp[i]]+_normals2[(int)bvtemp[i]];
				v3tmp.Normalize();
				_normals[(int)avtemp[i]] = v3tmp;
				_normals2[(int)bvtemp[i]] = v3tmp;	//average between
			}
			((Mesh)GetMapList("GraphicMeshes")[Sector]).vertices = _vertices;
			((Mesh)GetMapList("GraphicMeshes")[Sector+SectorsX]).vertices = _vertices2;
			
			((MeshFilter)((GameObject)GetMapList("GraphicMeshObjects")[Sector]).GetComponent(typeof(MeshFilter))).mesh.normals = _normals;
			
			((MeshFilter)((GameObject)GetMapList("GraphicMeshObjects")[Sector+SectorsX]).GetComponent(typeof(MeshFilter))).mesh.normals = _normals2;
		}									
	}

	
	/* ** DRAWDOT
	 * This function draws a dot on the minimap texture at the
	 * UV coordinates provided
	 */
	public virtual void DrawDot(Vector2 aPoint)
	{
        Texture2D tex = (Texture2D)GetMapList("MinimapTextures")[Sector];
		DrawPoint(tex,aPoint);
	}
	
	/* ** MAKETRIANGLES
	 * This function creates both the triangles for the mesh and
	 * the appropriate UV information for the current mesh
	 */
	public virtual void MakeTriangles()
	{
		// Clearing first makes repeated calls replace the triangle list rather than append to it.
		GTriangles.Clear();
		// Each grid cell becomes two triangles, and the split diagonal alternates from row to row.
		// Which row parity gets which diagonal flips with YSize's parity, so the last row of cells
		// (y = YSize-1) always splits along the diagonal from vertex c+1 to c+XSize+1.
		if ((YSize % 2) == 0)
		{
			for (int y = 0; y < YSize; y++)
			{
				for(int x = 0; x < XSize; x++)
				{	//loop through rows and columns
					// Example with XSize = 2: the row stride is 3, and cell (0,0) has index 0,
					// giving triangles 0, 4, 3 and 0, 1, 4 on an even-height grid.
					int _chunkindex = (y)*(XSize+1)+(x);
					if ((y % 2) == 0)
					{
						GTriangles.Add(_chunkindex);
						GTriangles.Add(_chunkindex+(XSize+1)+1);
						GTriangles.Add(_chunkindex+(XSize+1));
						GTriangles.Add(_chunkindex);
						GTriangles.Add(_chunkindex+1);
						GTriangles.Add(_chunkindex+(XSize+1)+1);
					}
					if ((y % 2) != 0)
					{
						GTriangles.Add(_chunkindex);
						GTriangles.Add(_chunkindex+1);
						GTriangles.Add(_chunkindex+(XSize+1));
						GTriangles.Add(_chunkindex+1);
						GTriangles.Add(_chunkindex+(XSize+1)+1);
						GTriangles.Add(_chunkindex+(XSize+1));
					}
				}
			}
		}
    	if ((YSize % 2) != 0)
		{
			for (int y = 0; y < YSize; y++)
			{
				for(int x = 0; x < XSize; x++)
				{	//loop through rows and columns
					int _chunkindex = (y)*(XSize+1)+(x);
					if ((y % 2) == 0)
					{
						GTriangles.Add(_chunkindex);
						GTriangles.Add(_chunkindex+1);
						GTriangles.Add(_chunkindex+(XSize+1));
						GTriangles.Add(_chunkindex+1);
						GTriangles.Add(_chunkindex+(XSize+1)+1);
						GTriangles.Add(_chunkindex+(XSize+1));
					}
					if ((y % 2) != 0)
					{
						GTriangles.Add(_chunkindex);
						GTriangles.Add(_chunkindex+(XSize+1)+1);
						GTriangles.Add(_chunkindex+(XSize+1));
						GTriangles.Add(_chunkindex);
						GTriangles.Add(_chunkindex+1);
						GTriangles.Add(_chunkindex+(XSize+1)+1);
					}
				}
			}
		}
		// The R pair is the last vertex of rows 0 and 1 and the L pair the first; sorting each
		// pair by x gives StitchEdges the inner and outer x of the staggered edge. GVertices must
		// already hold at least two full rows.
		REdgeVert1 = (Vector3)GVertices[XSize];
		REdgeVert2 = (Vector3)GVertices[XSize+(XSize+1)];
		BEdgeVert = (Vector3)GVertices[GVertices.length-1];
		if (REdgeVert1.x > REdgeVert2.x)
		{
			Vector3 swapvec;
			swapvec = REdgeVert1;
			REdgeVert1 = REdgeVert2;
			REdgeVert2 = swapvec;
		}
		LEdgeVert1 = (Vector3)GVertices[0];
		LEdgeVert2 = (Vector3)GVertices[XSize+1];
		if (LEdgeVert1.x > LEdgeVert2.x)
		{
			Vector3 swapvec;
			swapvec = LEdgeVert1;
			LEdgeVert1 = LEdgeVert2;
			LEdgeVert2 = swapvec;
		}
		((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).mesh.vertices = (Vector3[])GVertices.ToBuiltin(typeof(Vector3));
		((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).mesh.triangles = (int[])GTriangles.ToBuiltin(typeof(int));
		// The MapControl lookup is repeated here, so the UV reads below do not depend on SetUp
		// having run.
		MapControl = GameObject.Find("MapControl");
		MapController = MapControl.GetComponent("MapControl");
		// UV sets follow the sector's place, because first-column and first-row sectors have the
		// smaller 32-hex span: the first sector uses UVSet0, the rest of the first row UVSet1, the
		// rest of the first column UVSet2, and all others UVSet3. Example: SecX = 2, SecY = 0
		// picks UVSet1. The UV field keeps the same set for the Paint methods and MakeWater.
		if (SecX == 0 && SecY == 0)
		{
			((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).mesh.uv = (Vector2[])GetMapValue("UVSet0");
			UV = new Array((Vector2[])GetMapValue("UVSet0"));
		}
		if (SecX > 0 && SecY == 0)
		{
			((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).mesh.uv = (Vector2[])GetMapValue("UVSet1");
			UV = new Array((Vector2[])GetMapValue("UVSet1"));
		}
		if (SecX == 0 && SecY > 0)
		{
			((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).mesh.uv = (Vector2[])GetMapValue("UVSet2");
			UV = new Array((Vector2[])GetMapValue("UVSet2"));
		}
		if (SecX > 0 && SecY > 0)
		{
			((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).mesh.uv = (Vector2[])GetMapValue("UVSet3");
			UV = new Array((Vector2[])GetMapValue("UVSet3"));
		}
	}
}
