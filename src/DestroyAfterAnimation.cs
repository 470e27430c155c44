/*
 * Destroys its GameObject once the default Animation clip's length has elapsed, running Start as a
 * coroutine.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic; using System; using Boo.Lang; using UnityScript.Lang;
[System.Serializable]
[RequireComponent(typeof(Animation))]

public class DestroyAfterAnimation : MonoBehaviour
{

	public virtual IEnumerator Start()
	{
		yield return  new WaitForSeconds(animation.clip.length);
		Destroy(gameObject);
	}

	public virtual void  Update()
	{
	}
}
