/*
 * Gathers default iOS build settings into one serializable object: a development team, per-file
 * compiler flags, project build properties, permission usage texts, and frameworks each with an
 * optional flag. Every list is filled by a field initializer, so each new instance starts with
 * these entries in the order written. The class only holds data and has no methods.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class iOSEditorHelperSettings
{
	/// <summary>
	/// Both prefixes end in a slash, so Path.Combine appends the file name directly, e.g. commonDir
	/// with "AppLovinUnity.mm" gives "Libraries/Plugins/iOS/AppLovinUnity.mm".
	/// </summary>
	private const string commonDir	= "Libraries/Plugins/iOS/";
	private const string fbDir		= "Libraries/FacebookSDK/SDK/Editor/iOS/";

	public iOSDevelopmentTeam team = new iOSDevelopmentTeam(iOSDevelopmentTeam.Name.TheCyravan);

	/// <summary>
	/// All seven entries pair a source file path with the same fno_objc_arc flag; another file is
	/// covered by adding an entry built the same way from commonDir or fbDir.
	/// </summary>
	public List<iOSCompilerFlag> compilerFlags = new List<iOSCompilerFlag> () {
		new iOSCompilerFlag(System.IO.Path.Combine(commonDir, "ChartBoostManager.mm"), iOSCompilerFlag.Name.fno_objc_arc),
		new iOSCompilerFlag(System.IO.Path.Combine(commonDir, "ChartBoostBinding.m"), iOSCompilerFlag.Name.fno_objc_arc),
		new iOSCompilerFlag(System.IO.Path.Combine(commonDir, "AppLovinUnity.mm"), iOSCompilerFlag.Name.fno_objc_arc),
		new iOSCompilerFlag(System.IO.Path.Combine(commonDir, "ALInterstitialCache.m"), iOSCompilerFlag.Name.fno_objc_arc),
		new iOSCompilerFlag(System.IO.Path.Combine(commonDir, "ALAdDelegateWrapper.m"), iOSCompilerFlag.Name.fno_objc_arc),
		new iOSCompilerFlag(System.IO.Path.Combine(commonDir, "ALManagedLoadDelegate.m"), iOSCompilerFlag.Name.fno_objc_arc),
		new iOSCompilerFlag(System.IO.Path.Combine(fbDir, "FBUnityInterface.mm"), iOSCompilerFlag.Name.fno_objc_arc),
	};

	/// <summary>
	/// Values are iOSCompilerFlag.Name members rather than strings, and OtherFlags appears twice as
	/// separate entries, one with ObjC and one with _fobjc_arc, so a property can occur more than
	/// once in this list.
	/// </summary>
	public List<BuildProperty> buildProperties = new List<BuildProperty> () {
		new BuildProperty(BuildProperty.Name.EnableBitcode, iOSCompilerFlag.Name.False),
		new BuildProperty(BuildProperty.Name.AllowNonModulerModules, iOSCompilerFlag.Name.Yes),
		new BuildProperty(BuildProperty.Name.OtherFlags, iOSCompilerFlag.Name.ObjC),
		new BuildProperty(BuildProperty.Name.OtherFlags, iOSCompilerFlag.Name._fobjc_arc),
	};

	public List<iOSPermission> permissions = new List<iOSPermission>() {
		new iOSPermission(iOSPermission.Name.Calendars, "Advertisement would like to create a calendar event."),
		new iOSPermission(iOSPermission.Name.Camera, "Advertisement would like to use camera."),
		new iOSPermission(iOSPermission.Name.PhotoLibrary, "AppName would like to store a photo."),
		new iOSPermission(iOSPermission.Name.Bluetooth, "Advertisement would like to use Bluetooth."),
	};

	/// <summary>
	/// Each of the 22 iOSFramework.Name members appears exactly once, and each has a string in
	/// iOSFramework's lookup table; only AdSupport, Social, StoreKit and WebKit are marked
	/// optional.
	/// </summary>
	public List<iOSFramework> frameworks = new List<iOSFramework> () {
		new iOSFramework(iOSFramework.Name.libz125, false),
		new iOSFramework(iOSFramework.Name.AdColony, false),
		new iOSFramework(iOSFramework.Name.AdSupport, true),
		new iOSFramework(iOSFramework.Name.CoreTelephony, false),
		new iOSFramework(iOSFramework.Name.EventKit, false),
		new iOSFramework(iOSFramework.Name.MessageUI, false),
		new iOSFramework(iOSFramework.Name.QuartzCore, false),
		new iOSFramework(iOSFramework.Name.Social, true),
		new iOSFramework(iOSFramework.Name.StoreKit, true),
		new iOSFramework(iOSFramework.Name.WebKit, true),
		new iOSFramework(iOSFramework.Name.Security, false),
		new iOSFramework(iOSFramework.Name.CoreData, false),
		new iOSFramework(iOSFramework.Name.SystemConfiguration, false),
		new iOSFramework(iOSFramework.Name.UIKit, false),
		new iOSFramework(iOSFramework.Name.AudioToolbox, false),
		new iOSFramework(iOSFramework.Name.AVFoundation, false),
		new iOSFramework(iOSFramework.Name.CoreGraphics, false),
		new iOSFramework(iOSFramework.Name.CoreMedia, false),
		new iOSFramework(iOSFramework.Name.EventKitUI, false),
		new iOSFramework(iOSFramework.Name.MediaPlayer, false),
		new iOSFramework(iOSFramework.Name.libxml22, false),
		new iOSFramework(iOSFramework.Name.libxml2, false),
	};
}
