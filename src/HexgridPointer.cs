/*
 * Each frame, decides whether the cursor lies in the minimap corner (right of MinimapOriginX,
 * below MinimapOriginY) and, if so, leaves MinimapActive set and Hide true; otherwise it clears
 * both, raycasts from the main camera and picks the hit triangle's vertex nearest the cursor. It
 * turns that vertex index into local grid and world coordinates using the size and sector indices
 * on the hit object's parent GMeshControl. Start must run first, because Update reads and writes
 * MapController through late-bound property lookups.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class HexgridPointer : MonoBehaviour {
	public GameObject Pointer;
	public GameObject Splash;
	public int Vertex;
	public int MeshX;
	public int MeshY;
	public GameObject DisplayObject;
	public bool Hide;
	public bool Elev;
	public int XCoord;
	public int ZCoord;
	public int XSelected;
	public int ZSelected;
	public GUISkin guiStyle;
	public GameObject MapControl;
	public object MapController;
	
	public GameObject GridProjector;
	public int hitSizeX;
	public int SectorOffsetX;
	public int SectorOffsetY;
	
	public int WorldXCoord;
	public int WorldZCoord;
	public bool Selected;
	
	public void  Start (){
		
		MapControl = GameObject.Find("MapControl");
		MapController = MapControl.GetComponent("MapControl");
		MeshX = System.Convert.ToInt32(UnityRuntimeServices.GetProperty(MapController, "MeshX"));
		MeshY = System.Convert.ToInt32(UnityRuntimeServices.GetProperty(MapController, "MeshY"));
		// Elev is only ever set to true here, never reset to false.
		if( RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(MapController, "IsElevationMap"), true) ) Elev = true;
	}
	
	public void Update (){
		
		Hide = true;
		RuntimeServices.SetProperty(MapController, "MinimapActive", true);
		
		// Returns early when mouse x is at least MinimapOriginX and mouse y is at most
		// MinimapOriginY.
		if(!(Input.mousePosition.x < System.Convert.ToSingle(UnityRuntimeServices.GetProperty(MapController, "MinimapOriginX")))) if(!(Input.mousePosition.y > System.Convert.ToSingle(UnityRuntimeServices.GetProperty(MapController, "MinimapOriginY")))) return;
		
		Hide = false;
		RuntimeServices.SetProperty(MapController, "MinimapActive", false);
		
		RaycastHit hitPoint;
		if(!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitPoint, Mathf.Infinity)) return;
		
		var c = hitPoint.collider as MeshCollider;
		var GridProjector = hitPoint.transform.parent ? hitPoint.transform.parent.gameObject : null;
		if(GridProjector)
		{
			var Sector = UnityRuntimeServices.GetProperty(GridProjector.GetComponent("GMeshControl"), "Sector");
			hitSizeX = System.Convert.ToInt32(UnityRuntimeServices.GetProperty(GridProjector.GetComponent("GMeshControl"), "XSize"));
			var hitSizeY = UnityRuntimeServices.GetProperty(GridProjector.GetComponent("GMeshControl"), "YSize");
			// With SecX 2 the offset is 63, and with SecX 1 it is 31; SecX 0 gives -1, which is
			// clamped to 0.
			SectorOffsetX = (32 * System.Convert.ToInt32(UnityRuntimeServices.GetProperty(GridProjector.GetComponent("GMeshControl"), "SecX"))) - 1;
			if(SectorOffsetX < 0 ) SectorOffsetX = 0;
			SectorOffsetY = (32 * System.Convert.ToInt32(UnityRuntimeServices.GetProperty(GridProjector.GetComponent("GMeshControl"), "SecY"))) - 1;
			if(SectorOffsetY < 0 ) SectorOffsetY = 0;
			
			// Sector offsets are already updated even when no mesh collider was hit.
			if (c == null || c.sharedMesh == null)
				return;
	
			Mesh mesh = c.sharedMesh;
			Vector3[] vertices = mesh.vertices;
			int[] triangles = mesh.triangles;
			// Each triangle holds three consecutive entries in the triangles array, starting at
			// triangleIndex * 3.
			Vector3 p0 = vertices [triangles [hitPoint.triangleIndex * 3 + 0]];
			Vector3 p1 = vertices [triangles [hitPoint.triangleIndex * 3 + 1]];
			Vector3 p2 = vertices [triangles [hitPoint.triangleIndex * 3 + 2]];
			var a = triangles [hitPoint.triangleIndex * 3 + 0];
			var b = triangles [hitPoint.triangleIndex * 3 + 1];
			var d = triangles [hitPoint.triangleIndex * 3 + 2];
			var v = hitPoint.barycentricCoordinate;
			object hit = null;
			
			
			// Picks the corner with the largest barycentric weight. Exactly one test fires: a tie
			// with x goes to the first vertex, and a tie between y and z to the third.
			if (!(v.x < v.y) && !(v.x < v.z)) {                                     //first
				hit = p0;
				Vertex = a;
			}
			if (!(v.y <= v.x) && !(v.y <= v.z)) {                                               //second
				hit = p1;
				Vertex = b;
			}
			if (!(v.z < v.y) && !(v.z <= v.x))  {                                          //third
				hit = p2;
				Vertex = d;
			}
			
			var localPoint = hitPoint.collider.transform;		
			Hide = false;
			// Rows hold hitSizeX + 1 vertices: with hitSizeX 32 and Vertex 70, XCoord is 4 and
			// ZCoord is 2.
			XCoord = Vertex % (hitSizeX + 1 );
			ZCoord = Vertex / (hitSizeX + 1 );
			// With a SectorOffsetX of 31, XCoord 4 becomes WorldXCoord 35.
			WorldXCoord = XCoord + SectorOffsetX;
			WorldZCoord = ZCoord + SectorOffsetY;
			
		}
	}
}
