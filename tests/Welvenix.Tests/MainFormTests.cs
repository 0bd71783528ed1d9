/*
 * Exercises the monitor-arrangement form end to end: each test seeds the registry, sets the
 * monitor count, opens MainForm and, where needed, launches the companion process, whose standard
 * output lines are kept as the commands it received. Tiles are read back as the letters of visible
 * unnamed labels in topPanel, and are changed through each tile's context menu. Asynchronous steps
 * are awaited with Pump, which runs the Windows Forms message loop until a condition holds or a
 * deadline passes. Dispose kills any companion still running and disposes the last form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using mumo_config;
using Xunit;

namespace Welvenix.Tests
{
    /// <summary>
    /// Drives MainForm as Program.Main creates it, with the companion stand-in stubs/mumoapp started
    /// as a process. Needs an X display, stubs/libuser32.so on LD_LIBRARY_PATH and a
    /// MONO_REGISTRY_PATH of its own, as the README's test command has them.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// Resolved by walking five directories up from the test binary's directory, so it depends
        /// on the build output layout.
        /// </summary>
        static readonly string companionPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/mumoapp");
        readonly registry reg = new registry();
        /// <summary>
        /// Filled on the output-reading thread and read on the test thread, so every access locks
        /// the list.
        /// </summary>
        readonly List<string> commands = new List<string>();
        Process companion;
        MainForm form;

        /// <summary>
        /// xUnit builds a fresh instance for each test, so every test starts from the default count
        /// and an empty mapping; RegistryReadsAndRemovesTheMapping shows that an empty string
        /// leaves no mapping to read.
        /// </summary>
        public MainFormTests()
        {
            reg.setMonitorConfig(monitor.DEFAULT_CONFIG);
            reg.setMonitors("");
        }

        public void Dispose()
        {
            if (companion != null && !companion.HasExited)
            {
                companion.Kill();
                companion.WaitForExit();
            }
            form?.Dispose();
        }

        void Store(int count, string monitors)
        {
            reg.setMonitorConfig(count);
            reg.setMonitors(monitors);
        }

        /// <summary>
        /// The static count is set before the form is constructed, and the tests expect the form to
        /// show that many tiles, e.g. Start(3) gives ABC.
        /// </summary>
        void Start(int monitors)
        {
            monitor.numberOfMonitors = monitors;
            form = new MainForm();
            form.Show();
        }

        void StartCompanion(int monitors)
        {
            // The monitor count is the only argument, and standard output is redirected so each
            // line the companion writes becomes an entry in commands.
            companion = new Process { StartInfo = new ProcessStartInfo(companionPath, monitors.ToString()) { UseShellExecute = false, RedirectStandardOutput = true } };
            // A null Data marks the end of the stream and is skipped.
            companion.OutputDataReceived += (s, e) => { lock (commands) if (e.Data != null) commands.Add(e.Data); };
            companion.Start();
            companion.BeginOutputReadLine();
            // Fails the test unless a window with this class and title appears within Pump's
            // default five seconds.
            Assert.True(Pump(() => Utility.FindWindow("MUMOAPPGUI", "mumoapp_gui") != IntPtr.Zero));
        }

        /// <summary>
        /// Polls done every 10 ms while DoEvents runs pending messages, timers and handlers on this
        /// thread. done is checked before the deadline, so a condition that is already true returns
        /// true at once; otherwise the result is false once milliseconds have passed.
        /// </summary>
        static bool Pump(Func<bool> done, int milliseconds = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                    return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        bool Reported(string command)
        {
            lock (commands)
                return commands.Contains(command);
        }

        /// <summary>
        /// Searches nested controls and takes the first match; a missing name throws
        /// IndexOutOfRangeException.
        /// </summary>
        Control Find(string name) => form.Controls.Find(name, true)[0];

        void Click(string button) => ((Button)Find(button)).PerformClick();

        /// <summary>
        /// Named labels in topPanel are skipped so only tiles count, and sorting by Top then Left
        /// reads the grid row by row.
        /// </summary>
        List<Label> TileLabels() => Find("topPanel").Controls.OfType<Label>().Where(l => l.Visible && l.Name == "")
                                        .OrderBy(l => l.Top).ThenBy(l => l.Left).ToList();

        string Tiles() => string.Concat(TileLabels().Select(l => l.Text));

        /// <summary>
        /// Opens the tile's right-click menu and chooses "Change to" the letter, as a click on that item
        /// does. Returns the letters the menu offered.
        /// </summary>
        string Swap(int tile, char letter)
        {
            Label label = TileLabels()[tile];
            ContextMenuStrip menu = label.ContextMenuStrip;
            menu.Show(label, Point.Empty);
            // Each item's text ends in its letter. For tiles ADCBE, tile 1 is D and its menu
            // offers ACBE, the other letters in tile order.
            string offered = string.Concat(menu.Items.Cast<ToolStripItem>().Select(i => i.Text.Last()));
            ToolStripItem item = menu.Items.Cast<ToolStripItem>().First(i => i.Text.Last() == letter);
            // Raises the strip's ItemClicked through the protected OnItemClicked, reached by
            // reflection, as a user's click on the item would.
            typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(menu, new object[] { new ToolStripItemClickedEventArgs(item) });
            menu.Close();
            return offered;
        }

        [Fact]
        public void StartShowsDefaultOrStoredTiles()
        {
            Start(3);
            Assert.Equal("ABC", Tiles());
            Assert.Equal(Properties.Resources.defaultString, form.Text);
            Assert.False(Find("resetDefaultButton").Enabled);
            Assert.True(Find("identifyButton").Enabled);
            Assert.False(Find("applyButton").Enabled);
            Assert.False(Find("undoButton").Enabled);
            // Disposed here so the next Start builds a fresh form; Dispose handles the last form
            // only.
            form.Dispose();

            Store(3, "312");
            Start(3);
            Assert.Equal("CAB", Tiles());
            Assert.Equal(Properties.Resources.customString, form.Text);
            Assert.True(Find("resetDefaultButton").Enabled);
            form.Dispose();

            // A mapping stored for more monitors keeps only the numbers that fit.
            Store(5, "14325");
            Start(3);
            // Of 1, 4, 3, 2, 5 only 1, 3 and 2 fit three monitors, giving A, C, B.
            Assert.Equal("ACB", Tiles());
        }

        [Fact]
        public void RegistryReadsAndRemovesTheMapping()
        {
            Assert.Null(reg.GetMonitorsfromReg());
            Assert.True(reg.setMonitors("312"));
            Assert.Equal(new byte[] { 3, 1, 2 }, reg.GetMonitorsfromReg());
            Assert.True(reg.setMonitors(""));
            Assert.Null(reg.GetMonitorsfromReg());
            // The private registryKey field names the key, so the whole tree can be removed from
            // LocalMachine; a missing key must also read as null.
            Registry.LocalMachine.DeleteSubKeyTree((string)typeof(registry).GetField("registryKey", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(reg));
            Assert.Null(reg.GetMonitorsfromReg());
        }

        [Fact]
        public void ApplyStoresTheTilesAndWaitsForTheCompanion()
        {
            Start(3);
            StartCompanion(3);
            // Tile 0 takes C and the displaced A moves to C's old place, giving CBA, which Apply
            // stores as 3, 2, 1.
            Swap(0, 'C');
            Click("applyButton");
            // The panel stays disabled until the companion has answered; the wait below requires
            // both the re-enabled panel and WM_CONFIG_UPDATED in its output.
            Assert.False(Find("topPanel").Enabled);
            Assert.Equal(3, reg.getMonitorConfig());
            Assert.Equal(new byte[] { 3, 2, 1 }, reg.GetMonitorsfromReg());

            Assert.True(Pump(() => Find("topPanel").Enabled && Reported("WM_CONFIG_UPDATED")));
            Assert.Equal(Properties.Resources.customString, form.Text);
            Assert.True(Find("resetDefaultButton").Enabled);
            Assert.False(Find("applyButton").Enabled);
        }

        [Fact]
        public void ResetDefaultRemovesTheMapping()
        {
            Store(3, "312");
            Start(3);
            StartCompanion(3);
            Click("resetDefaultButton");
            // Reset writes the default count, clears the mapping and redraws ABC before the
            // companion answers.
            Assert.False(Find("topPanel").Enabled);
            Assert.Equal(monitor.DEFAULT_CONFIG, reg.getMonitorConfig());
            Assert.Null(reg.GetMonitorsfromReg());
            Assert.Equal("ABC", Tiles());

            Assert.True(Pump(() => Find("topPanel").Enabled && Reported("WM_CONFIG_UPDATED")));
            Assert.Equal(Properties.Resources.defaultString, form.Text);
            Assert.False(Find("resetDefaultButton").Enabled);
        }

        [Fact]
        public void IdentifyKeepsUnappliedSwaps()
        {
            Start(3);
            StartCompanion(3);
            Swap(1, 'C');
            // Apply and Undo are disabled while identifying, yet the unapplied swap survives:
            // after WM_IDENTIFY_MONITORS the tiles still read ACB and both buttons return.
            Click("identifyButton");
            Assert.False(Find("applyButton").Enabled);
            Assert.False(Find("undoButton").Enabled);
            Assert.False(Find("topPanel").Enabled);

            Assert.True(Pump(() => Find("topPanel").Enabled && Reported("WM_IDENTIFY_MONITORS")));
            Assert.True(Find("applyButton").Enabled);
            Assert.True(Find("undoButton").Enabled);
            Assert.Equal("ACB", Tiles());
        }

        [Fact]
        public void CompanionSetsTheMonitorCount()
        {
            Start(3);
            // The form opens with three tiles, but the companion is started with ten, and the test
            // expects the form to rebuild to ten.
            StartCompanion(10);
            Assert.True(Pump(() => Tiles().Length == 10));
            Assert.Equal("ABCDEFGHIJ", Tiles());
            List<Label> tiles = TileLabels();
            // Tiles 0 and 8 share a column and two tiles lie below the first row, so the grid
            // holds eight in the first row and two in the second.
            Assert.Equal(tiles[0].Left, tiles[8].Left);
            Assert.Equal(2, tiles.Count(l => l.Top > tiles[0].Top));
        }

        [Fact]
        public void LostCompanionStopsTheTimerWithAMessage()
        {
            Start(3);
            StartCompanion(3);
            // The companion takes the command, then goes away without answering.
            Process.Start("kill", "-STOP " + companion.Id).WaitForExit();
            // SIGSTOP freezes the companion, so it cannot answer the identify command before it is
            // killed.
            Click("identifyButton");
            companion.Kill();
            companion.WaitForExit();

            // A MessageBox is modal: this timer ticks inside its loop, reads its text and closes it.
            List<string> messages = new List<string>();
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // The modal box's non-empty private string fields are taken as its text.
                    messages.AddRange(box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                        .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)).Where(t => t != null && t != ""));
                    box.Close();
                }
            };
            closer.Start();
            // The first box must appear within SLEEP_TIME plus two seconds.
            Assert.True(Pump(() => messages.Count > 0, constants.SLEEP_TIME + 2000));
            Pump(() => false, 1000);
            int shown = messages.Count;
            // After a one-second settle, the count must stay unchanged for SLEEP_TIME plus half a
            // second, showing the message is not repeated on later ticks.
            Pump(() => false, constants.SLEEP_TIME + 500);
            closer.Stop();
            Assert.Equal(shown, messages.Count);
            Assert.All(messages, m => Assert.Equal("couldn't find the process", m));
            // After the message the panel and Identify are usable again.
            Assert.True(Find("topPanel").Enabled);
            Assert.True(Find("identifyButton").Enabled);
        }

        [Fact]
        public void MenuOfAStoredMappingSwapsTwoTiles()
        {
            Store(5, "14325");
            Start(5);
            // The stored 1, 4, 3, 2, 5 shows as ADCBE.
            Assert.Equal("ADCBE", Tiles());
            Assert.Equal("ACBE", Swap(1, 'A'));
            // Swapping D at tile 1 for A moves D to A's old place at tile 0.
            Assert.Equal("DACBE", Tiles());
            Assert.True(Find("applyButton").Enabled);
            Assert.True(Find("undoButton").Enabled);
        }

        [Fact]
        public void UndoRestoresTheAppliedMappingOfTwelve()
        {
            Start(12);
            StartCompanion(12);
            // Swapping tile 0 to L and applying gives LBCDEFGHIJKA, which becomes the mapping Undo
            // returns to.
            Swap(0, 'L');
            Click("applyButton");
            Assert.True(Pump(() => Find("topPanel").Enabled));
            Swap(1, 'C');
            Assert.Equal("LCBDEFGHIJKA", Tiles());
            // Undo reverts only the unapplied swap of tile 1 to C, not to the default order, and
            // then disables Apply and itself.
            Click("undoButton");
            Assert.Equal("LBCDEFGHIJKA", Tiles());
            Assert.False(Find("applyButton").Enabled);
            Assert.False(Find("undoButton").Enabled);
        }
    }
}
