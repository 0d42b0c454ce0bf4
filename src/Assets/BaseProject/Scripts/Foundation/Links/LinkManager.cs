using UnityEngine;

namespace MelvoVel.Foundation
{
	public sealed class LinkManager
	{	
		public LinkManager () {}
        
		/// <summary>
		/// Gets the link.
		/// </summary>
		/// <returns>The link.</returns>
		/// <param name="name">Name.</param>
		public static string GetLink (LinkName name)
		{
			int index = (int)name;

			if ((AppConfig.GetLinks().Count > index))
			{
				return AppConfig.GetLinks()[index].androidLink;
			}

			return null;
		}
        
	}
}
