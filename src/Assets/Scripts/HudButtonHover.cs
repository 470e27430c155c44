using System;
using UnityEngine;
[System.Serializable()]
public partial class HudButtonHover : HudButton, IColorizable
{
}
