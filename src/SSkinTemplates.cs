/*
 * Renders every row of a Fluid list-based settings screen from one reusable template. OnItemUpdate
 * splits the row's bound value on '/' and uses the first token to pick the row kind: menu entries,
 * lock-screen theme items, on/off toggles, date and time format pickers or titles. For each row it
 * clears the control collection and re-adds only the controls that kind needs. InitControl first
 * loads option values from HKLM into the optionValue ov through initRegister, then builds every
 * control once; later updates only re-add and adjust those same instances. Click handlers change
 * ov in memory or raise public events for the host, writeRegister copies ov back to the registry,
 * and deleteOnImage_Click sets a theme's IsDeleted value to 0 and deletes its folder.
 */
#define DEBUG

using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;

using Fluid;
using Fluid.Controls;


namespace SSkinSettings
{
	/// <summary>
	///  Code Behind for the SSkinTemplates FluidTemplate resource
	/// </summary>
	/// 

	public class SSkinTemplates :  FluidTemplate
	{
        /// <summary>
        /// Holds every option value and the two registry key paths (regKey, itemRegKey) this class
        /// reads and writes. The toggle and picker handlers change only these fields, so nothing
        /// reaches the registry until writeRegister runs.
        /// </summary>
        optionValue ov = new optionValue();

        public SSkinTemplates() : base()
        {
        }

        //-------------------------------------------------------------//
        // *** Buttons
        private FluidLabel mainLabel1, mainLabel2;
        /// <summary>
        /// settingLabel1 carries full-width section text for STEXT rows at 12pt. settingLabel2 is
        /// the narrower 175-pixel caption drawn left of a toggle on RButton, PButton, BButton and
        /// UButton rows.
        /// </summary>
        private FluidLabel settingLabel1, settingLabel2;
        /// <summary>
        /// Lock-screen item parts. The radio images mark which theme is selected, and of the two
        /// wastebasket images only deleteOnImage is clickable, so only non-selected themes offer
        /// deletion.
        /// </summary>
        private FluidButton lTitleImage, checkedImage, uncheckedImage, deleteOnImage, deleteOffImage;
        /// <summary>
        /// onoffButton and backlightButton sit at y=0, while the four info toggles on the next line
        /// sit 10 pixels lower at y=10.
        /// </summary>
        private FluidButton onoffButton;
        private FluidButton backlightButton, rssiButton, profileButton, BatteryButton, unlockInfoButton;

        private FluidButton    sTitleImage, iTitleImage;

        /// <summary>
        /// Arrow pairs that cycle the date format (d) and the time format (t), each flanking a
        /// read-only text box that shows the current choice. Both groups use the same x positions
        /// (14 and 402), so a row shows only one group.
        /// </summary>
        private FluidButton dLeftBtn, dRightBtn, tLeftBtn, tRightBtn;
        private FluidTextBox dTextBox, tTextBox;

        /// <summary>
        /// Main menu row parts. Each 379-pixel button starts at x=101 and reaches the right edge of
        /// the 480-pixel row, leaving the left 101 pixels to a disabled icon button that only
        /// draws.
        /// </summary>
        private FluidButton mTitleImage, lockscreenButton, lockscreenImage, settingButton, settingImage;
        private FluidButton helpButton, helpImage, aboutButton, aboutImage;
        /// <summary>
        /// lineTextBox is a 1-pixel-high, non-editable box at y=72, added to most rows as a
        /// separator along the bottom of a 73-pixel row.
        /// </summary>
        private FluidTextBox lineTextBox;
        private FluidButton lineImage;

        /// <summary>
        /// onImage and offImage are shared by all six toggle buttons; which one a button shows is
        /// set again from ov each time its row is updated.
        /// </summary>
        private Image onImage = SSkinSettings.Properties.Resources.btn_onoff_01;
        private Image offImage = SSkinSettings.Properties.Resources.btn_onoff_02;
        /// <summary>
        /// Initial arrow images; SettingInitScreen also gives each arrow button separate pressed
        /// and released images.
        /// </summary>
        private Image leftImage = SSkinSettings.Properties.Resources.btn_left_off;
        private Image rightImage = SSkinSettings.Properties.Resources.btn_right_off;

        //-------------------------------------------------------------//
        // *** Initialize
        protected override void InitControl()
        {
            base.InitControl();

            // Registry values are loaded before any control is built, so ov and SelectedItemIndex
            // already hold stored values; the three builders then create every control once for
            // OnItemUpdate to reuse.
            initRegister();
            InitScreen();
            ItemInitScreen();
            SettingInitScreen();

        }

        /// <summary>
        /// Loads stored options into ov, creating the keys with defaults on first run; ov then
        /// takes the defaults written here.
        /// </summary>
        public void initRegister()
        {
            // Both keys are opened writable under HKLM; a null result means the key does not exist
            // yet and leads to the first-run branch below.
            RegistryKey rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ov.regKey, true);
            RegistryKey iKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ov.itemRegKey, true);

