// A stand-in for the UnityScript/Boo runtime (Boo.Lang, Boo.Lang.Runtime, UnityScript.Lang) that
// the scripts in src/ import. It was written from its callers in src/ and holds only the members
// they use. The dynamic calls work by reflection on the runtime types of the values, so this file
// does not reference any engine type.
//
// The scripts also say `using Boo.Lang;`, but use no type from it. Declaring the namespace
// Boo.Lang.Runtime below also makes Boo.Lang exist, so that using compiles without a type of its
// own. Adding one, such as Boo's List, could make `List<T>` ambiguous next to
// System.Collections.Generic.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	/// <summary>
	/// The late-bound operations that compiled UnityScript calls for untyped values: member access,
	/// method calls, operators, equality, truth and casts.
	/// </summary>
	public static class RuntimeServices
	{
		const BindingFlags AnyAccess = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>
		/// Reads a field or property by name, public or not, declared on the target's type or a
		/// base type. When target is a Type, its static members are tried first.
		/// </summary>
		public static object GetProperty(object target, string name)
		{
			object instance;
			MemberInfo member = FindMember(target, name, out instance);
			PropertyInfo property = member as PropertyInfo;
			if (property != null)
			{
				if (!property.CanRead)
					throw new MissingMemberException(TypeOf(target).FullName, name + " (it has no getter)");
				return property.GetValue(instance, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			return ((FieldInfo)member).GetValue(instance);
		}

		/// <summary>
		/// Writes a field or property by name, found as in GetProperty. The value is coerced to the
		/// member's type first, so an int can be stored in a float field. On a boxed struct the
		/// box itself is changed. Returns the value stored.
		/// </summary>
		public static object SetProperty(object target, string name, object value)
		{
			object instance;
			MemberInfo member = FindMember(target, name, out instance);
			PropertyInfo property = member as PropertyInfo;
			if (property != null)
			{
				if (!property.CanWrite)
					throw new MissingMemberException(TypeOf(target).FullName, name + " (it has no setter)");
				object converted = Coerce(value, property.PropertyType);
				property.SetValue(instance, converted, BindingFlags.DoNotWrapExceptions, null, null, null);
				return converted;
			}
			FieldInfo field = (FieldInfo)member;
			object stored = Coerce(value, field.FieldType);
			field.SetValue(instance, stored);
			return stored;
		}

		/// <summary>
		/// Calls the method of that name whose parameters best accept the arguments: the exact
		/// type first, then a subtype, then a numeric conversion, then a user-defined implicit
		/// conversion. When target is a Type, its static methods are tried first.
		/// </summary>
		public static object Invoke(object target, string name, object[] args)
		{
			if (target == null)
				throw new NullReferenceException("Cannot call '" + name + "' on null.");
			if (args == null)
				args = new object[0];
			Type type = target as Type;
			MethodInfo method = null;
			if (type != null)
				method = BestMethod(MethodsNamed(type, name, BindingFlags.Static), args);
			object instance = null;
			if (method == null)
			{
				instance = target;
				method = BestMethod(MethodsNamed(target.GetType(), name, BindingFlags.Instance), args);
			}
			if (method == null)
				throw new MissingMethodException(TypeOf(target).FullName, name);
			return Call(method, instance, args);
		}

		/// <summary>
		/// Applies a binary operator given by its method name, such as "op_Division". A static
		/// operator method on either operand's type is used when one accepts both values (for
		/// example Vector3 / float, or Vector3 / int through int to float).
		/// </summary>
		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			object[] args = new object[] { lhs, rhs };
			MethodInfo method = BestOperator(operatorName, args);
			if (method != null)
				return Call(method, null, args);
			throw new InvalidOperationException("No operator " + operatorName + " for "
				+ (lhs == null ? "null" : lhs.GetType().FullName) + " and "
				+ (rhs == null ? "null" : rhs.GetType().FullName) + ".");
		}

		/// <summary>
		/// String concatenation as UnityScript compiles `"text" + value`. A null value adds
		/// nothing.
		/// </summary>
		public static string op_Addition(string lhs, object rhs)
		{
			return string.Concat(lhs, rhs);
		}

		/// <summary>
		/// The == of untyped values. Two numbers compare by value across types (1 equals 1f). Then
		/// a user-defined op_Equality is used if either type has one, and last Equals, so a null
		/// is asked of the other side, which is how a destroyed engine object equals null.
		/// </summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs))
				return true;
			if (lhs == null)
				return rhs.Equals(null);
			if (rhs == null)
				return lhs.Equals(null);
			if (IsNumber(lhs) && IsNumber(rhs))
				return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
			object[] args = new object[] { lhs, rhs };
			MethodInfo equality = BestOperator("op_Equality", args);
			if (equality != null && equality.ReturnType == typeof(bool))
				return (bool)Call(equality, null, args);
			return lhs.Equals(rhs);
		}

		/// <summary>
		/// The truth of an untyped value in a condition: null is false, a bool is itself, a number
		/// is true when not zero, a string when not empty. A type that defines an implicit
		/// conversion to bool (the engine's Object, false once destroyed) decides for itself.
		/// Anything else is true.
		/// </summary>
		public static bool ToBool(object value)
		{
			if (value == null)
				return false;
			if (value is bool)
				return (bool)value;
			if (IsNumber(value))
				return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0.0;
			string text = value as string;
			if (text != null)
				return text.Length > 0;
			MethodInfo conversion = ConversionOperator(value.GetType(), typeof(bool), false);
			if (conversion != null)
				return (bool)Call(conversion, null, new object[] { value });
			return true;
		}

		/// <summary>
		/// Casts an untyped value to a type. Null stays null and a value already of the type is
		/// returned as it is. Numbers convert through Convert, which rounds to the nearest integer
		/// (2.5 becomes 2) and throws OverflowException when out of range. Numbers convert to
		/// enums. Otherwise an op_Implicit or op_Explicit on either type is used, or
		/// InvalidCastException is thrown.
		/// </summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value))
				return value;
			if (IsNumber(value))
			{
				if (IsNumberType(toType))
					return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
				if (toType.IsEnum)
					return Enum.ToObject(toType, value);
			}
			MethodInfo conversion = ConversionOperator(value.GetType(), toType, true);
			if (conversion != null)
				return Call(conversion, null, new object[] { value });
			throw new InvalidCastException("Cannot cast " + value.GetType().FullName + " to " + toType.FullName + ".");
		}

		/// <summary>
		/// Reads an untyped value as a float, converting other numbers (1 becomes 1f).
		/// </summary>
		public static float UnboxSingle(object value)
		{
			if (value is float)
				return (float)value;
			return Convert.ToSingle(value, CultureInfo.InvariantCulture);
		}

		// Finds a field or property of that name and gives the object to read it on: null for a
		// static member of a Type target, else the target. The most derived declaration wins.
		static MemberInfo FindMember(object target, string name, out object instance)
		{
			if (target == null)
				throw new NullReferenceException("Cannot access '" + name + "' on null.");
			Type type = target as Type;
			if (type != null)
			{
				MemberInfo staticMember = MemberNamed(type, name, BindingFlags.Static);
				if (staticMember != null)
				{
					instance = null;
					return staticMember;
				}
			}
			MemberInfo member = MemberNamed(target.GetType(), name, BindingFlags.Instance);
			if (member == null)
				throw new MissingMemberException(TypeOf(target).FullName, name);
			instance = target;
			return member;
		}

		static MemberInfo MemberNamed(Type type, string name, BindingFlags scope)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (PropertyInfo property in t.GetProperties(AnyAccess | scope))
					if (property.Name == name && property.GetIndexParameters().Length == 0)
						return property;
				FieldInfo field = t.GetField(name, AnyAccess | scope);
				if (field != null)
					return field;
			}
			return null;
		}

		static List<MethodInfo> MethodsNamed(Type type, string name, BindingFlags scope)
		{
			List<MethodInfo> methods = new List<MethodInfo>();
			for (Type t = type; t != null; t = t.BaseType)
				foreach (MethodInfo method in t.GetMethods(AnyAccess | scope))
					if (method.Name == name && !method.ContainsGenericParameters)
						methods.Add(method);
			return methods;
		}

		// The operator methods of that name on either operand's type (and their base types), and
		// the one that best accepts both operands.
		static MethodInfo BestOperator(string name, object[] args)
		{
			List<MethodInfo> candidates = new List<MethodInfo>();
			foreach (object operand in args)
			{
				if (operand == null)
					continue;
				foreach (MethodInfo method in operand.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
					if (method.Name == name && !candidates.Contains(method))
						candidates.Add(method);
			}
			return BestMethod(candidates, args);
		}

		// The method whose parameters accept the arguments at the lowest total cost; the first
		// found wins a tie, which is the most derived one.
		static MethodInfo BestMethod(List<MethodInfo> candidates, object[] args)
		{
			MethodInfo best = null;
			int bestCost = int.MaxValue;
			foreach (MethodInfo method in candidates)
			{
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length != args.Length)
					continue;
				int cost = 0;
				for (int i = 0; i < parameters.Length && cost >= 0; i++)
				{
					int step = ConversionCost(args[i], parameters[i].ParameterType);
					cost = step < 0 ? -1 : cost + step;
				}
				if (cost >= 0 && cost < bestCost)
				{
					best = method;
					bestCost = cost;
				}
			}
			return best;
		}

		// How well a value fits a parameter type: 0 exact, 1 a subtype or null, 2 numeric
		// widening, 3 numeric narrowing, 4 a user-defined implicit conversion, -1 not at all.
		static int ConversionCost(object value, Type to)
		{
			if (to.IsByRef || to.IsPointer)
				return -1;
			if (value == null)
				return !to.IsValueType || Nullable.GetUnderlyingType(to) != null ? 1 : -1;
			Type from = value.GetType();
			if (from == to)
				return 0;
			if (to.IsInstanceOfType(value))
				return 1;
			if (IsNumber(value) && IsNumberType(to))
				return IsWidening(Type.GetTypeCode(from), Type.GetTypeCode(to)) ? 2 : 3;
			if (ConversionOperator(from, to, false) != null)
				return 4;
			return -1;
		}

		// A static op_Implicit (or, if allowed, op_Explicit) on either type that takes the source
		// type and gives the target type. Implicit ones are preferred.
		static MethodInfo ConversionOperator(Type from, Type to, bool allowExplicit)
		{
			MethodInfo found = null;
			foreach (Type owner in new Type[] { from, to })
			{
				foreach (MethodInfo method in owner.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
				{
					bool isImplicit = method.Name == "op_Implicit";
					if (!isImplicit && !(allowExplicit && method.Name == "op_Explicit"))
						continue;
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length != 1 || !parameters[0].ParameterType.IsAssignableFrom(from) || !to.IsAssignableFrom(method.ReturnType))
						continue;
					if (isImplicit)
						return method;
					if (found == null)
						found = method;
				}
			}
			return found;
		}

		// Calls a method with the arguments coerced to its parameter types. Exceptions from the
		// method come out as they are, not wrapped.
		static object Call(MethodInfo method, object instance, object[] args)
		{
			ParameterInfo[] parameters = method.GetParameters();
			object[] converted = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
				converted[i] = Coerce(args[i], parameters[i].ParameterType);
			return method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, converted, null);
		}

		// C#'s implicit numeric conversions.
		static bool IsWidening(TypeCode from, TypeCode to)
		{
			if (from == to)
				return true;
			switch (from)
			{
				case TypeCode.SByte:
					return to == TypeCode.Int16 || to == TypeCode.Int32 || to == TypeCode.Int64 || to >= TypeCode.Single;
				case TypeCode.Byte:
				case TypeCode.UInt16:
					return to > from;
				case TypeCode.Int16:
					return to == TypeCode.Int32 || to == TypeCode.Int64 || to >= TypeCode.Single;
				case TypeCode.Int32:
					return to == TypeCode.Int64 || to >= TypeCode.Single;
				case TypeCode.UInt32:
					return to >= TypeCode.Int64;
				case TypeCode.Int64:
				case TypeCode.UInt64:
					return to >= TypeCode.Single;
				case TypeCode.Single:
					return to == TypeCode.Double;
			}
			return false;
		}

		static bool IsNumber(object value)
		{
			return value != null && IsNumberType(value.GetType());
		}

		// The primitive number types and decimal; not bool, char or enums.
		static bool IsNumberType(Type type)
		{
			if (type.IsEnum)
				return false;
			TypeCode code = Type.GetTypeCode(type);
			return code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}

		static Type TypeOf(object target)
		{
			return target as Type ?? target.GetType();
		}
	}
}

