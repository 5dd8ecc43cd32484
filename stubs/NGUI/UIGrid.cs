// Replaces the UI library's UIGrid here: lays its active children out in a row, one cell apart,
// in name order, at once (Reposition) or on its next Update (repositionNow).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour {

	public float cellWidth = 200;
	public bool repositionNow;

	void Update () {
		if (repositionNow) {
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition () {
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform) {
			if (child.gameObject.activeSelf) {
				children.Add(child);
			}
		}
		// OrderBy is stable, so children with the same name keep their order.
		List<Transform> sorted = children.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
		for (int i = 0; i < sorted.Count; i++) {
			Vector3 pos = sorted[i].localPosition;
			sorted[i].localPosition = new Vector3(i * cellWidth, 0, pos.z);
		}
	}
}
