/*
 * Shortens the program's version string to its first three dot-separated parts.
 */
using System.Linq;
using UnityEngine;

namespace ScreenServices
{
	public static class SoftwareVersion
	{
		/// <summary>The program's version as major.minor.build.</summary>
		public static string ShortVersion
		{
			get { return string.Join(".", Application.version.Split('.').Take(3)); }
		}
	}
}
