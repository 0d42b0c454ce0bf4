/*
 * Pairs a permission enum with its description text and maps the enum to the matching Info.plist
 * usage-description key, e.g. Camera gives "NSCameraUsageDescription"; all four members have an
 * entry, so the lookup does not throw for them.
 */
using System.Collections.Generic;

public class iOSPermission {
	public Name name;
	public string description;

	public iOSPermission(Name permission, string description) {
		this.name = permission;
		this.description = description;
	}

	public string GetPermissionAsString() {
		return permissionNames[name];
	}

	private static Dictionary<Name, string> permissionNames =
		new Dictionary<Name, string>() {
			{Name.Calendars, "NSCalendarsUsageDescription"},
			{Name.Camera, "NSCameraUsageDescription"},
			{Name.PhotoLibrary, "NSPhotoLibraryUsageDescription"},
			{Name.Bluetooth, "NSBluetoothPeripheralUsageDescription"},
		};

	public enum Name {
		Calendars,
		Camera,
		PhotoLibrary,
		Bluetooth,
	}
}
