/*
 * Loads the version text from the surfatronVersion resource and caches it; while the cached text
 * is empty, each access loads it again.
 */
using UnityEngine;

public class VersionNumberGenerator
{
	private static string _currentVersion;

	public static string CurrentVersion
	{
		get
		{
			if (string.IsNullOrEmpty(_currentVersion))
			{
				_currentVersion = Resources.Load<TextAsset>("surfatronVersion").text;
			}
			return _currentVersion;
		}
	}
}
