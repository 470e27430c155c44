using UnityEngine;

// Base of every manager; Managers hands them out.
[System.Serializable]
public class Manager : MonoBehaviour {
}
