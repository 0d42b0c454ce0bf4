/*
 * Makes Language an alias of UnityEngine.SystemLanguage in every file of the project, and declares
 * small setting enums.
 */
global using Language = UnityEngine.SystemLanguage;

namespace MelvoVel.Foundation
{
	public enum AndroidPermission
	{
		WRITE_EXTERNAL_STORAGE
	}

	public enum AutoAuth
	{
		Enabled = 0,
		Disabled = 1
	}

	// Indexes AppConfig's links.
	public enum LinkName
	{
		RateAppShort
	}
}
