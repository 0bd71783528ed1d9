/*
 * Shows one lettered tile per monitor and lets the user reorder the letters, then stores the order
 * in the registry and tells a separate window, found by class and title, to reload it. Tiles and
 * their context menus are made once for the maximum count, and addMonitorsLabels lays out and
 * letters the first numberOfMonitors of them, from the stored order or as A, B, C. Right-click
 * menus list the other tiles, and clickMenu swaps two letters. Apply, Reset Default and Identify
 * post a message, lock the tiles and start a timer; the window's reply through WndProc, or the
 * timer finding the window gone, unlocks them. Static fields in registry and monitor carry the
 * current mode and monitor count.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Timers;
using System.Windows.Forms;

using mumo_config;

namespace Welvenix
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Runs while a request to the other window is outstanding. Each tick checks that the
        /// window still exists (see TimerEventProcessor).
        /// </summary>
        private static System.Windows.Forms.Timer myTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Sized for the maximum so a change in monitor count only re-lays out existing tiles, and
        /// only the first numberOfMonitors are shown. Index i pairs with menuArray[i].
        /// </summary>
        Label[] monitorsLabelArray = new Label[monitor.MAX_MONITORS];
        ContextMenuStrip[] menuArray = new ContextMenuStrip[monitor.MAX_MONITORS];
        /// <summary>
        /// Created as a field so its constructor loads registry.configuration before the
        /// constructor body below reads it.
        /// </summary>
        registry reg = new registry();
        /// <summary>
        /// Set when Identify disabled Apply and Undo, so the reply or the timer knows to enable
        /// them again afterwards.
        /// </summary>
        private bool identifyOperation = false;

        public MainForm()
        {
            InitializeComponent();

            myTimer.Tick += new EventHandler(TimerEventProcessor);
            // Reading Handle creates the window. The filter must be on that window for posted
            // WMAPP_MONITOR_CONFIG replies to reach WndProc.
            Utility.changeMessageFilter(this.Handle);

            // A stored configuration of 0 means the default A, B, C order, so there is nothing to
            // reset.
            if (registry.configuration == monitor.DEFAULT_CONFIG)
            {
                Utility.disableButton(resetDefaultButton);
                this.Text = Properties.Resources.defaultString;
            }
            else
                this.Text = Properties.Resources.customString;

            // Each tile gets its own menu. The three handlers are shared and tell tiles apart by
            // the menu's Tag, which addMonitorsLabels sets.
            for (int counter = 0; counter < monitor.MAX_MONITORS; counter++)
            {
                monitorsLabelArray[counter] = new Label();
                monitorsLabelArray[counter].Width = constants.MONITOR_WIDTH_HEIGHT;
                monitorsLabelArray[counter].Height = constants.MONITOR_WIDTH_HEIGHT;
                monitorsLabelArray[counter].Image = new Bitmap(Properties.Resources.monitor, monitorsLabelArray[counter].Size);
                monitorsLabelArray[counter].ImageAlign = ContentAlignment.MiddleCenter;
                monitorsLabelArray[counter].BorderStyle = BorderStyle.None;
                monitorsLabelArray[counter].FlatStyle = FlatStyle.Flat;
                monitorsLabelArray[counter].BackColor = Color.Transparent;

                menuArray[counter] = new ContextMenuStrip();
                menuArray[counter].Opening += new System.ComponentModel.CancelEventHandler(contextMenuOpening);
                menuArray[counter].Closed += new ToolStripDropDownClosedEventHandler(contextMenuClosing);

                monitorsLabelArray[counter].ContextMenuStrip = menuArray[counter];
                menuArray[counter].ItemClicked += new ToolStripItemClickedEventHandler(clickMenu);
                
            }
            // Apply and Undo start disabled and are enabled only after clickMenu swaps two
            // letters.
            addMonitorsLabels();
            Utility.disableButton(applyButton);
            Utility.disableButton(undoButton);

        }

        private void addMonitorsLabels()
        {
            int x = constants.MONITOR_XPOS;
            int y = constants.MONITOR_YPOS;
            // Stays empty in default mode, so the counter < mon.Length test below sends every tile
            // to the default letters.
            byte[] mon = new byte[0];

            if(registry.configuration != monitor.DEFAULT_CONFIG)
            {
                // Stored values are 1-based tile numbers, one per tile. A missing value or a read
                // error switches to default mode for this call and for later ones.
                mon = reg.GetMonitorsfromReg();
                if (mon == null)
                    registry.configuration = monitor.DEFAULT_CONFIG;
                else if (mon.Length > monitor.numberOfMonitors)
                    mon = mon.Where(item => item <= monitor.numberOfMonitors).ToArray();
            }
                
                for (int counter = 0; counter < monitor.numberOfMonitors; counter++)
            {
                monitorsLabelArray[counter].Tag = counter;
                // Eight tiles go in each row. With 60-pixel tiles and 15-pixel gaps the first row
                // runs x = 35, 110, ... 560, and the ninth tile starts a second row at x = 35, y =
                // 60 + 40 = 100.
                if (counter == 8)
                {
                    x = constants.MONITOR_XPOS;
                    y = monitorsLabelArray[counter].Height + (constants.MONITOR_YPOS*2);
                }

                monitorsLabelArray[counter].Left = x;
                monitorsLabelArray[counter].Top = y;
                monitorsLabelArray[counter].BorderStyle = BorderStyle.None;

                monitorsLabelArray[counter].TextAlign = ContentAlignment.MiddleCenter;
                monitorsLabelArray[counter].Font = new Font("Arial", 15f, FontStyle.Bold);
                monitorsLabelArray[counter].FlatStyle = FlatStyle.Flat;

                topPanel.Controls.Add(monitorsLabelArray[counter]);
                x = x + monitorsLabelArray[counter].Width + constants.MONITOR_GAP;
                // Tiles beyond the stored list take the default letter for their index.
                if (registry.configuration != monitor.DEFAULT_CONFIG && counter < mon.Length)  
                {
                    // Stored number n shows as letter n + 64, so 1 is 'A' and 3 is 'C'.
                    monitorsLabelArray[counter].Text = ((char)(mon[counter] + 64)).ToString();
                    // The tile's index. contextMenuOpening and clickMenu use this Tag as a label
                    // index.
                    menuArray[counter].Tag = counter;
                }
                else
                {
                    // In default order index 0 is 'A', 1 is 'B', and so on up to 'P' for index 15.
                    monitorsLabelArray[counter].Text = ((char)(counter + 65)).ToString();
                    menuArray[counter].Tag = counter;
                }
                
                monitorsLabelArray[counter].Show();
                
            }
        }

        /// <summary>
        /// Builds the menu from the tiles' current letters each time it opens, with one item per
        /// other tile, each tagged with that tile's index. With a single monitor nothing is added.
        /// </summary>
        private void contextMenuOpening(object sender, CancelEventArgs e)
        {
            if (monitor.numberOfMonitors > 1)
            {
                ContextMenuStrip callingMenu = (ContextMenuStrip)sender;
                callingMenu.BackColor = System.Drawing.Color.Gray;
                callingMenu.ForeColor = System.Drawing.Color.Black;
                callingMenu.Text = "Monitor Menu";
                callingMenu.Font = new System.Drawing.Font("Arial", 10f);
                try
                {
                    int counter;
                    int menuCounter = 0;
                    for (counter = 0; counter < monitor.numberOfMonitors; counter++)
                    {
                        if (counter != Convert.ToInt32(callingMenu.Tag))
                        {
                            callingMenu.Items.Add("&Change to " + monitorsLabelArray[counter].Text);
                            callingMenu.Items[menuCounter++].Tag = monitorsLabelArray[counter].Tag;
                        }
                    }
                    // Lets the menu open now that it holds items.
                    e.Cancel = false;
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Something went wrong! Please restart the application.");
                }
            }
        }

        /// <summary>
        /// Emptying the menu on close keeps the next Opening from appending a second copy of the
        /// items.
        /// </summary>
        private void contextMenuClosing(object sender, ToolStripDropDownClosedEventArgs e)
        {
            ((ContextMenuStrip)sender).Items.Clear();
        }

        /// <summary>
        /// Maps a clicked item back to a tile by its last character, the letter after "&amp;Change
        /// to ", which relies on single-letter tile text. When no tile matches it returns index 0.
        /// </summary>
        private int findmonitor(ToolStripItem menuItem)
        {

            for (int j = 0; j < monitor.numberOfMonitors; j++)
            {


                if (monitorsLabelArray[j].Text == menuItem.Text.Last().ToString())
                    return j;
            }
            return 0;
        }

        /// <summary>
        /// Swaps the letters of the right-clicked tile (the menu's Tag) and the chosen tile. For
        /// example, tiles A, B, C with "Change to C" chosen on the first become C, B, A. Only label
        /// text changes until Apply.
        /// </summary>
        private void clickMenu(System.Object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            int senderIndex = Convert.ToInt32(((ContextMenuStrip)sender).Tag);
            int selectedMenuItemIndex = findmonitor(e.ClickedItem);
            string temp = monitorsLabelArray[senderIndex].Text;
            monitorsLabelArray[senderIndex].Text = monitorsLabelArray[selectedMenuItemIndex].Text;
            monitorsLabelArray[selectedMenuItemIndex].Text = temp;

            Utility.enableButton(applyButton);
            Utility.enableButton(undoButton);
        }

        private void applyButton_Click(object sender, EventArgs e)
        {

            // The monitor count is written as the configuration value, so any nonzero value marks
            // custom mode.
            if (!reg.setMonitorConfig(monitor.numberOfMonitors))
            {
                MessageBox.Show("Unable to set configuration");
                return;
            }
            string listOfMonit = "";
            // Each tile's letter becomes one character, '0' plus its number, so tiles C, A, B give
            // "312" and J to P give ':' to '@', as GetMonitorsfromReg reads them.
            for (int i = 0; i < monitor.numberOfMonitors; i++)
                listOfMonit += (char)('0' + Utility.TextToNumber(monitorsLabelArray[i].Text)); 
            
            if (!reg.setMonitors(listOfMonit))
            {
                MessageBox.Show("Unable to set configuration");
                return;
            }

            // The shared mode changes only after both writes succeed, so Reset Default and later
            // reloads see custom mode.
            registry.configuration = monitor.numberOfMonitors;
            Utility.disableButton(applyButton);
            Utility.disableButton(undoButton);
            Utility.disableButton(identifyButton);

            Utility.sendMessagetoMumoapp(constants.WM_CONFIG_UPDATED);

            this.Text = Properties.Resources.customString;
            if (resetDefaultButton.Enabled)
                Utility.disableButton(resetDefaultButton);
            // Tiles and buttons stay locked until the other window replies or the timer finds it
            // gone.
            topPanel.Enabled = false;
            myTimer.Interval = constants.SLEEP_TIME;
            myTimer.Start();
        }

        
        protected override void WndProc(ref Message m)
        {

            // All replies share one message id. wParam picks the kind, and for monitor data lParam
            // carries the monitor count.
            if (m.Msg == constants.WMAPP_MONITOR_CONFIG)
            {
                switch ((int)m.WParam)
                {

                    case constants.WM_MONITOR_DATA:
                        // hideMonitors runs while numberOfMonitors still holds the old count, so
                        // every tile shown before is hidden before the new count is laid out.
                        // Unsaved swaps are dropped.
                        if (monitor.numberOfMonitors != (int)m.LParam)
                        {
                            hideMonitors();
                            monitor.numberOfMonitors = (int)m.LParam;
                            addMonitorsLabels();
                            Utility.disableButton(applyButton);
                            Utility.disableButton(undoButton);
                        }
                        monitor.numberOfMonitors = (int)m.LParam;
                        break;

                    case constants.WM_MUMOAPP_RESPONSE:
                        Utility.enableButton(identifyButton);
                        topPanel.Enabled = true;

                        myTimer.Stop();

                        // Enables Apply and Undo again only if Identify disabled them. After Apply
                        // or Reset they stay off.
                        if (identifyOperation)
                        {
                            Utility.enableButton(applyButton);
                            Utility.enableButton(undoButton);
                            identifyOperation = false;
                        }


                        if (registry.configuration != monitor.DEFAULT_CONFIG)
                            Utility.enableButton(resetDefaultButton);
                        break;

                }
            }
            // Every message, handled or not, still goes on to the base form.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Tiles are hidden, not removed, so the next addMonitorsLabels can reuse them and Show the
        /// ones it lays out.
        /// </summary>
        private void hideMonitors()
        {
            for (int counter = 0; counter < monitor.numberOfMonitors; counter++)
                monitorsLabelArray[counter].Visible = false;
        }

        private void resetDefaultButton_Click(object sender, EventArgs e)
        {
            if (!reg.setMonitorConfig(monitor.DEFAULT_CONFIG))
            {
                MessageBox.Show("Unable to set configuration");
                return;
            }
            // An empty string makes setMonitors delete the stored order.
            if (!reg.setMonitors(""))
            {
                MessageBox.Show("Unable to set configuration");
                return;
            }

            this.Text = Properties.Resources.defaultString;

            // This must come before addMonitorsLabels so the tiles are lettered A, B, C instead of
            // from the registry.
            registry.configuration = monitor.DEFAULT_CONFIG;
            hideMonitors();
            addMonitorsLabels();
            Utility.disableButton(resetDefaultButton);
            Utility.disableButton(identifyButton);
            Utility.sendMessagetoMumoapp(constants.WM_CONFIG_UPDATED);
            topPanel.Enabled = false;
            if (applyButton.Enabled)
            {
                Utility.disableButton(applyButton);
                Utility.disableButton(undoButton);
            }
            myTimer.Interval = constants.SLEEP_TIME;
            myTimer.Start();
        }

        private void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            // While the app's window exists the timer keeps ticking every SLEEP_TIME. A missing
            // window stops it with a message and unlocks the window as a response would.
            if (Utility.FindWindow("MUMOAPPGUI", "mumoapp_gui") == IntPtr.Zero)
            {
                myTimer.Stop();
                MessageBox.Show("couldn't find the process");
                Utility.enableButton(identifyButton);
                topPanel.Enabled = true;
                // This is the same unlocking that a WM_MUMOAPP_RESPONSE reply does in WndProc.
                if (identifyOperation)
                {
                    Utility.enableButton(applyButton);
                    Utility.enableButton(undoButton);
                    identifyOperation = false;
                }
                if (registry.configuration != monitor.DEFAULT_CONFIG)
                    Utility.enableButton(resetDefaultButton);
            }
            else
                myTimer.Interval = constants.SLEEP_TIME;
        }

        /// <summary>
        /// Asks the other window to identify the monitors. identifyOperation records whether Apply
        /// was enabled, so the unlock path can restore it together with Undo.
        /// </summary>
        private void identifyButton_Click(object sender, EventArgs e)
        {
            Utility.disableButton(identifyButton);

            if (applyButton.Enabled)
            {
                identifyOperation = true;
                Utility.disableButton(applyButton);
                Utility.disableButton(undoButton);
            }

            if (resetDefaultButton.Enabled)
                Utility.disableButton(resetDefaultButton);

            topPanel.Enabled = false;

            Utility.sendMessagetoMumoapp(constants.WM_IDENTIFY_MONITORS);
            myTimer.Interval = constants.SLEEP_TIME;
            myTimer.Start();
        }

        /// <summary>
        /// Discards unsaved swaps by redrawing from the stored order, or as A, B, C in default
        /// mode.
        /// </summary>
        private void undoButton_Click(object sender, EventArgs e)
        {
            hideMonitors();
            addMonitorsLabels();
            Utility.disableButton(applyButton);
            Utility.disableButton(undoButton);

        }
    }
}
