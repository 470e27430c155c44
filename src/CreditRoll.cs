/*
 * Builds and scrolls credits from a text asset in which each line is one entry and commas separate
 * a heading from its names. Start parses the text. ScrollCredits spawns one TextMesh per field
 * under textLines and starts a coroutine that keeps the column beside alphaScreen. Update then
 * carries the column upward at scrollSpeed. FadeOut shows a screen sized to the HUD camera's view
 * and flies a game-over logo into the main camera.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic; using System; using Boo.Lang; using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
[System.Serializable]

public class CreditRoll : MonoBehaviour
{
	public Camera hudCamera;

	public TextAsset creditText;

	public Transform alphaScreen;

	public Transform fadeOutScreen;

	public TextMesh textPrefab;

	public GameObject textLines;

	public Material primaryMat;

	public Material secondaryMat;

	public float scrollSpeed = 0;

	private Array _creditArray = new Array();

	private Array _textMeshArray = new Array();

	public virtual void  Start()
	{
		Texture2D whiteTexture = new Texture2D(1, 1);		//Make white texture
		whiteTexture.SetPixel(0, 0, new Color(1, 1, 1, 1));
		whiteTexture.Apply();
		alphaScreen.renderer.material.mainTexture = whiteTexture;
		alphaScreen.renderer.enabled = false;
		fadeOutScreen.renderer.enabled = false;
		_creditArray = new Array();
		string[] lines = creditText.text.Split("\n"[0]);
		foreach (string line in lines)
		{
			Array temp = ((Array)(line.Split(","[0])));
			_creditArray.Push(temp);
		}
	}

	public virtual void  FadeOut()
	{
		fadeOutScreen.renderer.enabled = true;
		fadeOutScreen.position = hudCamera.ViewportToWorldPoint(new Vector3(0, 1, hudCamera.farClipPlane));
		// The viewport's top-left corner at the far plane gives half the view's width and height,
		// so doubling its absolute x and y sizes the screen to cover the view before it is moved
		// to the centre.
		fadeOutScreen.localScale = new Vector3(Mathf.Abs(fadeOutScreen.position.x) * 2, fadeOutScreen.position.y * 2, 1);
		fadeOutScreen.position = hudCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, hudCamera.farClipPlane));
		if ((Splice.Slides.currentSlide != null) && (Splice.Slides.currentSlide.GetType() == typeof(GameOverSlide)))
		{
			GameOverSlide logoSlide = (GameOverSlide)Splice.Slides.currentSlide;
			logoSlide.logo.parent = null;
			StartCoroutine(MoveLogo(logoSlide.logo));
		}
	}

	public virtual IEnumerator MoveLogo(Transform logo)
	{
		float t = 0;
		// t sums frame time, so the logo moves for about 2.5 seconds, up to 0.5 units per frame,
		// before it is destroyed.
		while (t < 2.5f)
		{
			logo.position = Vector3.MoveTowards(logo.position, Camera.main.transform.position, 0.5f);
			logo.LookAt(Camera.main.transform);
			t += Time.deltaTime;
			yield return null;
		}
		Destroy(logo.gameObject);

	}

	public virtual void  SetScrollSpeed(float swoopLength)
	{
		// The roll covers 105 units over swoopLength seconds, so a length of 35 gives 3 units per
		// second.
		scrollSpeed = 105 / swoopLength;
	}

	public virtual void  Update()
	{
		textLines.transform.Translate(0, scrollSpeed * Time.deltaTime, 0);
	}

	public virtual IEnumerator UpdateCreditsPositions()
	{

		while (true)
		{
			alphaScreen.position = hudCamera.ViewportToWorldPoint(new Vector3(0, 1, hudCamera.farClipPlane));
			alphaScreen.localScale = new Vector3(15, alphaScreen.position.y * 2, 1);
			Vector3 newPosition = textLines.transform.localPosition;
			newPosition.x = alphaScreen.localPosition.x + 2.75f;
			textLines.transform.localPosition = newPosition;
			yield return new WaitForSeconds(2);
		}
	}

	public virtual void  ScrollCredits()
	{
		TextMesh textMesh = null;
		float y = 0;
		// Each entry's first field uses secondaryMat, and later fields keep the prefab's material.
		// Lines sit one unit apart with two extra units after each entry, so an entry with two
		// names fills -1, -2 and -3, and the next entry starts at -6.
		foreach (Array entry in _creditArray)
		{
			y += - 1;
			textMesh = ((TextMesh)(Instantiate(textPrefab, transform.position, Quaternion.identity)));
			textMesh.transform.parent = textLines.transform;
			textMesh.transform.localPosition = new Vector3(0, y, 0);
			textMesh.text = (string)entry[0];
			textMesh.renderer.material = secondaryMat;
			_textMeshArray.push(textMesh);
			for (int i = 1; i < entry.length; ++i)
			{
				y += - 1;
				textMesh = ((TextMesh)(Instantiate(textPrefab, transform.position, Quaternion.identity)));
				textMesh.transform.parent = textLines.transform;
				textMesh.transform.localPosition = new Vector3(0, y, 0);
				textMesh.text = (string)entry[i];
				_textMeshArray.push(textMesh);
			}
			y += -2;
		}
		float viewportBottom = hudCamera.ViewportToWorldPoint(new Vector3(0, 0, hudCamera.farClipPlane)).y;
		Vector3 newLinesPosition = textLines.transform.localPosition;
		// Starting the column at the bottom edge of the view lets Update move it up into sight.
		newLinesPosition.y = viewportBottom;
		textLines.transform.localPosition = newLinesPosition;
		StartCoroutine("UpdateCreditsPositions");
	}
}
