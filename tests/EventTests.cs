using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DeviceStandIn;
using ID5000_CONFIG;
using Xunit;
using ZedGraph;
using static Tests.Harness;

namespace Tests
{
    /// <summary>
    /// The Read Only tab's live plot and the Events tab's jobs P10 to P13, through Form1 against
    /// the device stand-in.
    /// </summary>
    public class EventTests
    {
        /// <summary>
        /// Connects, puts the password in its box, clicks the event read and waits until the read
        /// worker is done and no box is open, so the list is complete on return. A read that shows
        /// a message box makes the Idle wait time out after 20 seconds.
        /// </summary>
        static Form1 EventsRead(Device device, string password = "")
        {
            Form1 form = Connected("tpEvents");
            Ui(() => Field<TextBox>(form, "textBox_Password").Text = password);
            Click(form, "tpEvents", "btnReadEventDate");
            Idle(form);
            return form;
        }

        /// <summary>
        /// Flattens the event list to text, one array per row in display order. Index 0 is the
        /// event number and index 1 the date, as the tests read them.
        /// </summary>
        static string[][] Items(Form1 form)
        {
            return Ui(() => Field<ListView>(form, "eventListView").Items.Cast<ListViewItem>()
                .Select(item => item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray());
        }

        /// <summary>
        /// Selects rows by display index without clearing earlier selections. The list is newest
        /// first, so Select(form, 0, 1) picks events 3 and 2 of the three stored.
        /// </summary>
        static void Select(Form1 form, params int[] indices)
        {
            Ui(() => { foreach (int i in indices) Field<ListView>(form, "eventListView").Items[i].Selected = true; });
        }

        /// <summary>
        /// Returns the points of the labelled curve on the form's private graph control, so plotted
        /// Y values can be compared with the device's numbers.
        /// </summary>
        static PointPairList Curve(Form graph, string label)
        {
            return Ui(() => (PointPairList)Field<ZedGraphControl>(graph, "zedGraphControl1").GraphPane.CurveList[label].Points);
        }

        [Fact]
        public void Live_plot_draws_the_polled_values_until_paused_or_closed()
        {
            Device device = NewDevice();
            Form1 form = Connected("tpRO");
            Click(form, "tpRO", "button_LiveView");
            Idle(form);
            // The live view form is fetched from Form1's field only after Idle, so it exists by
            // then. WaitFor then allows time for three AN points to be drawn.
            LiveView view = Field<LiveView>(form, "liveViewForm");
            WaitFor(() => Curve(view, "AN").Count >= 3, "live values");
            PointPairList an = Curve(view, "AN"), av = Curve(view, "AV"), dl = Curve(view, "DL");
            // A fresh device's AN lies between 950 and 1050, and DL is plotted as AV minus AN
            // point by point (AV 1100 with AN 1000 would give DL 100). HL and LL are flat at 600
            // and 300.
            Assert.InRange(an[0].Y, 950, 1050);
            Assert.Equal(av[1].Y - an[1].Y, dl[1].Y);
            Assert.Equal(600, Curve(view, "HL")[0].Y);
            Assert.Equal(300, Curve(view, "LL")[0].Y);

            // Do returns at once, so the Read click and Idle that follow also make sure the pause
            // has been handled before Running is read. A pause that let polls through would grow
            // the AN count during the 1.2 second sleep.
            Do(() => Field<Button>(view, "button_Run").PerformClick());
            Click(form, "tpRO", "btnROReadSelected");
            Idle(form);
            Assert.False(Ui(() => view.Running));
            int paused = Curve(view, "AN").Count;
            System.Threading.Thread.Sleep(1200);
            Assert.Equal(paused, Curve(view, "AN").Count);
            Do(() => Field<Button>(view, "button_Run").PerformClick());
            WaitFor(() => Curve(view, "AN").Count > paused, "polling to resume");

            // With Poll on as well, the device goes silent as the worker starts its next poll: the
            // worker's failed read stops the poll on the UI thread, which owns the Poll button.
            Click(form, "tpRO", "btnPoll");
            Idle(form);
            Button poll = Field<Button>(form, "btnPoll");
            bool offThread = false;
            BackgroundWorker worker = Field<BackgroundWorker>(form, "bgwLiveView");
            // A delegate bound to this form's private DoWork handler, so it can be taken off the
            // worker and put back behind the silencing handler.
            var read = (DoWorkEventHandler)Delegate.CreateDelegate(typeof(DoWorkEventHandler), form, typeof(Form1).GetMethod("bgwLiveView_DoWork", BindingFlags.Instance | BindingFlags.NonPublic));
            DoWorkEventHandler silence = null;
            // Runs once: it unsubscribes itself, then sets holding register 18 to 9, after which
            // the read that follows in the same DoWork is expected to fail.
            silence = (sender, e) => { worker.DoWork -= silence; device.Holding[18] = 9; };
            // Handlers of an event run in the order they were added. Removing read and adding
            // silence before it therefore makes silence run first in the next DoWork. The
            // TextChanged hook records whether the Poll button's text ever changes off the UI
            // thread.
            Ui(() => { poll.TextChanged += (sender, e) => offThread |= poll.InvokeRequired; worker.DoWork -= read; worker.DoWork += silence; worker.DoWork += read; });
            WaitFor(() => Ui(() => Dialogs().Length > 0), "the failed read's message");
            // Restored before the box is answered, so reads made after it get replies again.
            device.Holding[18] = 1;
            Assert.Equal("Error: TIMEOUT", Answer());
            Idle(form);
            // The failed read must have stopped the poll: the button reads Poll again, no text
            // change came off the UI thread, and the poll timer is off.
            Assert.Equal("Poll", Ui(() => poll.Text));
            Assert.False(offThread);
            Assert.False(Ui(() => Field<Timer>(form, "PollTimer").Enabled));

            // Closing the live view must clear Form1's reference to it and stop its poll timer. A
            // new Live View click then opens a fresh one.
            Ui(() => view.Close());
            Assert.Null(Field<LiveView>(form, "liveViewForm"));
            Assert.False(Ui(() => Field<Timer>(form, "liveViewPollTimer").Enabled));
            Click(form, "tpRO", "button_LiveView");
            Idle(form);
            Assert.NotNull(Field<LiveView>(form, "liveViewForm"));
            Close(form);
        }

        [Fact]
        public void Read_lists_the_events_newest_first_with_Unknown_for_no_time_stamp()
        {
            Device device = NewDevice();
            // With password ABC the three stored events come back newest first, with the date in
            // the local long date format. Event 2 has no time stamp, so both its date and time
            // columns read Unknown. The password box is then expected to hold 123.
            Form1 form = EventsRead(device, "ABC");
            string[][] items = Items(form);
            Assert.Equal(new[] { "3", "2", "1" }, items.Select(item => item[0]));
            Assert.Equal(new DateTime(2025, 1, 20, 8, 30, 0).ToLongDateString(), items[0][1]);
            Assert.Equal(new[] { "2", "Unknown", "Unknown" }, items[1]);
            Assert.Equal("123", Ui(() => Field<TextBox>(form, "textBox_Password").Text));
            Close(form);

            // The same device read with OEL gives 99 rows, numbered 99 down to 1. The first row
            // holds only its number and No Event Data.
            form = EventsRead(device, "OEL");
            items = Items(form);
            Assert.Equal(99, items.Length);
            Assert.Equal(new[] { "99", "No Event Data" }, items[0]);
            Assert.Equal("1", items[98][0]);
            Close(form);

            // With no stored events the read shows an information box instead of filling the list.
            // Connected is used rather than EventsRead because its Idle would wait in vain for
            // that box to close.
            device.Events.Clear();
            form = Connected("tpEvents");
            Click(form, "tpEvents", "btnReadEventDate");
            Assert.Equal("Information: No Events Available", Answer());
            Close(form);
        }

        [Fact]
        public void Save_selected_writes_one_CSV_per_event_with_its_settings_and_104_samples()
        {
            Device device = NewDevice();
            // Setting XDG_DESKTOP_DIR moves the desktop folder to this emptied temp directory, so
            // no file from an earlier run can satisfy the checks.
            string desktop = Path.Combine(Path.GetTempPath(), "id5001p-desktop");
            if (Directory.Exists(desktop)) Directory.Delete(desktop, true);
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            Form1 form = EventsRead(device);
            // Rows 0 and 1 are events 3 and 2. Each gets its own file, named from its time stamp,
            // model, serial number and event number.
            Select(form, 0, 1);
            Click(form, "tpEvents", "btnReadEventData");
            Idle(form);

            string folder = Path.Combine(desktop, "ID5001P Config Outputs", "ID5001P Event Data Logs");
            Assert.True(File.Exists(Path.Combine(folder, "000101 000000 ID5001P SN12345 Event 2 Data Log.csv")));
            // The header gives model, serial number and firmware, then the event number with its
            // date as dd/MM/yyyy and its time. The HT, LT and CLL settings lines come later in the
            // file.
            string[] lines = File.ReadAllLines(Path.Combine(folder, "250120 083000 ID5001P SN12345 Event 3 Data Log.csv"));
            Assert.Equal(new[] { "Model No:,ID5001P", "Serial No:,12345", "FW Ver:,C03", "", "Event No:,3", "Event Date:,20/01/2025", "Event Time:,08:30:00" }, lines.Take(7));
            Assert.Contains("HT:,500", lines);
            Assert.Contains("LT:,250", lines);
            Assert.Contains("CLL:,4.0", lines);
            // Sample rows follow the Relative Event Time header line. There are 104 of them, timed
            // -50.0 to 01.5 in steps of 0.5 (-50 + 0.5 × 103 = 1.5). Each holds HT, LT, AN, AV,
            // PIB and AV minus AN.
            string[][] samples = lines.SkipWhile(line => !line.StartsWith("Relative Event Time")).Skip(1).Select(line => line.Split(',')).ToArray();
            Assert.Equal(104, samples.Length);
            Assert.Equal("-50.0", samples[0][0]);
            Assert.Equal("01.5", samples[103][0]);
            // Events[2] is event 3: stored third, listed first.
            StoredEvent stored = device.Events[2];
            for (int k = 0; k < 104; k++)
            {
                Assert.Equal(new[] { "500", "250", stored.AN[k].ToString(), stored.AV[k].ToString(), stored.PIB[k].ToString(), (stored.AV[k] - stored.AN[k]).ToString() }, samples[k].Skip(1));
            }
            Close(form);

            // After a read with OEL, the password box is cleared. Saving event 99 then gives an
            // error box, and the list is expected to be empty afterwards.
            form = EventsRead(device, "OEL");
            Ui(() => Field<TextBox>(form, "textBox_Password").Text = "");
            Select(form, 0);
            Click(form, "tpEvents", "btnReadEventData");
            Assert.Equal("Error: Invalid event number 99", Answer());
            Idle(form);
            Assert.Empty(Items(form));
            Close(form);
        }

        [Fact]
        public void Plot_selected_opens_one_viewer_per_event_with_its_samples_and_thresholds()
        {
            Device device = NewDevice();
            Form1 form = EventsRead(device);
            Select(form, 0, 1);
            Click(form, "tpEvents", "button_PlotEventData");
            Idle(form);
            EventViewer[] viewers = null;
            // The two viewers open without Form1 waiting for them, so the test polls
            // Application.OpenForms until both exist and tells them apart by title.
            WaitFor(() => (viewers = Ui(() => Application.OpenForms.OfType<EventViewer>().ToArray())).Length == 2, "two event viewers");
            EventViewer viewer = viewers.Single(v => Ui(() => v.Text).StartsWith("Event 3 "));
            Assert.Contains("SN12345", Ui(() => viewer.Text));
            // Its graph must serve the UI thread, which shows and paints it.
            Assert.False(Ui(() => Field<ZedGraphControl>(viewer, "zedGraphControl1").InvokeRequired));
            // The X of sample k is -50 + 0.5k, so k = 0 sits at -50 and k = 103 at 1.5. Looking
            // each sample up by X with Single also fails if an X appears twice.
            PointPairList an = Curve(viewer, "AN");
            Assert.Equal(104, an.Count);
            StoredEvent stored = device.Events[2];
            for (int k = 0; k < 104; k++)
            {
                PointPair sample = an.Single(p => p.X == -50 + 0.5 * k);
                Assert.Equal(stored.AN[k], sample.Y);
            }
            Assert.Equal(stored.PIB[103], Curve(viewer, "PIB").Single(p => p.X == 1.5).Y);
            // The threshold lines carry the event's own HT and LT, 500 and 250 as in the saved
            // CSV, not the 600 and 300 the live plot shows.
            Assert.Equal(500, Curve(viewer, "HL")[0].Y);
            Assert.Equal(250, Curve(viewer, "LL")[0].Y);
            Assert.Equal(104, Curve(viewers.Single(v => v != viewer), "AV").Count);
            // Viewers are closed here as well, since Harness.Close only closes the form and the
            // forms it owns.
            foreach (EventViewer v in viewers) Ui(() => v.Close());
            Close(form);
        }

        [Fact]
        public void Erase_all_asks_first_then_empties_the_device_and_the_list()
        {
            Device device = NewDevice();
            Form1 form = EventsRead(device);
            Click(form, "tpEvents", "btnClearEventStore");
            // Erase asks first. Answering No must leave both the three listed events and the
            // device's three stored ones.
            Assert.StartsWith("Warning: ALL events will be permanently erased", Answer("No"));
            Idle(form);
            Assert.Equal(3, Items(form).Length);
            Assert.Equal(3, device.Events.Count);

            Click(form, "tpEvents", "btnClearEventStore");
            // Answering Yes empties both the device store and the list, after which a read reports
            // no events.
            Answer("Yes");
            Idle(form);
            Assert.Empty(Items(form));
            Assert.Empty(device.Events);
            Click(form, "tpEvents", "btnReadEventDate");
            Assert.Equal("Information: No Events Available", Answer());
            Close(form);
        }
    }
}
