// Stand-in for UnityScript's runtime library (UnityScript.Lang), shipped with the Unity engine: only the members
// that src/ calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang {

public class Array : IEnumerable {
	List<object> items = new List<object>();

	public Array (params object[] values) { items.AddRange(values); }

	// Setting a shorter length drops the tail; a longer one pads with nulls.
	public int length {
		get { return items.Count; }
		set {
			if (value < items.Count) items.RemoveRange(value, items.Count - value);
			while (items.Count < value) items.Add(null);
		}
	}

	public object this[int index] { get { return items[index]; } }
	public void Add (object value) { items.Add(value); }
	public void Unshift (object value) { items.Insert(0, value); }
	public void RemoveAt (int index) { items.RemoveAt(index); }
	public IEnumerator GetEnumerator () { return items.GetEnumerator(); }
	public override string ToString () { return string.Join(",", items); }
}

public static class UnityBuiltins {
	public static int parseInt (string value) { return int.Parse(value); }
}
}
