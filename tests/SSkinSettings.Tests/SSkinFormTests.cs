/*
 * Drives SSkinForm by calling its list's protected mouse handlers through reflection, then checks
 * the list's DataSource rows, pixels of the list drawn to a bitmap, and registry values. Tap and
 * Pixel both turn a row and an offset into list coordinates with a row height of 73. The
 * constructor wipes the registry before each test, and InstallThemes must run before Start so the
 * form reads its themes. Parallel runs are turned off because every test shares the one registry.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Microsoft.Win32;
using Xunit;

using Fluid.Controls;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SSkinSettings.Tests
{
	/// <summary>
	/// Drives SSkinForm as a user does, through taps on its list, on a registry that each test
	/// starts empty (MONO_REGISTRY_PATH points Mono's registry at a folder of the test run).
	/// </summary>
	public class SSkinFormTests
	{
		private const string Key = @"Software\Prompt\SSkin";
		private static readonly Color On = Color.FromArgb(0x60, 0x60, 0x60);
		private static readonly Color Off = Color.FromArgb(0xC0, 0xC0, 0xC0);

		public SSkinFormTests()
		{
			// With throwOnMissing false the first test also starts cleanly; xUnit builds a new
			// instance for each test, so this runs before every one.
			Registry.LocalMachine.DeleteSubKeyTree(@"Software\Prompt", false);
		}

		private static SSkinForm Start()
		{
			SSkinForm form = new SSkinForm();
			form.Show();
			return form;
		}

		private static FluidListBox List(SSkinForm form)
		{
			return form.Controls.OfType<FluidListBox>().Single();
		}

		private static string[] Rows(SSkinForm form)
		{
			return List(form).DataSource.Cast<string>().ToArray();
		}

		/// <summary>
		/// Presses and releases the mouse at x, y within the row, through the list's own handlers.
		/// </summary>
		private static void Tap(SSkinForm form, int row, int x, int y)
		{
			// 73 is the ItemHeight the form sets: row 2 with y 36 gives list y 182, inside the
			// third row.
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, row * 73 + y, 0);
			// Both handlers get the same point: down finds the enabled button there, and up clicks
			// it or raises ItemClick when there is none.
			foreach (string name in new[] { "OnMouseDown", "OnMouseUp" })
				typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(List(form), new object[] { e });
		}

		private static Color Pixel(SSkinForm form, int row, int x, int y)
		{
			FluidListBox list = List(form);
			using (Bitmap bitmap = new Bitmap(list.Width, list.Height))
			{
				list.DrawToBitmap(bitmap, new Rectangle(0, 0, list.Width, list.Height));
				// ToArgb drops the named color, so the result compares equal to the Color.FromArgb
				// values On and Off.
				return Color.FromArgb(bitmap.GetPixel(x, row * 73 + y).ToArgb());
			}
		}

		/// <summary>
		/// Answers the next message box with answer, from a timer of the message loop it runs.
		/// </summary>
		private static void Answer(DialogResult answer)
		{
			// A message box runs its own loop, so the Tap that opens it does not return until the
			// box closes; this timer ticks inside that loop and closes the box it finds by title.
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Lockscreen Delete");
				if (box != null)
				{
					timer.Dispose();
					box.DialogResult = answer;
				}
			};
			timer.Start();
		}

		/// <summary>
		/// Themes 3 and 1 installed, theme 2 deleted, each with its folder under a fresh workingDir.
		/// </summary>
		private static string InstallThemes()
		{
			// Creating a form first leaves the SSkin keys in place for the writable opens below.
			new SSkinForm().Dispose();
			string workingDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Registry.LocalMachine.OpenSubKey(Key, true).SetValue("workingDir", workingDir);
			RegistryKey iKey = Registry.LocalMachine.OpenSubKey(Key + @"\theme", true);
			// The form walks from ScreenCount down to 1, and theme 2 has IsDeleted 0, so the lock
			// screen rows read ITEM/3, ITEM/1.
			iKey.SetValue("ScreenCount", 3);
			foreach (int theme in new[] { 1, 2, 3 })
			{
				RegistryKey tKey = iKey.CreateSubKey(theme.ToString());
				tKey.SetValue("Name", "Theme" + theme);
				tKey.SetValue("IsDeleted", theme == 2 ? 0 : 1);
				tKey.SetValue("dir", @"\Theme" + theme);
				Directory.CreateDirectory(Path.Combine(workingDir, "Theme" + theme));
			}
			return workingDir;
		}

		private static object Value(string name, string key = Key)
		{
			return Registry.LocalMachine.OpenSubKey(key).GetValue(name);
		}

		[Fact]
		public void StartCreatesTheKeysAndShowsTheMainMenuWhoseRowsRaiseTheirEvents()
		{
			using (SSkinForm form = Start())
			{
				Assert.Equal(1, Value("InfoDateformat"));
				Assert.Equal(0, Value("LockOnoff"));
				Assert.Equal(@"\Program Files\SSkin", Value("workingDir"));
				Assert.Equal(0, Value("ScreenCount", Key + @"\theme"));
				Assert.Equal(new[] { "MTITLE", "LockScreen", "Settings", "Help", "About" }, Rows(form));

				bool raised = false;
				((SSkinTemplates)List(form).ItemTemplate).settingEvent += delegate { raised = true; };
				// Row 2 of the main menu is "Settings".
				Tap(form, 2, 200, 36);
				Assert.True(raised);
			}
		}

		[Fact]
		public void ATappedThemeIsStoredOnCloseAndShownCheckedOnTheNextStart()
		{
			InstallThemes();
			using (SSkinForm form = Start())
			{
				Tap(form, 1, 200, 36);
				Assert.Equal(new[] { "LTITLE", "ITEM/3", "ITEM/1", "ITEM2" }, Rows(form));
				// Row 2 of the lock screen list is ITEM/1, so closing stores theme 1 as
				// SelectedIndex.
				Tap(form, 2, 45, 36);
				form.Close();
			}
			Assert.Equal(1, Value("SelectedIndex", Key + @"\theme"));

			using (SSkinForm form = Start())
			{
				Tap(form, 1, 200, 36);
				// On the next start theme 1 shows On and theme 3 shows Off at the same point.
				Assert.Equal(Off, Pixel(form, 1, 45, 36));
				Assert.Equal(On, Pixel(form, 2, 45, 36));
			}
		}

		[Theory]
		[InlineData(DialogResult.Yes)]
		[InlineData(DialogResult.No)]
		public void TheWastebasketDeletesAThemeOnlyWhenTheUserSaysYes(DialogResult answer)
		{
			string workingDir = InstallThemes();
			using (SSkinForm form = Start())
			{
				Tap(form, 1, 200, 36);
				// Answer has to be armed before the tap, because the tap blocks while the box is
				// open.
				Answer(answer);
				Tap(form, 1, 420, 36);

				bool yes = answer == DialogResult.Yes;
				Assert.Equal(yes ? 0 : 1, Value("IsDeleted", Key + @"\theme\3"));
				Assert.Equal(!yes, Directory.Exists(Path.Combine(workingDir, "Theme3")));
				// With Yes the list is rebuilt without ITEM/3.
				Assert.Equal(yes ? new[] { "LTITLE", "ITEM/1", "ITEM2" } : new[] { "LTITLE", "ITEM/3", "ITEM/1", "ITEM2" }, Rows(form));
			}
		}

		[Fact]
		public void SettingsTapsAreStoredOnCloseAndReadBackOnTheNextStart()
		{
			using (SSkinForm form = Start())
			{
				Tap(form, 2, 200, 36);
				// Row 6 of the settings rows is the RSSI button, On while InfoRSSI is still unset.
				Assert.Equal(On, Pixel(form, 6, 300, 36));
				Tap(form, 6, 300, 36);
				// Row 11 is the date combo: each tap moves InfoDateformat one step, from 1 to 2
				// here and from 2 to 3 after the restart.
				Tap(form, 11, 430, 27);
				form.Close();
			}
			Assert.Equal(1, Value("InfoRSSI"));
			Assert.Equal(2, Value("InfoDateformat"));

			using (SSkinForm form = Start())
			{
				Tap(form, 2, 200, 36);
				Assert.Equal(Off, Pixel(form, 6, 300, 36));
				Tap(form, 11, 430, 27);
				// Back stores the options without closing, so the new value is readable while the
				// form is still open.
				form.Menu.MenuItems[0].PerformClick();
				Assert.Equal(3, Value("InfoDateformat"));
			}
		}

		[Fact]
		public void HelpAndAboutShowTheirTextAndBackReturnsToTheMainMenu()
		{
			using (SSkinForm form = Start())
			{
				string[] main = Rows(form);
				Tap(form, 3, 200, 36);
				Assert.Equal(4, Rows(form).Count(row => row.StartsWith("TEXT2/")));
				form.Menu.MenuItems[0].PerformClick();
				Assert.Equal(main, Rows(form));

				Tap(form, 4, 200, 36);
				Assert.Equal(new[] { "TEXT2/SSkin Settings", "TEXT2/Version " + Application.ProductVersion }, Rows(form));
			}
		}
	}
}
