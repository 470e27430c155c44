/*
 * Stretches a Quad between two points. The Quad's height becomes the distance and its vertical UV
 * tiling half of that, so a length of 4 tiles 2 times. The object sits at the midpoint and faces
 * the given normal.
 */
using UnityEngine;

[ExecuteInEditMode]
[System.Serializable]
public class NodeConnector : MonoBehaviour 
{
	private Vector3 _startScale;
	
	public virtual void Start ()
	{
        _startScale = transform.localScale;
	}
	
	public virtual void SetPositions (Vector3 start, Vector3 end, Vector3 normal)
	{
		var quad = GetComponent(typeof(Quad)) as Quad;
		
		var size = quad.size;
		size.y = (Vector3.Distance(start, end));
		quad.size = size;
		var tiling = quad.uvTiling;
		tiling.y = 0.5f * quad.size.y;
		quad.uvTiling = tiling;
		var center = ((end - start) / 2.0f) + start;
		transform.position = center;
		transform.rotation = Quaternion.LookRotation(normal, end - center);
	}
	
	public virtual void Update ()
	{
	}
}
