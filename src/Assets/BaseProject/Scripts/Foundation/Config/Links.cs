/*
 * Serializable record that names one link and keeps separate Android and iOS addresses.
 */
using System;

namespace MelvoVel.Foundation
{
	[Serializable]
	public class Links
	{
		public string name;
		public string androidLink;
		public string iOSLink;

		public bool expanded;
	}
}
