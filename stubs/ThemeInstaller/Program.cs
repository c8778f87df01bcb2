// Stand-in for the phone's lock-screen program, which installs the themes that SSkin Settings
// lists: "ThemeInstaller NAME [NAME...]" installs each NAME as the next theme.
using System;
using System.IO;

using Microsoft.Win32;

namespace ThemeInstaller
{
	static class Program
	{
		static int Main(string[] args)
		{
			RegistryKey rKey = Registry.LocalMachine.OpenSubKey(@"Software\Prompt\SSkin");
			if (rKey == null)
			{
				Console.Error.WriteLine(@"Software\Prompt\SSkin is missing: start SSkin Settings once first.");
				return 1;
			}
			RegistryKey iKey = rKey.OpenSubKey("theme", true);
			foreach (string name in args)
			{
				int theme = (int)iKey.GetValue("ScreenCount") + 1;
				RegistryKey tKey = iKey.CreateSubKey(theme.ToString());
				tKey.SetValue("Name", name);
				tKey.SetValue("IsDeleted", 1);
				tKey.SetValue("dir", @"\" + name);
				string folder = (string)rKey.GetValue("workingDir") + @"\" + name;
				Directory.CreateDirectory(folder);
				File.WriteAllText(folder + @"\theme.txt", name);
				iKey.SetValue("ScreenCount", theme);
				Console.WriteLine("Installed " + name + " as theme " + theme + " in " + folder);
			}
			return 0;
		}
	}
}
