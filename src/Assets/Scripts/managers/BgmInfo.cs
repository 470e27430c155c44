/*
 * Names a Resources track and holds its three level-complete fanfares.
 */
using System;
using UnityEngine;

[System.Serializable]
public class BgmInfo
{
    public string track;
    public AudioClip angelic;
    public AudioClip success;
    public AudioClip sequence;
}
