// Stand-in for the script runtime's Boo.Lang: the duck-typing attribute and the dynamic
// operations (RuntimeServices) that compiled scripts call, done by reflection.
using System;
using System.Collections;
using System.Reflection;

namespace Boo.Lang
{
	[AttributeUsage(AttributeTargets.All)]
	public class DuckTypedAttribute : Attribute { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }

		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (value is string) return ((string)value).Length > 0;
			if (value is IConvertible) return Convert.ToDouble(value) != 0;
			return true;
		}

		/// <summary>Arithmetic and comparison on boxed numbers; the result is float when either side is.</summary>
		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			double a = Convert.ToDouble(lhs), b = Convert.ToDouble(rhs);
			bool whole = !(lhs is float || lhs is double || rhs is float || rhs is double);
			switch (operatorName)
			{
				case "op_Addition": return whole ? (object)(int)(a + b) : (float)(a + b);
				case "op_Subtraction": return whole ? (object)(int)(a - b) : (float)(a - b);
				case "op_GreaterThanOrEqual": return a >= b;
				case "op_LessThanOrEqual": return a <= b;
			}
			throw new MissingMethodException("operator " + operatorName);
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null) return lhs == rhs;
			if (lhs is bool || rhs is bool || lhs is string || !(lhs is IConvertible && rhs is IConvertible)) return lhs.Equals(rhs);
			return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
		}

		public static int UnboxInt32(object value) { return Convert.ToInt32(value); }

		/// <summary>Indexing of the target itself (no member name).</summary>
		public static object GetSlice(object target, string name, object[] args)
		{
			return ((IList)target)[Convert.ToInt32(args[0])];
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, toType);
		}

		/// <summary>Sets a property or field; a boxed value type is changed in its box.</summary>
		public static object SetProperty(object target, string name, object value)
		{
			Accessor member = Member(target, name);
			member.SetValue(target, Coerce(value, member.MemberType));
			return value;
		}

		internal static Accessor Member(object target, string name)
		{
			Type type = target.GetType();
			PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (property != null) return new Accessor { propertyInfo = property };
			FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
			if (field != null) return new Accessor { fieldInfo = field };
			throw new MissingMemberException(type.Name, name);
		}

		internal class Accessor
		{
			internal PropertyInfo propertyInfo;
			internal FieldInfo fieldInfo;
			internal Type MemberType { get { return propertyInfo != null ? propertyInfo.PropertyType : fieldInfo.FieldType; } }
			internal object GetValue(object target) { return propertyInfo != null ? propertyInfo.GetValue(target) : fieldInfo.GetValue(target); }
			internal void SetValue(object target, object value)
			{
				if (propertyInfo != null) propertyInfo.SetValue(target, value);
				else fieldInfo.SetValue(target, value);
			}
		}
	}
}
