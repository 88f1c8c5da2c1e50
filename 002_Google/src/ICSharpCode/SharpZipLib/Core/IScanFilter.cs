using System.IO;

namespace ICSharpCode.SharpZipLib.Core
{
	/// <summary>
	/// Defines the contract for how <see cref="DirectoryInfo"/>, <see cref="FileInfo"/> or <see cref="string"/> objects are matched.
	/// </summary>
	public interface IScanFilter
	{
		/// <summary>
		/// Test a name to determine if it matches the filter criteria.
		/// </summary>
		/// <param name="name">The value to test.</param>
		/// <returns><c>true</c> if the name matches the filter; otherwise, <c>false</c>.</returns>
		bool IsMatch(string name);
	}
}
