/*
 * Extension helpers with no shared state between them: joining items into a separated string,
 * listing an exception with its inner chain, running an action over items or over a tree, and
 * remapping version numbers. The FieldModel helpers read a field's Value through a cast or a
 * Convert call. The Model helpers give instance-call syntax to static calls on
 * ValidationDecorator, AvailabilityDecorator, WindowDecorator, MessageDecorator and Selector.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UI.Common
{
	public static class Extensions
	{
		public static string Separate<TSource>(this IEnumerable<TSource> source, char separator, Func<TSource, string> selector)
		{
			// Appends the separator after every item and then drops the last character; e.g. a,b
			// gives "a,b,", trimmed to "a,b". Empty input gives an empty string.
			string result = source.Select(selector).Aggregate(string.Empty, (c, d) => c += d + separator);

			// Empty selected strings still leave separators; e.g. two empty items give ",,"
			// trimmed to ",".
			if (!string.IsNullOrEmpty(result))
				result = result.Remove(result.Length - 1);

			return result;
		}

		/// <summary>
		/// Returns the exception followed by its inner exceptions, outermost first.
		/// </summary>
		public static IEnumerable<Exception> Flatten(this Exception source)
		{
			// Collected eagerly, so the chain is fixed when the call returns; a null source gives
			// an empty list.
			List<Exception> list = new List<Exception>();

			for (Exception a = source; a != null; a = a.InnerException)
			{
				list.Add(a);
			}

			return list;
		}

		public static void Each<T>(this IEnumerable<T> source, Action<T> action)
		{
			// Runs the action on each item in order, enumerating a deferred query once.
			foreach (var item in source)
			{
				action(item);
			}
		}

		/// <summary>
		/// Visits depth-first, parent before children; a null child list ends that branch.
		/// </summary>
		public static void EachRecursive<T>(this T source, Func<T, IEnumerable<T>> childrenSelector, Action<T, IEnumerable<T>> action)
		{
			var children = childrenSelector(source);

			action(source, children);

			if (children != null)
				children.Each(a => EachRecursive(a, childrenSelector, action));
		}

		// Translates versions 4.4 and 4.5 to versions 2.1 and 2.2
		public static Version GetFriendlyVersion(this Version source)
		{
			if (source != null)
			{
				int major = source.Major;
				int minor = source.Minor;

				// Only major and minor are remapped; e.g. 4.5.3 becomes 2.2.3, while 4.3 or 3.0
				// pass through unchanged.
				if (major == 4 && minor == 4)
				{
					major = 2;
					minor = 1;
				}
				else if (major == 4 && minor == 5)
				{
					major = 2;
					minor = 2;
				}

				// Build and Revision are -1 when absent, so the result keeps as many components as
				// the input; this matters in comparisons, where 2.2 is less than 2.2.0.
				if (source.Build < 0)
					return new Version(major, minor);

				if (source.Revision < 0)
					return new Version(major, minor, source.Build);

				return new Version(major, minor, source.Build, source.Revision);
			}

			// A null input gives 0.0 rather than null.
			return new Version();
		}

		#region FieldModel extensions

		public static T ValueAs<T>(this FieldModel source) where T : class
		{
			// Uses as, so a Value of another type gives null instead of throwing.
			return source.Value as T;
		}

		public static decimal ValueAsDecimal(this FieldModel source)
		{
			// Convert gives 0 for a null Value and throws on text that is not a number.
			return Convert.ToDecimal(source.Value);
		}

		public static double ValueAsDouble(this FieldModel source)
		{
			return Convert.ToDouble(source.Value);
		}

		public static decimal? ValueAsNullableDecimal(this FieldModel source)
		{
			// Null or whitespace-only values give null instead of a conversion error.
			if (source.Value != null && source.Value.ToString().Trim() != string.Empty)
				return Convert.ToDecimal(source.Value);

			return null;
		}

		public static int ValueAsInt32(this FieldModel source)
		{
			return Convert.ToInt32(source.Value);
		}

		public static int? ValueAsNullableInt32(this FieldModel source)
		{
			// As in ValueAsNullableDecimal, blank text gives null; other non-numeric text still
			// throws.
			if (source.Value != null && source.Value.ToString().Trim() != string.Empty)
				return Convert.ToInt32(source.Value);

			return null;
		}

		public static DateTime ValueAsDateTime(this FieldModel source)
		{
			// A null Value gives DateTime.MinValue.
			return Convert.ToDateTime(source.Value);
		}

		public static bool ValueAsBoolean(this FieldModel source)
		{
			// A null Value gives false; text must read True or False, ignoring case.
			return Convert.ToBoolean(source.Value);
		}

		#endregion

		#region Model extensions

		/// <summary>
		/// Each of these forwards unchanged to the static decorator method of the same name, so
		/// results and side effects are the decorator's.
		/// </summary>
		public static bool GetIsValid(this Model source)
		{
			return ValidationDecorator.GetIsValid(source);
		}

		public static void SetIsValid(this Model source, bool value)
		{
			ValidationDecorator.SetIsValid(source, value);
		}

		public static IList<string> GetInvalidityReasons(this Model source)
		{
			return ValidationDecorator.GetInvalidityReasons(source);
		}

		public static bool GetIsChangable(this Model source)
		{
			return AvailabilityDecorator.GetIsChangable(source);
		}

		public static void SetIsChangable(this Model source, bool value)
		{
			AvailabilityDecorator.SetIsChangable(source, value);
		}

		public static IList<string> GetChangeProhibitionReasons(this Model source)
		{
			return AvailabilityDecorator.GetChangeProhibitionReasons(source);
		}

		public static bool GetIsAvailable(this Model source)
		{
			return AvailabilityDecorator.GetIsAvailable(source);
		}

		public static void SetIsAvailable(this Model source, bool value)
		{
			AvailabilityDecorator.SetIsAvailable(source, value);
		}

		public static void SetIsOpen(this Model source, bool value)
		{
			WindowDecorator.SetIsOpen(source, value);
		}

		public static void SetCommands(this Model source, IEnumerable<UICommand> value)
		{
			WindowDecorator.SetCommands(source, value);
		}

		public static void SetMessage(this Model source, string value)
		{
			MessageDecorator.SetMessage(source, value);
		}

		public static void SetHasMessage(this Model source, bool value)
		{
			MessageDecorator.SetHasMessage(source, value);
		}

		public static bool GetIsSelected(this Model source)
		{
			return Selector.GetIsSelected(source);
		}

		public static void SetIsSelected(this Model source, bool value)
		{
			Selector.SetIsSelected(source, value);
		}

		#endregion

		public static void Sort<TSource, TValue>(this List<TSource> source, Func<TSource, TValue> selector)
		{
			var comparer = Comparer<TValue>.Default;
			// Uses the default comparer of the selected key; List.Sort is not stable, so equal
			// keys may reorder.
			source.Sort((a, b) => comparer.Compare(selector(a), selector(b)));
		}
	}
}