            // First run: create the options key and seed defaults, with every flag at 0, date and
            // time format at 1, and the install folder as working directory.
            if (rKey == null)
            {
                rKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(ov.regKey);
                rKey.SetValue("LockShow", 0);
                rKey.SetValue("LockOnoff", 0);
                rKey.SetValue("LockBacklightBP", 0);
                rKey.SetValue("InfoRSSI", 0);
                rKey.SetValue("InfoProfile", 0);
                rKey.SetValue("InfoBattery", 0);
                rKey.SetValue("InfoDateformat", 1);
                rKey.SetValue("InfoTimeformat", 1);
                rKey.SetValue("InfoUnlock", 0);
                rKey.SetValue("workingDir", @"\Program Files\SSkin");
            }
            {
                // This block runs whether or not the key was just created, so on first run ov
                // receives the seeded defaults. Each named value must exist and be a DWORD, since
                // casting a null GetValue result to int throws.
                ov.lockOnoff = (int)rKey.GetValue("LockOnoff");
                ov.lockBacklightBP = (int)rKey.GetValue("LockBacklightBP");
                ov.infoRSSI = (int)rKey.GetValue("InfoRSSI");
                ov.infoProfile = (int)rKey.GetValue("InfoProfile");
                ov.infoBattery = (int)rKey.GetValue("InfoBattery");
                ov.infoDateformat  = (int)rKey.GetValue("InfoDateformat");
                ov.infoTimeformat = (int)rKey.GetValue("InfoTimeformat");
                ov.infoUnlock = (int)rKey.GetValue("InfoUnlock");
                // workingDir is later prefixed to a theme's dir value to locate the folder that a
                // delete removes.
                ov.workingDir = (string)rKey.GetValue("workingDir");
            }
            // Unlike the options key, a newly created item key is not read back, so on that path
            // ov.selectedIndex, ov.screenCount and SelectedItemIndex keep their prior values.
            if (iKey == null)
            {
                iKey  = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(ov.itemRegKey);
                iKey.SetValue("ScreenCount", 0);
                iKey.SetValue("SelectedIndex", 0);

            }
            else
            {
                // The stored selection becomes both ov.selectedIndex, which ITEM rows and deletion
                // compare against, and the public SelectedItemIndex.
                ov.selectedIndex = (int)iKey.GetValue("SelectedIndex");
                ov.screenCount = (int)iKey.GetValue("ScreenCount");
                SelectedItemIndex = ov.selectedIndex;

            }

        }

        private void InitScreen()
        {
            // Every control below is created once; these Controls.Add calls only register them,
            // and OnItemUpdate later clears the collection and re-adds the subset each row needs.
            mainLabel1 = new FluidLabel("", 20, 20, 480, 40);
            mainLabel1.LineAlignment = StringAlignment.Near;
            mainLabel1.Anchor = System.Windows.Forms.AnchorStyles.Top |
                System.Windows.Forms.AnchorStyles.Left |
                System.Windows.Forms.AnchorStyles.Right;
            mainLabel1.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 11, FontStyle.Regular);
            mainLabel1.ForeColor = Color.Black;
            this.Controls.Add(mainLabel1);

            mainLabel2 = new FluidLabel("", 20, 40, 480, 40);
            mainLabel2.LineAlignment = StringAlignment.Near;
            mainLabel2.Anchor = System.Windows.Forms.AnchorStyles.Top |
                System.Windows.Forms.AnchorStyles.Left |
                System.Windows.Forms.AnchorStyles.Right;
            mainLabel2.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 11, FontStyle.Regular);
            mainLabel2.ForeColor = Color.Black;
            this.Controls.Add(mainLabel2);
            
            lineTextBox = new FluidTextBox("", 0, 72, 480, 1);
            lineTextBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            lineTextBox.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 11, FontStyle.Regular);
            lineTextBox.Alignment = StringAlignment.Center;
            lineTextBox.ForeColor = Color.Black;
            lineTextBox.AllowEdit = false;
            this.Controls.Add(lineTextBox);

            // An 8-pixel line image that forms the whole content of ITEM2 rows.
            lineImage = new FluidButton(SSkinSettings.Properties.Resources.line2);
            lineImage.BackColor = Color.White;
            lineImage.Bounds = new Rectangle(0, 0, 480, 8);
            lineImage.Enabled = false;
            this.Controls.Add(lineImage);

            //-------------------------------------------------------//

            mTitleImage = new FluidButton(SSkinSettings.Properties.Resources._00_title_sskin_settings);
            mTitleImage.BackColor = Color.White;
            // Title images fill the whole 480×73 row and are disabled so they draw but ignore
            // taps.
            mTitleImage.Bounds = new Rectangle(0, 0, 480, 73);
            mTitleImage.Enabled = false;
            this.Controls.Add(mTitleImage);

            // Text starts at x=101 with near alignment, so it sits right of the icon drawn in the
            // left margin; the click only forwards to the public lockscreenEvent.
            lockscreenButton = new FluidButton("Select& Delete lock screen", 101, 0, 379, 73);
            lockscreenButton.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 11, FontStyle.Regular);
            lockscreenButton.Alignment = StringAlignment.Near;
            lockscreenButton.LineAlignment = StringAlignment.Center;
            lockscreenButton.ForeColor = Color.Black;
            lockscreenButton.BackColor = Color.White;
            lockscreenButton.Click += new EventHandler(lockscreenButton_Click);
            this.Controls.Add(lockscreenButton);

            // Icon placed inside the left 101 pixels; disabled so taps on it do nothing.
            lockscreenImage = new FluidButton(SSkinSettings.Properties.Resources.icon_lock);
            lockscreenImage.BackColor = Color.White;
            lockscreenImage.Bounds = new Rectangle(22, 13, 41, 50);
            lockscreenImage.Enabled = false;
            this.Controls.Add(lockscreenImage);

            settingButton = new FluidButton("General Settings", 101, 0, 379, 73);
            settingButton.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 11, FontStyle.Regular);
            settingButton.Alignment = StringAlignment.Near;
            settingButton.LineAlignment = StringAlignment.Center;
            settingButton.ForeColor = Color.Black;
            settingButton.BackColor = Color.White;
            settingButton.Click += new EventHandler(settingButton_Click);
            this.Controls.Add(settingButton);

            settingImage = new FluidButton(SSkinSettings.Properties.Resources.icon_set);
            settingImage.BackColor = Color.White;
            settingImage.Bounds = new Rectangle(18, 15, 49, 48);
            settingImage.Enabled = false;
            this.Controls.Add(settingImage);

            helpButton = new FluidButton("Help", 101, 0, 379, 73);
            helpButton.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 11, FontStyle.Regular);
            helpButton.Alignment = StringAlignment.Near;
            helpButton.LineAlignment = StringAlignment.Center;
            helpButton.ForeColor = Color.Black;
            helpButton.BackColor = Color.White;
            helpButton.Click += new EventHandler(helpButton_Click);
            this.Controls.Add(helpButton);

            helpImage = new FluidButton(SSkinSettings.Properties.Resources.icon_help);
            helpImage.BackColor = Color.White;
            helpImage.Bounds = new Rectangle(20, 18, 48, 46);
            helpImage.Enabled = false;
            this.Controls.Add(helpImage);

            aboutButton = new FluidButton("About", 101, 0, 379, 73);
            aboutButton.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 11, FontStyle.Regular);
            aboutButton.Alignment = StringAlignment.Near;
            aboutButton.LineAlignment = StringAlignment.Center;
            aboutButton.ForeColor = Color.Black;
            aboutButton.BackColor = Color.White;
            aboutButton.Click += new EventHandler(aboutButton_Click);
            this.Controls.Add(aboutButton);

            aboutImage = new FluidButton(SSkinSettings.Properties.Resources.icon_sskin);
            aboutImage.BackColor = Color.White;
            aboutImage.Bounds = new Rectangle(18, 27, 58, 24);
            aboutImage.Enabled = false;
            this.Controls.Add(aboutImage);


        }


        private void ItemInitScreen()
        {
            // Lock-screen list controls. checkedImage and uncheckedImage share the same bounds,
            // and an ITEM row adds exactly one of them.
            lTitleImage = new FluidButton(SSkinSettings.Properties.Resources._00_title_selectdelectlockscreen);
            lTitleImage.BackColor = Color.White;
            lTitleImage.Bounds = new Rectangle(0, 0, 480, 73);
            lTitleImage.Enabled = false;
            this.Controls.Add(lTitleImage);

            checkedImage = new FluidButton(SSkinSettings.Properties.Resources.radio_on);
            checkedImage.BackColor = Color.White;
            checkedImage.Bounds = new Rectangle(20, 14, 51, 51);
            checkedImage.Enabled = false;
            this.Controls.Add(checkedImage);

            uncheckedImage = new FluidButton(SSkinSettings.Properties.Resources.radio_off);
            uncheckedImage.BackColor = Color.White;
            uncheckedImage.Bounds = new Rectangle(20, 14, 51, 51);
            uncheckedImage.Enabled = false;
            this.Controls.Add(uncheckedImage);

            deleteOnImage = new FluidButton(SSkinSettings.Properties.Resources.icon_wastebasket_on);
            deleteOnImage.BackColor = Color.White;
            // The enabled wastebasket covers x 385–473 at full row height, so the whole right end
            // of the row is the tap target; the disabled variant lies inside that area (x
            // 412–446).
            deleteOnImage.Bounds = new Rectangle(385, 0, 88, 73);
            deleteOnImage.Click += new EventHandler(deleteOnImage_Click);
            this.Controls.Add(deleteOnImage);

            deleteOffImage = new FluidButton(SSkinSettings.Properties.Resources.icon_wastebasket_off);
            deleteOffImage.BackColor = Color.White;
            deleteOffImage.Bounds = new Rectangle(412, 16, 34, 44);
            deleteOffImage.Enabled = false;
            this.Controls.Add(deleteOffImage);
        }
        private void SettingInitScreen()
        {
            sTitleImage = new FluidButton(SSkinSettings.Properties.Resources._00_title_setting);
            sTitleImage.BackColor = Color.White;
            sTitleImage.Bounds = new Rectangle(0, 0, 480, 73);
            sTitleImage.Enabled = false;
            this.Controls.Add(sTitleImage);

            iTitleImage = new FluidButton(SSkinSettings.Properties.Resources._00_title_information);
            iTitleImage.BackColor = Color.White;
            iTitleImage.Bounds = new Rectangle(0, 0, 480, 73);
            iTitleImage.Enabled = false;
            this.Controls.Add(iTitleImage);

            // settingLabel1 spans the full width for STEXT rows; settingLabel2 ends at x=195, so
            // it stays clear of the toggle that starts at x=212.
            settingLabel1 = new FluidLabel("", 20, 20, 480, 40);
            settingLabel1.LineAlignment = StringAlignment.Near;
            settingLabel1.Anchor = System.Windows.Forms.AnchorStyles.Top |
                System.Windows.Forms.AnchorStyles.Left |
                System.Windows.Forms.AnchorStyles.Right;
            settingLabel1.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 12, FontStyle.Regular);
            settingLabel1.ForeColor = Color.Black;
            this.Controls.Add(settingLabel1);

            settingLabel2 = new FluidLabel("", 20, 15, 175, 40);
            settingLabel2.LineAlignment = StringAlignment.Near;
            settingLabel2.Anchor = System.Windows.Forms.AnchorStyles.Top |
                System.Windows.Forms.AnchorStyles.Left |
                System.Windows.Forms.AnchorStyles.Right;
            settingLabel2.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 11, FontStyle.Regular);
            settingLabel2.ForeColor = Color.Black;
            this.Controls.Add(settingLabel2);

            // Toggles start with onImage; OnItemUpdate replaces the image from ov before the row
            // is shown.
            onoffButton = new FluidButton(onImage);
            onoffButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            onoffButton.BackColor = Color.White;
            onoffButton.Bounds = new Rectangle(212, 0, 248, 54);
            onoffButton.Click += new EventHandler(onoffButton_Click_on);
            this.Controls.Add(onoffButton);

            backlightButton = new FluidButton(onImage);
            backlightButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            backlightButton.BackColor = Color.White;
            backlightButton.Bounds = new Rectangle(212, 0, 248, 54);
            backlightButton.Click += new EventHandler(backlightButton_Click_on);
            this.Controls.Add(backlightButton);

            rssiButton = new FluidButton(onImage);
            rssiButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            rssiButton.BackColor = Color.White;
            // The four info toggles sit 10 pixels lower than the two lock toggles, and their rows
            // also carry settingLabel2 on the left.
            rssiButton.Bounds = new Rectangle(212, 10, 248, 54);
            rssiButton.Click += new EventHandler(rssiButton_Click_on);
            this.Controls.Add(rssiButton);

            profileButton = new FluidButton(onImage);
            profileButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            profileButton.BackColor = Color.White;
            profileButton.Bounds = new Rectangle(212, 10, 248, 54);
            profileButton.Click += new EventHandler(profileButton_Click_on);
            this.Controls.Add(profileButton);

            BatteryButton = new FluidButton(onImage);
            BatteryButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            BatteryButton.BackColor = Color.White;
            BatteryButton.Bounds = new Rectangle(212, 10, 248, 54);
            BatteryButton.Click += new EventHandler(BatteryButton_Click_on);
            this.Controls.Add(BatteryButton);

            unlockInfoButton = new FluidButton(onImage);
            unlockInfoButton.Anchor = System.Windows.Forms.AnchorStyles.None;            
            unlockInfoButton.BackColor = Color.White;
            unlockInfoButton.Bounds = new Rectangle(212, 10, 248, 54);
            unlockInfoButton.Click += new EventHandler(unlockInfoButton_Click_on);
            this.Controls.Add(unlockInfoButton);

            dLeftBtn = new FluidButton(leftImage);
            dLeftBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
            dLeftBtn.BackColor = Color.White;
            dLeftBtn.Bounds = new Rectangle(14, 0, 58, 54);
            dLeftBtn.Click += new EventHandler(dLeftBtn_Click_on);
            // Arrow buttons swap to the _on image while pressed and back to _off on release; their
            // click handlers step ov.infoDateformat.
            dLeftBtn.ButtonDownImage = SSkinSettings.Properties.Resources.btn_left_on;
            dLeftBtn.ButtonUpImage = SSkinSettings.Properties.Resources.btn_left_off;
            this.Controls.Add(dLeftBtn);

            dRightBtn = new FluidButton(rightImage);
            dRightBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
            dRightBtn.BackColor = Color.White;
            dRightBtn.Bounds = new Rectangle(402, 0, 58, 54);
            dRightBtn.Click += new EventHandler(dRightBtn_Click_on);
            dRightBtn.ButtonDownImage = SSkinSettings.Properties.Resources.btn_right_on;
            dRightBtn.ButtonUpImage = SSkinSettings.Properties.Resources.btn_right_off;
            this.Controls.Add(dRightBtn);

            // Read-only box between the arrows (x 72–402) showing the name of the current date
            // format.
            dTextBox = new FluidTextBox("", 72, 0, 330, 54);
            dTextBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            dTextBox.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 11, FontStyle.Regular);
            dTextBox.Alignment = StringAlignment.Center;
            dTextBox.AllowEdit = false;
            dTextBox.ForeColor = Color.Black;
            this.Controls.Add(dTextBox);

            tLeftBtn = new FluidButton(leftImage);
            tLeftBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
            tLeftBtn.BackColor = Color.White;
            tLeftBtn.Bounds = new Rectangle(14, 0, 58, 54);
            tLeftBtn.Click += new EventHandler(tLeftBtn_Click_on);
            tLeftBtn.ButtonDownImage = SSkinSettings.Properties.Resources.btn_left_on;
            tLeftBtn.ButtonUpImage = SSkinSettings.Properties.Resources.btn_left_off;
            this.Controls.Add(tLeftBtn);

            tRightBtn = new FluidButton(rightImage);
            tRightBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
            tRightBtn.BackColor = Color.White;
            tRightBtn.Bounds = new Rectangle(402, 0, 58, 54);
            tRightBtn.Click += new EventHandler(tRightBtn_Click_on);
            tRightBtn.ButtonDownImage = SSkinSettings.Properties.Resources.btn_right_on;
            tRightBtn.ButtonUpImage = SSkinSettings.Properties.Resources.btn_right_off;
            this.Controls.Add(tRightBtn);

            tTextBox = new FluidTextBox("", 72, 0, 330, 54);
            tTextBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            tTextBox.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 11, FontStyle.Regular);
            tTextBox.Alignment = StringAlignment.Center;
            tTextBox.ForeColor = Color.Black;
            tTextBox.AllowEdit = false;
            this.Controls.Add(tTextBox);


        }
		//-------------------------------------------------------------//
		// *** OnItemUpdate - called when an item is dynamically updated
        protected override void OnItemUpdate(object value)
        {
            // A null value leaves the current controls untouched and only calls the base update.
            if (value != null) {
                // The bound value is split on '/'. The first segment picks the row kind and the
                // second, where used, is label text or a theme number: "STEXT/Date format" gives
                // "STEXT" and "Date format". Kinds that read text[1] need at least one '/', and
                // any further '/' cuts the text short, since only text[1] is shown.
                string[] text = value.ToString().Split('/');

                if (text[0] == "MTITLE") {
                    // Each branch begins by clearing the collection, because this one template
                    // instance renders every row kind and nothing from the previous kind may
                    // remain.
                    this.Controls.Clear();
                    this.Controls.Add(mTitleImage);
                    this.Controls.Add(lineTextBox);
                }
                else if (text[0] == "LockScreen") {
                    this.Controls.Clear();
                    this.Controls.Add(lockscreenButton);
                    this.Controls.Add(lockscreenImage);
                    this.Controls.Add(lineTextBox);
                }
                else if (text[0] == "Settings") {
                    this.Controls.Clear();
                    this.Controls.Add(settingButton);
                    this.Controls.Add(settingImage);
                    this.Controls.Add(lineTextBox);
                }
                else if (text[0] == "Help") {
                    this.Controls.Clear();
                    this.Controls.Add(helpButton);
                    this.Controls.Add(helpImage);
                    this.Controls.Add(lineTextBox);
                }
                else if (text[0] == "About") {
                    this.Controls.Clear();
                    this.Controls.Add(aboutButton);
                    this.Controls.Add(aboutImage);
                    this.Controls.Add(lineTextBox);
                }
                else if (text[0] == "TEXT2") {
                    this.Controls.Clear();
                    // mainLabel1 is shared with ITEM rows, which reset its bounds and alignment,
                    // so a TEXT2 row shows it with whatever layout it was last given.
                    mainLabel1.Text = text[1];
                    this.Controls.Add(mainLabel1);
                    this.Controls.Add(lineTextBox);                    
                }
                else if (text[0] == "LTITLE") {
                    this.Controls.Clear();
                    this.Controls.Add(lTitleImage);
                    this.Controls.Add(lineTextBox);
                }
                else if (text[0] == "ITEM") {
                    this.Controls.Clear();

                    // text[1] is the theme number, and the path built here names that theme's
                    // registry key, e.g. "ITEM/3" gives Software\Prompt\SSkin\theme\3.
                    StringBuilder sb = new System.Text.StringBuilder();
                    sb.Append(@"Software\Prompt\SSkin\theme\");
                    sb.Append(text[1]);

                    // The selected theme gets a filled radio and the inert wastebasket, and every
                    // other theme gets the clickable one. Convert.ToInt32 throws if text[1] is not
                    // a number.
                    if (ov.selectedIndex == Convert.ToInt32(text[1])) {
                        this.Controls.Add(checkedImage);
                        this.Controls.Add(deleteOffImage);
                    }
                    else {
                        this.Controls.Add(uncheckedImage);
    					this.Controls.Add(deleteOnImage);
                    }
                    // Places the shared label between the radio (which ends at x=71) and the
                    // wastebasket (which starts at x=385), vertically centred in the 73-pixel row.
                    mainLabel1.Bounds = new Rectangle(102, 0, 310, 73);
                    mainLabel1.Alignment = StringAlignment.Near;
                    mainLabel1.LineAlignment = StringAlignment.Center;
                    
                    RegistryKey rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sb.ToString(), true);
                    if (rKey != null)
                    {
                        // Only entries whose IsDeleted is 1 show their Name. deleteOnImage_Click
                        // sets it to 0, so removed themes, like missing keys, show an empty label.
                        int state = (int)rKey.GetValue("IsDeleted");
                        if (state == 1)
                        {
                            mainLabel1.Text = (string)rKey.GetValue("Name");
                        }
                        else {
                            mainLabel1.Text = "";
                        }
                    }else
                        mainLabel1.Text = "";

                    this.Controls.Add(mainLabel1);
                    this.Controls.Add(lineTextBox);
                }
                else if (text[0] == "ITEM2") {
                    this.Controls.Clear();
                    this.Controls.Add(lineImage);
                }
                else if (text[0] == "STITLE") {
                    // Enabled is set to false again before the title is re-added, so it stays
                    // non-interactive.
                    sTitleImage.Enabled = false;
                    this.Controls.Clear();
                    this.Controls.Add(sTitleImage);
                }
                else if (text[0] == "ITITLE") {
                    iTitleImage.Enabled = false;
                    this.Controls.Clear();
                    this.Controls.Add(iTitleImage);
                }
                else if (text[0] == "STEXT") {
                    // STEXT rows show only settingLabel1, without a separator line.
                    settingLabel1.Text = text[1];
                    this.Controls.Clear();
                    this.Controls.Add(settingLabel1);
                }
                else if (text[0] == "ONOFFButton") {

                    // The image follows the stored flag: 0 shows onImage and any other value shows
                    // offImage. The same rule applies to every toggle row below.
                    if (ov.lockOnoff == 0)
                        onoffButton.Image = onImage;
                    else
                        onoffButton.Image = offImage;

                    this.Controls.Clear();
                    this.Controls.Add(lineTextBox);
                    this.Controls.Add(onoffButton);
                }
                else if (text[0] == "BLButton") {
                    if (ov.lockBacklightBP == 0)
                        backlightButton.Image = onImage;
                    else
                        backlightButton.Image = offImage;

                    this.Controls.Clear();
                    this.Controls.Add(lineTextBox);
                    this.Controls.Add(backlightButton);
                }
                else if (text[0] == "RButton") {
                    // The caption comes from the second segment of the value and is drawn left of
                    // the toggle.
                    settingLabel2.Text = text[1];
                    if (ov.infoRSSI == 0)
                        rssiButton.Image = onImage;
                    else
                        rssiButton.Image = offImage;

                    this.Controls.Clear();
                    this.Controls.Add(settingLabel2);
                    this.Controls.Add(lineTextBox);
                    this.Controls.Add(rssiButton);
                }
                else if (text[0] == "PButton") {
                    settingLabel2.Text = text[1];
                    if (ov.infoProfile == 0)
                        profileButton.Image = onImage;
                    else
                        profileButton.Image = offImage;

                    this.Controls.Clear();
                    this.Controls.Add(settingLabel2);
                    this.Controls.Add(lineTextBox);
                    this.Controls.Add(profileButton);
                }
                else if (text[0] == "BButton") {
                    settingLabel2.Text = text[1];
                    if (ov.infoBattery == 0)
                        BatteryButton.Image = onImage;
                    else
                        BatteryButton.Image = offImage;

                    this.Controls.Clear();
                    this.Controls.Add(settingLabel2);
                    this.Controls.Add(lineTextBox);
                    this.Controls.Add(BatteryButton);
                }
                else if (text[0] == "UButton") {
                    if (ov.infoUnlock == 0)
                        unlockInfoButton.Image = onImage;
                    else
                        unlockInfoButton.Image = offImage;

                    settingLabel2.Text = text[1];

                    this.Controls.Clear();
                    this.Controls.Add(settingLabel2);
                    this.Controls.Add(lineTextBox);
                    this.Controls.Add(unlockInfoButton);
                }
                else if (text[0] == "DCombo") {

                    // Codes 1 to 3 each have their own text; any other code, including 0, shows
                    // "YY/MM/DD", matching the pickers' treatment of code 4.
                    if (ov.infoDateformat == 1)
                        dTextBox.Text = "MM/DD/YYYY";
                    else if (ov.infoDateformat == 2)
                        dTextBox.Text = "MM/DD/YY";
                    else if (ov.infoDateformat == 3)
                        dTextBox.Text = "YYYY/MM/DD";
                    else 
                        dTextBox.Text = "YY/MM/DD";

                    this.Controls.Clear();
                    this.Controls.Add(dTextBox);
                    this.Controls.Add(dLeftBtn);
                    this.Controls.Add(dRightBtn);
                    this.Controls.Add(lineTextBox);
                }
                else if (text[0] == "TCombo") {

                    // Code 1 is shown as 12-hour; any other stored code is shown as 24-hour.
                    if (ov.infoTimeformat == 1)
                        tTextBox.Text = "12H";
                    else
                        tTextBox.Text = "24H";

                    this.Controls.Clear();
                    this.Controls.Add(tTextBox);
                    this.Controls.Add(tLeftBtn);
                    this.Controls.Add(tRightBtn);
                    this.Controls.Add(lineTextBox);
                }
                else
                    this.Controls.Clear();
            }
			// Reached for every value, null included, after the row's controls are in place.
			base.OnItemUpdate(value);
            
		}
		//-------------------------------------------------------------//
		// *** OnBindValue - called when an binding of Value/DataSource is changed
        protected override void OnBindValue(object value)
        {
            // Only forwards to FluidTemplate; a binding change adds nothing here.
            base.OnBindValue(value);
        }

        private void lockscreenButton_Click(object sender, EventArgs e)
        {
            // Raised with this template as sender; with no subscribers the tap does nothing.
            if (lockscreenEvent != null)
                lockscreenEvent(this, EventArgs.Empty);
        }
        /// <summary>
        /// Raised when the lock-screen menu row is tapped, and also after a delete prompt is
        /// answered Yes or No.
        /// </summary>
        public event EventHandler lockscreenEvent;

        private void settingButton_Click(object sender, EventArgs e)
        {
            if (settingEvent != null)
                settingEvent(this, EventArgs.Empty);
        }
        /// <summary>
        /// Raised with this template as sender when the General Settings row is tapped.
        /// </summary>
        public event EventHandler settingEvent;
        private void helpButton_Click(object sender, EventArgs e)
        {
            if (helpEvent != null)
                helpEvent(this, EventArgs.Empty);
        }
        /// <summary>
        /// Raised when the Help row is tapped.
        /// </summary>
        public event EventHandler helpEvent;
        private void aboutButton_Click(object sender, EventArgs e)
        {
            if (aboutEvent != null)
                aboutEvent(this, EventArgs.Empty);
        }
        /// <summary>
        /// Raised when the About row is tapped.
        /// </summary>
        public event EventHandler aboutEvent;
        private void deleteOnImage_Click(object sender, EventArgs e)
        {
            RegistryKey iKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ov.itemRegKey, true);

            // The tap does nothing unless the item key exists and there are more than one theme.
            if (ov.screenCount > 1 && iKey != null)
            {
                int count = 0;
                int cnt = 0;
                // Walks theme numbers from ov.screenCount down to 1, counting live entries
                // (IsDeleted == 1); the tapped row is matched when that count equals
                // base.ItemIndex. Example: screenCount 3 with theme 2 deleted and ItemIndex 2:
                // theme 3 gives cnt 1, theme 2 leaves it at 1, theme 1 gives cnt 2, so theme 1 is
                // chosen.
                for (count = ov.screenCount; count > 0; count--)
                {
                    StringBuilder sb = new System.Text.StringBuilder();
                    sb.Append(@"Software\Prompt\SSkin\theme\");
                    sb.Append(count);

                    RegistryKey rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sb.ToString(), true);
                    if (rKey != null)
                    {
                        int state = (int)rKey.GetValue("IsDeleted");
                        if (state == 1)
                        {
                            cnt++;
                        }
                    }
                    // cnt only grows on live entries, so this test can hold on several iterations
                    // in a row. The Yes and No branches return at the first prompt, while the
                    // "Using" branch lets the loop go on.
                    if (cnt == base.ItemIndex)
                    {
                        // The theme that is currently selected is not deleted; a message box is
                        // shown instead.
                        if (count == ov.selectedIndex)
                        {
                            MessageBox.Show("Using");
                        }
                        /*****************************************************************
                         * Delete popup
                         * ****************************************************************/
                        else
                        {
                            // The prompt is built from the entry's Name value, e.g. "[Blue] is
                            // deleted. Would you like to delete?".
                            StringBuilder s = new StringBuilder();
                            s.Append("[");
                            s.Append((string)rKey.GetValue("Name"));
                            s.Append("] is deleted. ");
                            s.Append("Would you like to delete?");

                            switch (MessageBox.Show(s.ToString(),
                                "Lockscreen Delete",
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.None,
                                MessageBoxDefaultButton.Button3))
                            {
                                /*************************************************************
                                * Delete YES
                                * ***********************************************************/
                                case DialogResult.Yes:
                                    // Setting IsDeleted to 0 hides the entry from ITEM rows and
                                    // from the live count above; the registry key itself stays.
                                    rKey.SetValue("IsDeleted", 0);

                                    StringBuilder ss = new StringBuilder();
                                    // The folder path is workingDir and the dir value joined by
                                    // plain concatenation. With the default workingDir, which has
                                    // no trailing backslash, dir needs a leading one.
                                    ss.Append(ov.workingDir);
                                    ss.Append((string)rKey.GetValue("dir"));
                                    System.Diagnostics.Debug.WriteLine(ss.ToString());
                                    System.IO.DirectoryInfo path = new System.IO.DirectoryInfo(ss.ToString());

                                    if (path.Exists)
                                    {
                                        // ReadOnly is cleared only on files directly inside
                                        // first-level subfolders before Delete(true) removes the
                                        // whole tree. Assigning Normal also drops any other
                                        // attributes those files had.
                                        System.IO.DirectoryInfo[] foundFolders = path.GetDirectories();
                                        foreach (System.IO.DirectoryInfo folder in foundFolders)
                                        {
                                            System.IO.FileInfo[] foundFiles = folder.GetFiles();
                                            foreach (System.IO.FileInfo file in foundFiles)
                                                if ((file.Attributes & System.IO.FileAttributes.ReadOnly) > 0)
                                                    file.Attributes = System.IO.FileAttributes.Normal;
                                        }
                                        path.Delete(true);
                                    }

                                    // The selection is unchanged; it is written back so the item
                                    // key agrees with ov before the host is notified.
                                    iKey.SetValue("SelectedIndex", ov.selectedIndex);
                                    lockscreenEvent(this, EventArgs.Empty);
                                    return;
                                // Answering No changes nothing but still notifies the host.
                                case DialogResult.No:
                                    lockscreenEvent(this, EventArgs.Empty);
                                    return;
                            }
                        }
                    }
                    
                }
            }
        }

        private void onoffButton_Click_on(object sender, EventArgs e)
        {
            // Flips ov.lockOnoff: 1 becomes 0 and any other value becomes 1, and the button's
            // image is swapped. The change stays in ov until writeRegister.
            if (ov.lockOnoff == 1)
            {
                ov.lockOnoff = 0;
                onoffButton.Image = offImage;
            }
            else
            {
                ov.lockOnoff = 1;
                onoffButton.Image = onImage;
            }
        }

        /// <summary>
        /// Same body as onoffButton_Click_on.
        /// </summary>
        private void onoffButton_Click_off(object sender, EventArgs e)
        {
            if (ov.lockOnoff == 1)
            {
                ov.lockOnoff = 0;
                onoffButton.Image = offImage;
            }
            else
            {
                ov.lockOnoff = 1;
                onoffButton.Image = onImage;
            }
        }

        private void backlightButton_Click_on(object sender, EventArgs e)
        {
            // Flips ov.lockBacklightBP the same way: 1 becomes 0 and anything else becomes 1.
            if (ov.lockBacklightBP == 1)
            {
                ov.lockBacklightBP = 0;
                backlightButton.Image = offImage;
            }
            else
            {
                ov.lockBacklightBP = 1;
                backlightButton.Image = onImage;
            }
        }
        /// <summary>
        /// Same body as backlightButton_Click_on.
        /// </summary>
        private void backlightButton_Click_off(object sender, EventArgs e)
        {
            if (ov.lockBacklightBP == 1)
            {
                ov.lockBacklightBP = 0;
                backlightButton.Image = offImage;
            }
            else
            {
                ov.lockBacklightBP = 1;
                backlightButton.Image = onImage;
            }
        }
        private void rssiButton_Click_on(object sender, EventArgs e)
        {
            // Flips ov.infoRSSI: 1 becomes 0 and anything else becomes 1.
            if (ov.infoRSSI == 1)
            {
                ov.infoRSSI = 0;
                rssiButton.Image = offImage;
            }
            else
            {
                ov.infoRSSI = 1;
                rssiButton.Image = onImage;
            }
        }
        /// <summary>
        /// Same body as rssiButton_Click_on.
        /// </summary>
        private void rssiButton_Click_off(object sender, EventArgs e)
        {
            if (ov.infoRSSI == 1)
            {
                ov.infoRSSI = 0;
                rssiButton.Image = offImage;
            }
            else
            {
                ov.infoRSSI = 1;
                rssiButton.Image = onImage;
            }
        }

        private void profileButton_Click_on(object sender, EventArgs e)
        {
            // Flips ov.infoProfile: 1 becomes 0 and anything else becomes 1.
            if (ov.infoProfile == 1)
            {
                ov.infoProfile = 0;
                profileButton.Image = offImage;
            }
            else
            {
                ov.infoProfile = 1;
                profileButton.Image = onImage;
            }
        }
        /// <summary>
        /// Same body as profileButton_Click_on.
        /// </summary>
        private void profileButton_Click_off(object sender, EventArgs e)
        {
            if (ov.infoProfile == 1)
            {
                ov.infoProfile = 0;
                profileButton.Image = offImage;
            }
            else
            {
                ov.infoProfile = 1;
                profileButton.Image = onImage;
            }
        }

        private void BatteryButton_Click_on(object sender, EventArgs e)
        {
            // Flips ov.infoBattery: 1 becomes 0 and anything else becomes 1.
            if (ov.infoBattery == 1)
            {
                ov.infoBattery = 0;
                BatteryButton.Image = offImage;
            }
            else
            {
                ov.infoBattery = 1;
                BatteryButton.Image = onImage;
            }
        }
        /// <summary>
        /// Same body as BatteryButton_Click_on.
        /// </summary>
        private void BatteryButton_Click_off(object sender, EventArgs e)
        {
            if (ov.infoBattery == 1)
            {
                ov.infoBattery = 0;
                BatteryButton.Image = offImage;
            }
            else
            {
                ov.infoBattery = 1;
                BatteryButton.Image = onImage;
            }
        }
        private void unlockInfoButton_Click_on(object sender, EventArgs e)
        {
            // Flips ov.infoUnlock: 1 becomes 0 and anything else becomes 1.
            if (ov.infoUnlock == 1)
            {
                ov.infoUnlock = 0;
                unlockInfoButton.Image = offImage;
            }
            else
            {
                ov.infoUnlock = 1;
                unlockInfoButton.Image = onImage;
            }
        }

        /// <summary>
        /// Same body as unlockInfoButton_Click_on.
        /// </summary>
        private void unlockInfoButton_Click_off(object sender, EventArgs e)
        {
            if (ov.infoUnlock == 1)
            {
                ov.infoUnlock = 0;
                unlockInfoButton.Image = offImage;
            }
            else
            {
                ov.infoUnlock = 1;
                unlockInfoButton.Image = onImage;
            }
        }
        private void dLeftBtn_Click_on(object sender, EventArgs e)
        {
            // The left arrow steps the date code backwards, 1→4→3→2→1; any code outside 1–3 is
            // treated as 4 and becomes 3.
            if (ov.infoDateformat == 1)
            {
                ov.infoDateformat = 4;
                dTextBox.Text = "YY/MM/DD";
            }
            else if (ov.infoDateformat == 2)
            {
                ov.infoDateformat = 1;
                dTextBox.Text = "MM/DD/YYYY";
            }
            else if (ov.infoDateformat == 3)
            {
                ov.infoDateformat = 2;
                dTextBox.Text = "MM/DD/YY";
            }
            else
            {
                ov.infoDateformat = 3;
                dTextBox.Text = "YYYY/MM/DD";
            }
        }
        private void dRightBtn_Click_on(object sender, EventArgs e)
        {
            // The right arrow steps forwards, 1→2→3→4→1; any code outside 1–3 becomes 1.
            if (ov.infoDateformat == 1)
            {
                ov.infoDateformat = 2;
                dTextBox.Text = "MM/DD/YY";
            }
            else if (ov.infoDateformat == 2)
            {
                ov.infoDateformat = 3;
                dTextBox.Text = "YYYY/MM/DD";
            }
            else if (ov.infoDateformat == 3)
            {
                ov.infoDateformat = 4;
                dTextBox.Text = "YY/MM/DD";
            }
            else
            {
                ov.infoDateformat = 1;
                dTextBox.Text = "MM/DD/YYYY";
            }
        }

        private void tLeftBtn_Click_on(object sender, EventArgs e)
        {
            // Both time arrows do the same thing: code 1 becomes 2 (24H) and any other code
            // becomes 1 (12H).
            if (ov.infoTimeformat == 1)
            {
                ov.infoTimeformat = 2;
                tTextBox.Text = "24H";
            } else {
                ov.infoTimeformat = 1;
                tTextBox.Text = "12H";
            }
        }
        private void tRightBtn_Click_on(object sender, EventArgs e)
        {
            if (ov.infoTimeformat == 1)
            {
                ov.infoTimeformat = 2;
                tTextBox.Text = "24H";
            }
            else
            {
                ov.infoTimeformat = 1;
                tTextBox.Text = "12H";
            }
        }

        /// <summary>
        /// Maps the tapped row to a theme number through itemIndexArray, indexed by row position.
        /// Row 0 and entries of 0 or less give false; otherwise the number becomes
        /// SelectedItemIndex and ov.selectedIndex, and true is returned. Example: ItemIndex 2 with
        /// {0,3,1} selects theme 1. Needs the item key to exist and the array to be longer than
        /// ItemIndex; only memory changes until writeRegister.
        /// </summary>
        public bool lockscreenClickEvent(int[] itemIndexArray)
        {
            RegistryKey rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ov.itemRegKey, true);
            int count = 0;
            if (rKey != null)
            {
                count = (int)rKey.GetValue("ScreenCount");

                if (base.ItemIndex > 0)
                    if (itemIndexArray[base.ItemIndex] > 0)
                    {
                        SelectedItemIndex = itemIndexArray[base.ItemIndex];
                        ov.selectedIndex = SelectedItemIndex;
                        return true;
                    }

            }
          
            return false;
        }

        /// <summary>
        /// Public view of the selected theme number, set by initRegister and lockscreenClickEvent.
        /// </summary>
        public int SelectedItemIndex
        {
            get { return selectedItemIndex; }
            set { selectedItemIndex = value; }
        }

        /// <summary>
        /// Persists ov's option flags, formats and selection, but only into keys that already
        /// exist; workingDir, LockShow and ScreenCount are not written.
        /// </summary>
        public void writeRegister()
        {
            RegistryKey rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ov.regKey, true);
            RegistryKey iKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ov.itemRegKey, true);

            if (rKey != null)
            {
                // Each option is stored as an int, the DWORD form that initRegister's casts expect
                // on the next load.
                rKey.SetValue("LockOnoff", ov.lockOnoff);
                rKey.SetValue("LockBacklightBP", ov.lockBacklightBP);
                rKey.SetValue("InfoRSSI", ov.infoRSSI);
                rKey.SetValue("InfoProfile", ov.infoProfile);
                rKey.SetValue("InfoBattery", ov.infoBattery);
                rKey.SetValue("InfoDateformat", ov.infoDateformat);
                rKey.SetValue("InfoTimeformat", ov.infoTimeformat);
                rKey.SetValue("InfoUnlock", ov.infoUnlock);
            }
            if (iKey != null)
            {
                // Persists the selection that lockscreenClickEvent set in memory.
                iKey.SetValue("SelectedIndex", ov.selectedIndex);
            }
        }

        /// <summary>
        /// Backing field for SelectedItemIndex; it stays 0 until initRegister or
        /// lockscreenClickEvent sets it.
        /// </summary>
        private int selectedItemIndex;
	}

}
