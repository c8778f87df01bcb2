/*
 * Holds settings in public fields: two registry-style key paths under the same root, integer
 * options that all start at zero, and a working directory.
 */
namespace SSkinSettings
{
	public class optionValue
	{
		//option save value
		public string regKey = "Software\\Prompt\\SSkin";
		public string itemRegKey = "Software\\Prompt\\SSkin\\theme";
		public int lockOnoff = 0;
		public int lockBacklightBP = 0;
		public int infoRSSI = 0;
		public int infoProfile = 0;
		public int infoBattery = 0;
		public int infoDateformat = 0;
		public int infoTimeformat = 0;
		public int infoUnlock = 0;
		/// <summary>
		/// Starts as null rather than a path, so code reading it must handle that case.
		/// </summary>
		public string workingDir = null;
		public int selectedIndex = 0;
		public int screenCount = 0;
	}
}
