/*
 * Declares a Slide subclass that adds no members of its own.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Boo.Lang;
[Serializable]
public class PauseSlide : Slide
{
}
