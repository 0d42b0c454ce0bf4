/*
 * Pairs a framework or library, chosen from a fixed enum, with an optional flag, and turns the
 * enum into its file name through a static table shared by all instances.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class iOSFramework {
	public Name name;
	public bool optional;
	public iOSFramework(Name name, bool optional) {
		this.name = name;
		this.optional = optional;
	}

	/// <summary>
	/// Uses the dictionary indexer, so a Name without a table entry throws KeyNotFoundException;
	/// every current member has one.
	/// </summary>
	public string GetNameAsString() {
		return frameworkNames[name];
	}

	/// <summary>
	/// Frameworks map to .framework names and the three library members map to .tbd names, e.g.
	/// libz125 gives "libz.1.2.5.tbd"; a new enum member needs a row here too.
	/// </summary>
	private static Dictionary<Name, string> frameworkNames =
		new Dictionary<Name,string>() {
			{Name.AdColony, "AdColony.framework"},
			{Name.AdSupport, "AdSupport.framework"},
			{Name.CoreTelephony, "CoreTelephony.framework"},
			{Name.EventKit, "EventKit.framework"},
			{Name.MessageUI, "MessageUI.framework"},
			{Name.QuartzCore, "QuartzCore.framework"},
			{Name.Social, "Social.framework"},
			{Name.StoreKit, "StoreKit.framework"},
			{Name.WebKit, "WebKit.framework"},
			{Name.Security, "Security.framework"},
			{Name.CoreData, "CoreData.framework"},
			{Name.SystemConfiguration, "SystemConfiguration.framework"},
			{Name.UIKit, "UIKit.framework"},
			{Name.AudioToolbox, "AudioToolbox.framework"},
			{Name.AVFoundation, "AVFoundation.framework"},
			{Name.CoreGraphics, "CoreGraphics.framework"},
			{Name.CoreMedia, "CoreMedia.framework"},
			{Name.EventKitUI, "EventKitUI.framework"},
			{Name.MediaPlayer, "MediaPlayer.framework"},
			{Name.libz125, "libz.1.2.5.tbd"},
			{Name.libxml22, "libxml2.2.tbd"},
			{Name.libxml2, "libxml2.tbd"},
		};

	public enum Name {
		AdColony,
		AdSupport,
		CoreTelephony,
		EventKit,
		MessageUI,
		QuartzCore,
		Social,
		StoreKit,
		WebKit,
		Security,
		CoreData,
		SystemConfiguration,
		UIKit,
		AudioToolbox,
		AVFoundation,
		CoreGraphics,
		CoreMedia,
		EventKitUI,
		MediaPlayer,
		libz125,
		libxml22,
		libxml2,
	};
}
