/*
 * Base slide for end screens, with an Init coroutine that does nothing unless a subclass overrides
 * it.
 */
using System.Collections;
using System.Collections.Generic;

public class EndSlide : Slide
{
	public virtual IEnumerator Init(Hud hud)
	{
		yield break;
	}
}
