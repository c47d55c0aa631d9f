// Stand-in for Prime31's Utils: logs an object, a list item by item.
using System.Collections;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		/// <summary>Logs the object with Debug.Log; a list or other collection, one line per item.</summary>
		public static void logObject(object obj)
		{
			if (obj == null)
			{
				Debug.Log("null");
				return;
			}
			IEnumerable items = obj as IEnumerable;
			if (items == null || obj is string)
			{
				Debug.Log(obj.ToString());
				return;
			}
			foreach (object item in items)
			{
				Debug.Log(item == null ? "null" : item.ToString());
			}
		}
	}
}
