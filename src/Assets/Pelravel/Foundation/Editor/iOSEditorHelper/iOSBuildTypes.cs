/*
 * Serializable records for iOS build settings: a development team, a compiler flag tied to one
 * source file, and a build property whose value reuses the compiler flag names, such as Yes and
 * False. Each constructor only stores its arguments.
 */
using System;

[Serializable]
public class iOSDevelopmentTeam {
	public Name name;

	public iOSDevelopmentTeam(Name name) {
		this.name = name;
	}

	public enum Name {
		TheCyravan,
	}
}

[Serializable]
public class iOSCompilerFlag {
	public string file;
	public Name flag;

	public iOSCompilerFlag(string file, Name flag) {
		this.file = file;
		this.flag = flag;
	}

	public enum Name {
		fno_objc_arc,
		_fobjc_arc,
		ObjC,
		Yes,
		False,
	}
}

[Serializable]
public class BuildProperty {
	public Name name;
	public iOSCompilerFlag.Name value;

	public BuildProperty(Name name, iOSCompilerFlag.Name value) {
		this.name = name;
		this.value = value;
	}

	public enum Name {
		EnableBitcode,
		AllowNonModulerModules,
		OtherFlags,
	}
}
