/*
 * Internal, non-inherited attribute for constructors, methods and classes, holding a required
 * Message and an optional Url.
 */
using System;

namespace System.Diagnostics.CodeAnalysis
{
	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Class, Inherited = false)]
	internal sealed class RequiresUnreferencedCodeAttribute : Attribute
	{
		public RequiresUnreferencedCodeAttribute( string message )
		{
			Message = message;
		}

		public string Message { get; }
		public string Url { get; set; }
	}
}
