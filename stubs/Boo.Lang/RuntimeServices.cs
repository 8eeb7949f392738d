// Stands in for the Boo runtime (Boo.Lang.dll) that UnityScript code runs on: the namespace Boo.Lang
// (imported by the converted scripts) and Boo.Lang.Runtime.RuntimeServices, the late-bound helpers the
// UnityScript compiler emitted (Coerce, ToBool, unboxing).
using System;
using System.Collections;
using System.Globalization;

namespace Boo.Lang
{
	// The namespace only has to exist: the scripts say "using Boo.Lang;".
	static class NamespaceMarker { }
}

namespace Boo.Lang.Runtime
{
	public class RuntimeServices
	{
		/// <summary>Converts a value to the type: unchanged if it already is one; built-in arrays and other
		/// collections to a UnityScript Array; numbers between number types; anything to a string by
		/// ToString. null stays null (a value type gets its default).</summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null) return toType.IsValueType ? Activator.CreateInstance(toType) : null;
			if (toType.IsInstanceOfType(value)) return value;
			if (toType == typeof(string)) return value.ToString();
			if (toType == typeof(UnityScript.Lang.Array) && value is IEnumerable)
			{
				UnityScript.Lang.Array array = new UnityScript.Lang.Array();
				foreach (object item in (IEnumerable)value) array.Add(item);
				return array;
			}
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType))
				return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType + ".");
		}

		/// <summary>UnityScript truth: null false, numbers nonzero, strings non-empty, a destroyed engine
		/// object false, any other object true.</summary>
		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (value is string) return ((string)value).Length > 0;
			if (value is UnityEngine.Object) return (bool)(UnityEngine.Object)value;
			if (value is IConvertible && IsNumber(value)) return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0.0;
			return true;
		}

		public static int UnboxInt32(object value)
		{
			return Convert.ToInt32(value, CultureInfo.InvariantCulture);
		}

		public static float UnboxSingle(object value)
		{
			return Convert.ToSingle(value, CultureInfo.InvariantCulture);
		}

		static bool IsNumber(object value)
		{
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
				case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal: case TypeCode.Char:
					return true;
				default:
					return false;
			}
		}
	}
}
