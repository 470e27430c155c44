// Stand-in for the Geometric primitives package (GeometricPrimitive, Quad, BorderedQuad, Ring, Wedge, Line, GeometricModifier): components holding their shape settings, drawing nothing.
using UnityEngine;

public class GeometricPrimitive : MonoBehaviour
{
	[SerializeField] Color _color = Color.white;
	public Vector2 uvTiling = Vector2.one;
	public Vector2 uvOffset;

	public Color color
	{
		get { return _color; }
		set { _color = value; if (renderer) renderer.material.color = value; }
	}

	public void SetColor(Color c) { color = c; }
}

public class GeometricModifier : MonoBehaviour {}

public class Quad : GeometricPrimitive
{
	public Vector2 size = Vector2.one;
}

public class BorderedQuad : Quad {}

public class Ring : GeometricPrimitive
{
	public float radius = 1;
	public float thickness = 0.1f;
}

public class Wedge : GeometricPrimitive {}

public class Line : GeometricPrimitive
{
	public Vector2 start;
	public Vector2 end = new Vector2(1, 0);
}
