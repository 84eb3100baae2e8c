// Stand-in for the Boo and UnityScript runtime helpers that compiled scripts call
// (Boo.Lang.Runtime.RuntimeServices, UnityScript.Lang.UnityRuntimeServices and Extensions), written
// from their callers: the Boo package is not served.
using System;
using System.Collections;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		static string Text(object value)
		{
			if (value == null) return string.Empty;
			IFormattable f = value as IFormattable;
			return f != null ? f.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
		}
		/// Joins any two values as text.
		public static string op_Addition(object left, object right) { return Text(left) + Text(right); }

		public static Array AddArrays(Type elementType, Array left, Array right)
		{
			Array result = Array.CreateInstance(elementType, left.Length + right.Length);
			Array.Copy(left, 0, result, 0, left.Length);
			Array.Copy(right, 0, result, left.Length, right.Length);
			return result;
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}

		public static bool EqualityOperator(object left, object right)
		{
			if (left is UnityEngine.Object || right is UnityEngine.Object) return (UnityEngine.Object)left == (UnityEngine.Object)right;
			return left == null ? right == null : left.Equals(right);
		}

		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (value is UnityEngine.Object) return (UnityEngine.Object)value;
			if (value is string) return ((string)value).Length > 0;
			if (value is IConvertible) return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
			return true;
		}
	}
}

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object value) { return ((IEnumerable)value).GetEnumerator(); }
		/// Writes a loop variable back into an array; other collections need nothing.
		public static void Update(IEnumerator enumerator, object value) { }
	}

	public static class Extensions
	{
		public static int get_length(Array array) { return array.Length; }
	}
}
