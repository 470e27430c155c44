/*
 * Loads a level's sequence into the linked simulation for preview, then compares this object's
 * collider extents with the simulation's bounds to find a fitting scale.
 */
using UnityEngine;

[System.Serializable]
public class FileBrowserPreview : MonoBehaviour
{
	public Simulation simulation;
	public GameObject displayCube;

	public virtual void Update () 
	{
	}

	public virtual void LoadLevel(Level level)
	{
		simulation.LoadSequence(level.id, level.start);

		Bounds colBounds = collider.bounds;
		Bounds simBounds = simulation.GetBounds();

		// The smaller of the x and y ratios keeps both axes inside the collider; extents 2 and 3
		// over 4 and 3 give 0.5.
		float ratio = Mathf.Min(colBounds.extents.x / simBounds.extents.x, colBounds.extents.y / simBounds.extents.y);


	}
}
