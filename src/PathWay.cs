using UnityEngine;

/// <summary>
/// A path of nodes that Way_Points follows in order; a circular one starts again at its first node.
/// </summary>
public class PathWay : MonoBehaviour {

	public Transform[] nodes;
	public bool isCircular;
}
