using System;
using System.ComponentModel;
using System.Linq;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{
	/// <summary>
	/// Provides extension methods for <see cref="Enum"/>.
	/// </summary>
	public static class Extensions
	{
		/// <summary>
		/// Return the `Description` attribute for a given Enum Value.
		/// </summary>
		/// <param name="obj">Object whose description value are looking for.</param>
		public static string GetEnumDescription(this Enum obj)
		{
			// Returns null when the value has no Description attribute; a value with no named
			// field, such as a cast integer, makes GetField return null and throws.
			var fieldInfo = obj.GetType().GetField(obj.ToString());
			var descriptionAttributes = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>();
			return descriptionAttributes.FirstOrDefault()?.Description;
		}
	}
}
