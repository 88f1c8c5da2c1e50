/*
 * MonoBehaviour with empty Start and Update that holds no state.
 */
using UnityEngine;
using UnityEngine.UI;

public class EntityUIManager : MonoBehaviour {
	void Start () {
		
	}
	void Update () {
		
	}
}
