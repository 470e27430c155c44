/*
 * Draws a cyan wire sphere in the Scene view that follows the object's transform.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GenericAnchor : MonoBehaviour
{
    public float size = 0.5f;

	virtual public void OnDrawGizmos()
	{
        Gizmos.color = Color.cyan;
        Gizmos.matrix = transform.localToWorldMatrix;
        // size is the sphere's diameter.
        Gizmos.DrawWireSphere(Vector3.zero, size / 2);
	}
}
