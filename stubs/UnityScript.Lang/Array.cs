// Stands in for UnityScript.Lang.Array, the UnityScript runtime's growable list ("var a = new Array();")
// that the converted scripts still use: length, indexer, Add/Push, Concat, Sort, ToBuiltin, and the
// conversion from a built-in array.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		public Array() { }

		public Array(params object[] items)
		{
			if (items != null) foreach (object item in items) InnerList.Add(item);
		}

		/// <summary>A built-in array becomes a new Array holding a copy of its elements.</summary>
		public static implicit operator Array(System.Array a)
		{
			if (a == null) return null;
			Array result = new Array();
			foreach (object item in a) result.InnerList.Add(item);
			return result;
		}

		public int length { get { return InnerList.Count; } }

		public object this[int index]
		{
			get { return InnerList[index]; }
			set { InnerList[index] = value; }
		}

		public void Add(object value)
		{
			InnerList.Add(value);
		}

		/// <summary>Appends the value and returns the new length.</summary>
		public int Push(object value)
		{
			InnerList.Add(value);
			return InnerList.Count;
		}

		/// <summary>A new Array: this one's elements, then those of value.</summary>
		public Array Concat(ICollection value)
		{
			Array result = new Array();
			result.InnerList.AddRange(InnerList);
			result.InnerList.AddRange(value);
			return result;
		}

		/// <summary>Sorts the elements in place (they must be comparable with each other) and returns this.</summary>
		public Array Sort()
		{
			InnerList.Sort();
			return this;
		}

		/// <summary>A built-in array of the element type with the elements; numbers are converted where the
		/// element type differs (an int kept in the Array goes into a float[] as a float).</summary>
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, InnerList.Count);
			for (int i = 0; i < InnerList.Count; i++)
			{
				object item = InnerList[i];
				if (item == null) continue;
				if (!type.IsInstanceOfType(item)) item = Convert.ChangeType(item, type, System.Globalization.CultureInfo.InvariantCulture);
				result.SetValue(item, i);
			}
			return result;
		}

		public override string ToString()
		{
			string[] parts = new string[InnerList.Count];
			for (int i = 0; i < parts.Length; i++) parts[i] = InnerList[i] == null ? "" : InnerList[i].ToString();
			return string.Join(",", parts);
		}
	}
}
