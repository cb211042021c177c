// Stand-in for the script runtime's UnityScript.Lang: the growing Array, the built-in parseInt and
// the dynamic calls (UnityRuntimeServices) that compiled scripts make, done by reflection.
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	/// <summary>A list that grows when an index past its end is set.</summary>
	public class Array : ArrayList
	{
		public Array(int length)
		{
			for (int i = 0; i < length; i++) Add(null);
		}

		public override object this[int index]
		{
			get { return base[index]; }
			set
			{
				while (Count <= index) Add(null);
				base[index] = value;
			}
		}
	}

	public class UnityBuiltins
	{
		public static int parseInt(string value) { return int.Parse(value); }
	}

	public static class UnityRuntimeServices
	{
		/// <summary>A property or field of the target.</summary>
		public static object GetProperty(object target, string name) { return RuntimeServices.Member(target, name).GetValue(target); }

		/// <summary>Calls the named method (static when the target is a Type) whose parameters take the arguments.</summary>
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			Type type = target as Type ?? target.GetType();
			BindingFlags flags = BindingFlags.Public | (target is Type ? BindingFlags.Static : BindingFlags.Instance);
			foreach (MethodInfo method in type.GetMethods(flags))
			{
				object[] bound = method.Name == name ? Bind(method.GetParameters(), args) : null;
				if (bound == null) continue;
				try { return method.Invoke(target is Type ? null : target, bound); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
			throw new MissingMethodException(type.Name, name);
		}

		// The arguments in the parameters' order, missing optional parameters taking their
		// defaults; null when they do not fit.
		static object[] Bind(ParameterInfo[] parameters, object[] args)
		{
			object[] bound = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				ParameterInfo p = parameters[i];
				if (i >= args.Length)
				{
					if (!p.IsOptional) return null;
					bound[i] = p.DefaultValue;
				}
				else if (Fits(p.ParameterType, args[i])) bound[i] = args[i];
				else return null;
			}
			return args.Length <= parameters.Length ? bound : null;
		}

		static bool Fits(Type type, object value) { return value == null ? !type.IsValueType : type.IsInstanceOfType(value); }

		/// <summary>Writes changed value-type copies back to their owners, innermost first, until an owner is a reference.</summary>
		public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
		{
			foreach (ValueTypeChange change in changes)
				if (!change.Propagate()) break;
		}

		public abstract class ValueTypeChange
		{
			/// <summary>True when the owner is itself a value and must be written back too.</summary>
			public abstract bool Propagate();
		}

		public class MemberValueTypeChange : ValueTypeChange
		{
			object target, value;
			string member;

			public MemberValueTypeChange(object target, string member, object value)
			{
				this.target = target;
				this.member = member;
				this.value = value;
			}

			public override bool Propagate()
			{
				RuntimeServices.SetProperty(target, member, value);
				return target.GetType().IsValueType;
			}
		}
	}
}