namespace UnityScript.Lang
{
	using Boo.Lang.Runtime;

	/// <summary>
	/// The dynamic calls of UnityScript that differ from Boo's: method calls that start coroutines,
	/// and writing changed struct copies back where they came from.
	/// </summary>
	public static class UnityRuntimeServices
	{
		/// <summary>
		/// Reads a field or property by name, as RuntimeServices.GetProperty.
		/// </summary>
		public static object GetProperty(object target, string name)
		{
			return RuntimeServices.GetProperty(target, name);
		}

		/// <summary>
		/// Calls a method by name as RuntimeServices.Invoke. In UnityScript calling a coroutine
		/// starts it, so when the method returns an IEnumerator and the target is a scriptBaseType
		/// (MonoBehaviour), the target's StartCoroutine(IEnumerator) is called with it, found by
		/// reflection, and its result returned.
		/// </summary>
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			object result = RuntimeServices.Invoke(target, name, args);
			if (result is IEnumerator && scriptBaseType != null && scriptBaseType.IsInstanceOfType(target))
			{
				MethodInfo start = target.GetType().GetMethod("StartCoroutine", BindingFlags.Public | BindingFlags.Instance, null, new Type[] { typeof(IEnumerator) }, null);
				if (start != null)
					return start.Invoke(target, BindingFlags.DoNotWrapExceptions, null, new object[] { result }, null);
			}
			return result;
		}

