using System;

namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// Identifies a value type that is an awaitable builder of a particular type.
	/// </summary>
	public sealed class AsyncMethodBuilderAttribute : Attribute
	{
		/// <summary>
		/// Initializes the attribute.
		/// </summary>
		/// <param name="builderType">Specifies the builder type associated with this type or method.</param>
		public AsyncMethodBuilderAttribute(Type builderType) => BuilderType = builderType;

		/// <summary>
		/// Retrieves the type of the builder.
		/// </summary>
		public Type BuilderType { get; }
	}
}
