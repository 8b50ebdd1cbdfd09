using UnityEngine;

// PLACEHOLDER: the drawing methods are written for the hex-map issue.
public partial class GMeshControl
{
	public virtual void DrawMapHexagon(Vector2 uv, int type) { }
	public virtual void DrawMapHexExtras(Vector2 uv, int type) { }
	public virtual void DrawMiniMapIcon(Vector2 uv, int type) { }
	public virtual void DrawMiniMapEdge(Vector2 uv) { }
	public virtual void DrawRiver(Vector2 from, Vector2 to, int kind, bool bottom_edge, bool rb_edge) { }
}