		/// <summary>
		/// Writes changed struct copies back, innermost first: for a.b.c.x = 1 with b and c
		/// structs, c's copy goes into b's copy, then b's copy into a. It stops at the first value
		/// that is not a struct, since that was changed in place, and when a write-back fails.
		/// </summary>
		public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
		{
			foreach (ValueTypeChange change in changes)
			{
				if (!(change.Value is ValueType))
					break;
				if (!change.Propagate())
					break;
			}
		}

		/// <summary>
		/// A struct copy that was changed, to be written back into Target.
		/// </summary>
		public abstract class ValueTypeChange
		{
			public readonly object Target;
			public readonly object Value;

			protected ValueTypeChange(object target, object value)
			{
				Target = target;
				Value = value;
			}

			/// <summary>
			/// Writes Value back into Target; false if it could not.
			/// </summary>
			public abstract bool Propagate();
		}

		/// <summary>
		/// A struct copy read from the field or property Member of Target.
		/// </summary>
		public class MemberValueTypeChange : ValueTypeChange
		{
			public readonly string Member;

			public MemberValueTypeChange(object target, string member, object value) : base(target, value)
			{
				Member = member;
			}

			public override bool Propagate()
			{
				if (Target == null)
					return false;
				RuntimeServices.SetProperty(Target, Member, Value);
				return true;
			}
		}
	}

	/// <summary>
	/// UnityScript's growable untyped array. It converts from any built-in array, and ToBuiltin
	/// gives a typed built-in array back.
	/// </summary>
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();

		public Array()
		{
		}

		/// <summary>
		/// An array holding the elements of a collection, such as a Vector2[].
		/// </summary>
		public Array(IEnumerable collection)
		{
			if (collection == null)
				throw new ArgumentNullException("collection");
			foreach (object item in collection)
				items.Add(item);
		}

		public int length
		{
			get { return items.Count; }
		}

		public object this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		public void Add(object value)
		{
			items.Add(value);
		}

		public void Clear()
		{
			items.Clear();
		}

		/// <summary>
		/// A new built-in array of the element type with every element coerced to it, for example
		/// boxed ints into an int[]. A null becomes the type's default value.
		/// </summary>
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++)
				result.SetValue(RuntimeServices.Coerce(items[i], type), i);
			return result;
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		/// <summary>
		/// A copy of a built-in array's elements; null stays null.
		/// </summary>
		public static implicit operator Array(System.Array array)
		{
			return array == null ? null : new Array(array);
		}
	}
}
