using UnityEngine;

public partial class GMeshControl
{
	/* ** DRAWMAPHEXAGON
	 * This function paints the hexagon around a UV point on
	 * the map texture with the art of its terrain type
	 */
	public virtual void DrawMapHexagon(Vector2 uv, int type)
	{
		// Negative types are off the map and have no art, so the texture keeps what it has.
		if (type < 0)
			return;
		StampHexagon(Textures,uv,MasterTextures[type],false);
	}
	
	/* ** DRAWMAPHEXEXTRAS
	 * This function lays the hex outline over a hexagon
	 */
	public virtual void DrawMapHexExtras(Vector2 uv, int type)
	{
		if (type < 0)
			return;
		StampHexagon(Textures,uv,HexPattern,true);
	}
	
	/* ** DRAWMINIMAPICON
	 * This function puts a terrain type's icon on the minimap
	 */
	public virtual void DrawMiniMapIcon(Vector2 uv, int type)
	{
		StampHexagon((Texture2D)GetMapList("MinimapTextures")[Sector],uv,MiniMapIcons[type],false);
	}
	
	public virtual void DrawMiniMapEdge(Vector2 uv)
	{
		StampHexagon((Texture2D)GetMapList("MinimapTextures")[Sector],uv,BlankIcon,false);
	}
	
	/* ** DRAWRIVER
	 * This function draws a road (kind 0) or a river (kinds 1-3)
	 * as a line between two UV points on the map texture
	 */
	public virtual void DrawRiver(Vector2 from, Vector2 to, int kind, bool bottom_edge, bool rb_edge)
	{
		// Each sector's texture holds the whole seam hex, so the seam flags change nothing here.
		if (kind == 0)
			LineUV(Textures,from,to,new Color(0.5f,0.35f,0.2f));
		else
			LineUV(Textures,from,to,new Color(0.2f,0.4f,0.9f));
	}
	
	/* ** STAMPHEXAGON
	 * This function lays art centred on a UV point, within the
	 * pointy-top hexagon that fills the art's box, or only along
	 * that hexagon's border
	 */
	public virtual void StampHexagon(Texture2D tex, Vector2 uv, Texture2D art, bool border)
	{
		int left = (int)(uv.x*tex.width)-art.width/2;
		int bottom = (int)(uv.y*tex.height)-art.height/2;
		for (int j = 0; j < art.height; j++)
		{
			for (int i = 0; i < art.width; i++)
			{
				if (!InHexagon(art,i,j))
					continue;
				if (border && InHexagon(art,i-1,j) && InHexagon(art,i+1,j) && InHexagon(art,i,j-1) && InHexagon(art,i,j+1))
					continue;
				// Blended by the art's alpha: opaque art replaces the pixel.
				Color color = art.GetPixel(i,j);
				tex.SetPixel(left+i,bottom+j,Color.Lerp(tex.GetPixel(left+i,bottom+j),color,color.a));
			}
		}
	}
	
	public virtual bool InHexagon(Texture2D art, int i, int j)
	{
		// Pixel centres measured from the box centre: the sides are the box's sides, and the
		// slanted edges run from the top and bottom middles to the sides at a quarter height.
		float dx = Mathf.Abs(i+0.5f-art.width/2f);
		float dy = Mathf.Abs(j+0.5f-art.height/2f);
		return dx <= art.width/2f && dy <= art.height/2f*(1f-dx/art.width);
	}
}
