/*
 * Keeps a set of GameObjects hovering on a sphere of radius around a world-space center. Each
 * Update moves every object a fraction of the way toward its spot on the sphere, adds
 * GetRepelVector's push, and flattens local z to zero. Objects join and leave through AddObject
 * and RemoveObject, and destroyed ones are dropped during Update.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic; using System; using UnityScript.Lang;
[System.Serializable]
public class Attractor : MonoBehaviour
{
	public Vector3 center = new Vector3();

	public float radius = 0;

	public float strength = 0;

	public List<GameObject> objects = new List<GameObject>();

	public float repelRadius = 0;

	public float repelStrength = 0;

	public Vector3 topRepelCenter = new Vector3();

	public float topRepelRadius = 0;

	public float topRepelStrength = 0;

	public virtual void  Start()
	{
	}

	public virtual void  Update()
	{
		List<GameObject> deadObjects = new List<GameObject>();
		// Destroyed objects are collected here and removed after the loop, because removing from
		// the list while enumerating it would throw.
		foreach (GameObject obj in objects)
		{
			if (obj)
			{
				Vector3 offset = obj.transform.position - center;
				offset.Normalize();
				offset *= radius;
				Vector3 repelVector = GetRepelVector(obj);
				Vector3 newPosition = center + offset + repelVector;
				// Lerp clamps strength to 0..1; with 0.1 each frame closes 10% of the remaining
				// gap, so motion slows as the object nears its target.
				obj.transform.position = Vector3.Lerp(obj.transform.position, newPosition, strength);
				obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0);
			}
			else
			{
				deadObjects.Add(obj);
			}
		}
		foreach (GameObject deadObject in deadObjects)
		{
			RemoveObject(deadObject);
		}
	}

	private Vector3 GetRepelVector(GameObject target)
	{
		Vector3 repel = Vector3.zero;
		foreach (GameObject other in objects)
		{
			if ((other == target) || (target == null) || (other == null))
			{
				continue;
			}
			if (Vector3.Distance(target.transform.position, other.transform.position) >= repelRadius)
			{
				continue;
			}
			else
			{
				Vector3 away = other.transform.position - target.transform.position;
				float distance = away.magnitude;
				away.Normalize();
				// The push points away from the neighbour with magnitude repelStrength / distance:
				// strength 2 at distance 0.5 gives 4.
				if (distance > 0) away *= -repelStrength / distance;
				repel += away;
			}
		}
		// The top zone is positioned relative to this object's own transform, unlike center, which
		// is used as a world position.
		Vector3 toTop = topRepelCenter + transform.position - target.transform.position;
		float topDistance = toTop.magnitude;
		toTop.Normalize();
		// Falloff is linear, from full strength at the zone centre to zero at topRepelRadius and
		// beyond; distance 1 with radius 4 gives 0.75 of topRepelStrength.
		toTop *= -topRepelStrength * Mathf.Clamp(1 - topDistance / topRepelRadius, 0, 1);
		repel += toTop;
		return repel;
	}

	public virtual void AddObject(Component component)
	{
		AddObject(component.gameObject);
	}

	public virtual void AddObject(GameObject go)
	{
		if (!(objects.Contains(go)))
		{
			objects.Add(go);
		}
	}

	public virtual void RemoveObject(Component component)
	{
		RemoveObject(component.gameObject);
	}

	public virtual void RemoveObject(GameObject go)
	{
		objects.Remove(go);
	}

	public virtual void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(center, radius);
		Gizmos.color = Color.black;
		Gizmos.DrawWireSphere(topRepelCenter + transform.position, topRepelRadius);
	}
}
