// Stand-in for NGUI's UITable: lays its active children out in a line (no rendering).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UITable : MonoBehaviour
{
	// Distance between two neighbouring cells, in local units.
	private const float CellSize = 1f;

	/// <summary>
	/// Lines the active children up sorted by name: the first at local (0, 0, 0), each next one a
	/// cell further along -y.
	/// </summary>
	public void Reposition()
	{
		List<Transform> active = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf) active.Add(child);
		}
		// A stable sort: children of the same name keep their order.
		active = active.OrderBy(t => t.gameObject.name, StringComparer.Ordinal).ToList();
		for (int i = 0; i < active.Count; i++)
		{
			active[i].localPosition = new Vector3(0f, -i * CellSize, 0f);
		}
	}
}
