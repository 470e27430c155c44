/*
 * Eases the attached Quad's alpha toward alphaTarget each frame, closing the fraction lerpSpeed of
 * the remaining gap.
 */
using UnityEngine;

public class CounterPrefabFader : MonoBehaviour {
	
	public float lerpSpeed = .25f;
	private float _alphaTarget = 1.0f;
	
	private Quad quad;
	
	virtual public float alphaTarget
	{
		get { return _alphaTarget;}
		set { _alphaTarget = value; }
	}
	
	// Use this for initialization
	virtual public void Start () 
	{
		quad = (Quad)(GetComponent(typeof(Quad)));
	}
	
	virtual public void Update () 
	{
		Color quadColor = this.quad.color;
		// With lerpSpeed 0.25 and alpha going from 1 to 0: 0.75, then 0.5625, nearing the target
		// without exactly reaching it.
		quadColor.a = Mathf.Lerp(this.quad.color.a, alphaTarget, lerpSpeed);
		this.quad.color = quadColor;
	}
	
}
