/*
 * Sets this object's material render queue when it starts, 1500 by default, which changes the
 * order it is drawn in.
 */
using UnityEngine;

public class ForceRenderQueue : MonoBehaviour {
	
	[SerializeField] private int queue = 1500;
	
	// Use this for initialization
	void Start () {
		GetComponent<MeshRenderer>().material.renderQueue = queue;
	}
}
