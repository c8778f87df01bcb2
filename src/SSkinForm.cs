using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;

using Fluid.Controls;

namespace SSkinSettings
{
	/// <summary>
	/// The main window: one list, drawn by one SSkinTemplates, that shows the main menu or the
	/// screen that a menu row opens. "Back" and closing the window store the options.
	/// </summary>
	public class SSkinForm : Form
	{
		private static readonly string[] mainRows = { "MTITLE", "LockScreen", "Settings", "Help", "About" };
		private static readonly string[] settingRows = {
			"STITLE", "STEXT/Lock screen", "ONOFFButton", "STEXT/Backlight", "BLButton",
			"ITITLE", "RButton/RSSI", "PButton/Profile", "BButton/Battery", "UButton/Unlock info",
			"STEXT/Date format", "DCombo", "STEXT/Time format", "TCombo" };
		private static readonly string[] helpRows = {
			"TEXT2/Select& Delete lock screen: choose the lock screen to use, or delete another one.",
			"TEXT2/General Settings: lock screen switches, date and time formats.",
			"TEXT2/About: the program's name and version.",
			"TEXT2/Back stores your choices and returns to the main menu." };

		private SSkinTemplates template = new SSkinTemplates();
		private FluidListBox list = new FluidListBox();

		/// <summary>
		/// The theme number of each row of the lock screen list, 0 for a row with no theme; null
		/// while another screen is shown.
		/// </summary>
		private int[] itemIndexArray;

		public SSkinForm()
		{
			Text = "SSkin Settings";
			Icon = Properties.Resources._128;
			BackColor = Color.White;
			AutoScroll = true;
			ClientSize = new Size(480 + SystemInformation.VerticalScrollBarWidth, 640);
			Menu = new MainMenu(new MenuItem[] { new MenuItem("Back", back_Click) });

			list.Width = 480;
			list.ItemHeight = 73;
			list.ItemTemplate = template;
			list.ItemClick += new EventHandler(list_ItemClick);
			Controls.Add(list);

			template.lockscreenEvent += new EventHandler(template_lockscreenEvent);
			template.settingEvent += delegate { ShowRows(settingRows); };
			template.helpEvent += delegate { ShowRows(helpRows); };
			template.aboutEvent += delegate
			{
				ShowRows(new string[] { "TEXT2/SSkin Settings", "TEXT2/Version " + Application.ProductVersion });
			};
			ShowRows(mainRows);
		}

		private void ShowRows(string[] rows)
		{
			itemIndexArray = null;
			list.DataSource = rows;
		}

		/// <summary>
		/// Lists the themes still installed (IsDeleted 1), newest first: the order in which
		/// SSkinTemplates counts rows when a theme is deleted.
		/// </summary>
		private void template_lockscreenEvent(object sender, EventArgs e)
		{
			List<string> rows = new List<string>();
			List<int> themes = new List<int>();
			rows.Add("LTITLE");
			themes.Add(0);
			RegistryKey iKey = Registry.LocalMachine.OpenSubKey(@"Software\Prompt\SSkin\theme");
			for (int theme = (int)iKey.GetValue("ScreenCount"); theme > 0; theme--)
			{
				RegistryKey rKey = iKey.OpenSubKey(theme.ToString());
				if (rKey != null && (int)rKey.GetValue("IsDeleted") == 1)
				{
					rows.Add("ITEM/" + theme);
					themes.Add(theme);
				}
			}
			rows.Add("ITEM2");
			themes.Add(0);
			itemIndexArray = themes.ToArray();
			list.DataSource = rows;
		}

		/// <summary>
		/// A tap on a lock screen row that the wastebasket does not take selects its theme.
		/// </summary>
		private void list_ItemClick(object sender, EventArgs e)
		{
			if (itemIndexArray != null)
				template.lockscreenClickEvent(itemIndexArray);
		}

		private void back_Click(object sender, EventArgs e)
		{
			template.writeRegister();
			ShowRows(mainRows);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			template.writeRegister();
			base.OnFormClosed(e);
		}
	}
}
