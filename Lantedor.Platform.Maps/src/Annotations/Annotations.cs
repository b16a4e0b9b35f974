/*
 * Defines two attributes for properties, fields and parameters, each holding a Name string that
 * only its constructors can set.
 */
using System;

namespace Lantedor.Platform.Maps.Annotations
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, Inherited = true)]
	public sealed class HtmlElementAttributesAttribute : Attribute
	{
		public HtmlElementAttributesAttribute()
		{
		}

		/// <summary>
		/// Name has a private setter, so in this class only this constructor assigns it.
		/// </summary>
		public HtmlElementAttributesAttribute([NotNull] string name)
		{
			Name = name;
		}

		[NotNull]
		public string Name
		{
			get;
			private set;
		}
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, Inherited = true)]
	public sealed class HtmlAttributeValueAttribute : Attribute
	{
		public HtmlAttributeValueAttribute([NotNull] string name)
		{
			Name = name;
		}

		[NotNull]
		public string Name
		{
			get;
			private set;
		}
	}
}
