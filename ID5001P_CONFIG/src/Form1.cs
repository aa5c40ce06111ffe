/*
 * Configures and reads a Modbus serial device from a tabbed Windows Forms window, with all traffic
 * going through the shared `mb` object. The Read/Write tab works on holding registers, the Read
 * Only tab on input registers and one coil, and the Booleans tab on coils. Most handlers first
 * refuse reads at broadcast address 0, then pause live-view polling, confirm the device by reading
 * input register 14, and resume polling when done. Event downloads run on BackgroundWorkers: each
 * selects an event through holding register 38 and a data window through register 39, reads input
 * registers 16 and 26, and reports progress to the status strip. A shared completion handler then
 * re-enables the buttons. Live data is polled every 500 ms by a timer and a worker, and each
 * result is raised through the static LiveDataReceived event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.IO.Ports;
using System.Windows.Forms;
using System.IO;
using ID5001P_CONFIG.Properties;
using System.Threading;

namespace ID5000_CONFIG
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// This text appears in message boxes, in the CSV header and in the event-log folder and
        /// file names, so changing it also changes where event logs are written on the desktop.
        /// </summary>
        public static readonly string MODEL = "ID5001P";
        /// <summary>
        /// Compared with the password box by the three event handlers. A match, together with
        /// firmware of at least C00, raises the event limit to 99 in place of the count the device
        /// reports.
        /// </summary>
        public static readonly string PASSWORD = "OEL";

        public struct sDataRow
        {
            public bool Selected;
            public string Desc;
            public int value;
            public sDataRow(bool s, string str, int v)
            {
                Selected = s;
                Desc = str;
                value = v;
            }
        }

        /// <summary>
        /// Static, so subscribers are not tied to one Form1 instance and must remove their own
        /// handlers. It is raised once for each finished live-view poll, carrying the EventData
        /// that the poll gathered.
        /// </summary>
        public static event EventHandler<EventEventArgs> LiveDataReceived;

        /// <summary>
        /// Called from the live-view worker's RunWorkerCompleted handler, which runs on the UI
        /// thread.
        /// </summary>
        private static void OnLiveDataReceived(EventEventArgs e)
        {
            var handler = LiveDataReceived;
            if (handler != null)
            {
                // Target is the target of the last delegate in the invocation list. When that
                // target is a Control, the whole event is run through that control's Invoke with a
                // null sender and the event args. Otherwise the handlers are called directly, also
                // with a null sender, because the event is static.
                if (LiveDataReceived.Target is Control)
                {
                    Control target = LiveDataReceived.Target as Control;
                    target.Invoke(LiveDataReceived, new object[] { null, e });
                }
                else
                {
                    handler(null, e);
                }
            }
        }

        /// <summary>
        /// Non-null only while a live-view window is open. The Plot button sets it and the window's
        /// FormClosed handler clears it, so at most one window exists at a time.
        /// </summary>
        private LiveView liveViewForm;
        /// <summary>
        /// Every handler and worker uses this one connection. For that reason, handlers stop
        /// live-view polling and the event buttons check IsBusy on all three event workers before
        /// they start new traffic.
        /// </summary>
        private modbus mb = new modbus();
        /// <summary>
        /// Separate from the designer's PollTimer. This timer drives live-view polls, while
        /// PollTimer drives the Read Only tab's Poll button. Both fire every 500 ms.
        /// </summary>
        private System.Windows.Forms.Timer liveViewPollTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Each worker moves long Modbus sequences off the UI thread. The three event workers share
        /// progress and completion handlers, which are wired in the constructor.
        /// </summary>
        private BackgroundWorker bgwLiveView = new BackgroundWorker();
        private BackgroundWorker bgwReadEvents = new BackgroundWorker();
        private BackgroundWorker bgwSaveEventData = new BackgroundWorker();
        private BackgroundWorker bgwPlotEventData = new BackgroundWorker();

        // Read Holding Reg
        const byte READ_COILS = 0x01;
        /// <summary>
        /// Function codes from the Modbus standard: 0x01 reads coils, 0x03 reads holding registers,
        /// 0x04 reads input registers and 0x10 writes multiple holding registers.
        /// </summary>
        const byte READ_HOLDING = 0x03; // Read multiple holding registers
        const byte READ_INPUT = 0x04;   // Read multiple input registers
        const byte WRITE_COIL = 0x05;
        const byte WRITE_MULTIPLE = 0x10; // Write multiple holding registers

        /// <summary>
        /// Eight input registers hold four 32-bit values (AN, AV, DL, PIB), each split over two
        /// registers with the high word first.
        /// </summary>
        const int NBR_EVENTS_INPUT_REGISTERS = 8;
        /// <summary>
        /// Grid rows 0..19 map one-to-one to holding registers 0..19. Rows 20..25 map to registers
        /// 32..37, which hold year, month, day, hour, minute and second.
        /// </summary>
        const int NBR_NON_VOLATILE_HOLDING_REGISTERS = 20;
        const int NBR_VOLATILE_HOLDING_REGISTERS = 6;
        const int OFFSET_TO_VOLATILE_HOLDING_REGISTERS = 32;
        /// <summary>
        /// Writing an event number here chooses which stored event the input registers at 16 and 26
        /// describe. Holding register 39, written by SetOffset, chooses the window within that
        /// event.
        /// </summary>
        const int OFFSET_TO_SET_EVENT_REGISTER = 38;
        /// <summary>
        /// Coils 0..7 back the eight visible state rows of the Booleans grid.
        /// </summary>
        const int NBR_READABLE_BOOLEAN_REGS = 8;
        /// <summary>
        /// Coil addresses for commands that act once. The Booleans tab writes 16, 17 and 20, and
        /// the Erase All button writes 18, each with 0xFF00.
        /// </summary>
        const int RESET_DETECT_PARMS = 16;
        const int RESET_OUTPUT_PARAMS = 17;
        const int RESET_EVENT_STORE_REG = 18;
        const int PIG_DETECT_RESET = 20;

        /// <summary>
        /// Input registers 16..21 return the year, month, day, hour, minute and second of the event
        /// selected in holding register 38.
        /// </summary>
        const ushort DATE_TIME_REG_BASE = 16; // register base 0 for all Input Registers
        /// <summary>
        /// A 16-register window whose content depends on the offset in holding register 39. Offset
        /// 4 returns the event's configuration header, and offsets 20 and up return sample data.
        /// </summary>
        const ushort EVENT_REG_BASE = 26; // register base 0 for all Input Registers

        /// <summary>
        /// Row indexes of dataGridViewRO. They must match the order in which the constructor adds
        /// the rows, because btnROReadSelected switches on them.
        /// </summary>
        const int AN_ROW = 0;
        const int AV_ROW = 1;
        const int DL_ROW = 2;
        const int PIB_ROW = 3;
        const int FWTYPE_ROW = 4;
        const int SN_ROW = 5;
        const int FWVER_ROW = 6;
        const int VBAT_ROW = 7;
        const int TEMPERATURE_ROW = 8;
        const int PIG_DETECTED_ROW = 9;

        /// <summary>
        /// Live-view Running state saved by LiveViewStop and restored by LiveViewResume. It holds a
        /// single value, so each Stop must be followed by its Resume before the next Stop, or the
        /// saved state is lost.
        /// </summary>
        bool tempLiveViewRunning = false;
        string nl = Environment.NewLine;

        string[] HoldRegName =
        {
            "UF",       //00
            "LF",       //01
            "NA",       //02
            "ANT",      //03
            "AVT",      //04
            "HG",       //05
            "DT",       //06
            "ODH",      //07
            "ODM",      //08
            "ODS",      //09
            "HL",       //10
            "LL",       //11
            "SG",       //12
            "ANO",      //13
            "SP1",      //14
            "SP2",      //15
            "SYR",      //16
            "SMO",      //17
            "SDY",      //18
            "SHR",      //19
            "SMI",      //20
            "SSE",      //21
            "SEN",      //22
            "SEI"       //23
        };

        string[] InputRegName =
        {
            "AN",       //00
            "",       //01
            "AV",       //02
            "",       //03
            "DL",       //04
            "",       //05
            "PIB",     //06
            "",       //07
            "NEVENTS",  //08
            "SPARE1",   //09
            "SPARE2",   //10
            "SPARE3",   //11
            "SPARE4",   //12
            "SPARE5",   //13
            "FWTYPE",   //14
            "FWREV",    //15
            "EVNTYR",   //16
            "EVNTYR",   //17
            "EVNTMO",   //18
            "EVNTDY",   //19
            "EVNTHR",   //20
            "EVNTMI",   //21
            "EVNTSE",   //22
            "TEMPR",    //23
            "SPARE6",   //24
            "SPARE7",   //25
            "SPARE8",   //26
            "EVENT0",   //27
            "EVENT1",   //28
            "EVENT2",   //29
            "EVENT3",   //30
            "EVENT4",   //31
            "EVENT5",   //32
            "EVENT6",   //33
            "EVENT7",   //34
            "EVENT8",   //35
            "EVENT9",   //36
            "EVENT10",  //37
            "EVENT11",  //38
            "EVENT12",  //39
            "EVENT13",  //40
            "EVENT14",  //41
            "EVENT15"   //42
        };

        public Form1()
        {
            // Must run first, because every control field used below is created here.
            InitializeComponent();

            // Double buffer to reduce flicker
            ControlExtensions.DoubleBuffered(eventListView, true);

            liveViewPollTimer.Interval = 500; // Give time to update chart between (longest) poll cycles
            liveViewPollTimer.Tick += LiveViewPollTimer_Tick;

            // The live-view worker reports no progress. Its result reaches subscribers only
            // through RunWorkerCompleted.
            bgwLiveView.DoWork += bgwLiveView_DoWork;
            bgwLiveView.RunWorkerCompleted += bgwLiveView_RunWorkerCompleted;

            // ReportProgress throws InvalidOperationException unless WorkerReportsProgress is
            // true, so all three event workers set it.
            bgwReadEvents.WorkerReportsProgress = true;
            bgwReadEvents.DoWork += bgwReadEvents_DoWork;
            bgwReadEvents.ProgressChanged += bgwReadEvents_ProgressChanged;
            // The read, save and plot workers share one completion handler, which sets the status
            // text, resumes live view and re-enables the buttons.
            bgwReadEvents.RunWorkerCompleted += EventBgwDefault_RunWorkerCompleted;

            bgwSaveEventData.WorkerReportsProgress = true;
            bgwSaveEventData.DoWork += bgwSaveEventData_DoWork;
            bgwSaveEventData.ProgressChanged += EventBgwDefault_ProgressChanged;
            bgwSaveEventData.RunWorkerCompleted += EventBgwDefault_RunWorkerCompleted;

            bgwPlotEventData.WorkerReportsProgress = true;
            bgwPlotEventData.DoWork += bgwPlotEventData_DoWork;
            bgwPlotEventData.ProgressChanged += EventBgwDefault_ProgressChanged;
            bgwPlotEventData.RunWorkerCompleted += EventBgwDefault_RunWorkerCompleted;

            // Fills the port and baud boxes before any connect attempt. btnConnect reads both
            // boxes.
            LoadListboxes();

            // Row order is the register order: rows 0..19 become holding registers 0..19. The read
            // and write handlers index rows by position, so inserting a row here shifts every
            // register mapping.
            dataGridView1.Rows.Add(false, "Upper Frequency Bin (UF)", 0);
            dataGridView1.Rows.Add(false, "Lower Frequency Bin (LF)", 0);
            dataGridView1.Rows.Add(false, "Number Averages (NA)", 0);
            dataGridView1.Rows.Add(false, "Average Noise Time (ANT) min", 0);
            dataGridView1.Rows.Add(false, "Average Value Time (AVT) sec", 0);
            dataGridView1.Rows.Add(false, "Hardware Gain Index (HWG)", 0);
            dataGridView1.Rows.Add(false, "Delta Time (DT) sec", 0);
            dataGridView1.Rows.Add(false, "Output Delay Hrs (ODHH)", 0);
            dataGridView1.Rows.Add(false, "Output Delay Min (ODMM)", 0);
            dataGridView1.Rows.Add(false, "Output Delay Sec (ODSS)", 0);
            dataGridView1.Rows.Add(false, "High Threshold (HT)", 0);
            dataGridView1.Rows.Add(false, "Low Threshold (LT)", 0);
            dataGridView1.Rows.Add(false, "Sensor Gain (SG)", 0);
            dataGridView1.Rows.Add(false, "Average Noise Override (ANO)", 0);
            dataGridView1.Rows.Add(false, "Current Loop Listening Level (mA)", 0);
            dataGridView1.Rows.Add(false, "Current Loop Detected Level (mA)", 0);
            dataGridView1.Rows.Add(false, "LCD Contrast %", 0);
            dataGridView1.Rows.Add(false, "LCD Backlight Freq/Duty", 0);
            dataGridView1.Rows.Add(false, "MODBUS Slave Address", 0);
            dataGridView1.Rows.Add(false, "Language", 0);

            // Internal
            dataGridView1.Rows.Add(false, "System Year", 0);
            dataGridView1.Rows.Add(false, "System Month", 0);
            dataGridView1.Rows.Add(false, "System Day", 0);
            dataGridView1.Rows.Add(false, "System Hour", 0);
            dataGridView1.Rows.Add(false, "System Minutes", 0);
            dataGridView1.Rows.Add(false, "System Seconds", 0);

            // Rows 26 and 27 map to holding registers 38 and 39, the event select and the window
            // offset. They are hidden so the user cannot tick them, and Select All also leaves
            // them out.
            dataGridView1.Rows.Add(false, "Select Event Nbr", 0);
            dataGridView1.Rows[26].Visible = false;
            dataGridView1.Rows.Add(false, "Select Event Offset", 0);
            dataGridView1.Rows[27].Visible = false;

            // Each row's position must equal its *_ROW constant, because btnROReadSelected fills
            // rows by those indexes.
            dataGridViewRO.Rows.Add("Average Noise (AN)", 0);
            dataGridViewRO.Rows.Add("Average Value (AV)", 0);
            dataGridViewRO.Rows.Add("Difference Level (DL)", 0);
            dataGridViewRO.Rows.Add("Power In Band (PIB)", 0);
            dataGridViewRO.Rows.Add("Firmware Type", 0);
            // Hidden, yet reads still fill it from input register 14.
            dataGridViewRO.Rows[FWTYPE_ROW].Visible = false;
            dataGridViewRO.Rows.Add("Serial No", 0);
            dataGridViewRO.Rows.Add("Firmware Version", 0);
            dataGridViewRO.Rows.Add("Battery Voltage (V)", 0);
            dataGridViewRO.Rows.Add("Chip Temperature (°C)", 0);
            dataGridViewRO.Rows.Add("Pig Detected", 0);


            // Rows 0..7 map to coils 0..7 for both reading and writing.
            dataGridViewBools.Rows.Add(false, "Log Values To SD Card Enable", false);
            dataGridViewBools.Rows.Add(false, "Log FFT To SD Card Enable", false);
            dataGridViewBools.Rows.Add(false, "Relay Polarity Invert Enable", false);
            dataGridViewBools.Rows.Add(false, "Current Loop IF Enable", false);
            dataGridViewBools.Rows.Add(false, "Current Loop Enable", false);

            dataGridViewBools.Rows.Add(false, "High Pass Filter Enable", false);
            dataGridViewBools.Rows.Add(false, "LED Flash Enable", false);
            dataGridViewBools.Rows.Add(false, "Low Power Mode Enable", false);
            dataGridViewBools.Rows.Add(false, "Pig Detected (Read Only)", false);

            // Row 8 stays hidden. The Booleans read still fills it from coil 8, and Select All
            // unticks it after selecting.
            dataGridViewBools.Rows[8].Visible = false;

            // Rows 9..11 are commands, not states. Write Selected sends them to coils 16, 17 and
            // 20, asks for confirmation first, and unticks them afterwards.
            dataGridViewBools.Rows.Add(false, "Reset Detect Parameters", false); //Reset detect parms cmd 16
            dataGridViewBools.Rows.Add(false, "Reset Output Parameters", false); //Reset output parms cmd 17
            dataGridViewBools.Rows.Add(false, "Pig Detection Reset", false); //Pig detect reset cmd 20
            dataGridViewBools.Rows[9].DefaultCellStyle.ForeColor = Color.Red;
            dataGridViewBools.Rows[10].DefaultCellStyle.ForeColor = Color.Red;
            dataGridViewBools.Rows[11].DefaultCellStyle.ForeColor = Color.Red;

            // The save worker sets FileName and calls OpenFile without ever showing this dialog.
            saveFileDialog1.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;

            // Can not allow sorting on DataGrid SOMEHOW or else does not zero indicies when reading from Modbus [06.28.21 v3.2]
            foreach (DataGridViewColumn col in dataGridView1.Columns)
            {
                // Handlers turn a row position straight into a register or coil number. A sorted
                // view would send values to the wrong registers.
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            foreach (DataGridViewColumn col in dataGridViewRO.Columns)
            {
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            foreach (DataGridViewColumn col in dataGridViewBools.Columns)
            {
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

        }

        private void button_LiveView_Click(object sender, EventArgs e)
        {
            // The live view only reads, so broadcast address 0 is refused up front.
            if (isBroadcastAddress())
            {
                showBroadcastReadError();
            }
            else if (FirmwareTypeIsValid())
            {
                // A click while the window is already open does nothing. The window receives the
                // two getter methods and can call them later, and each call does its own Modbus
                // read.
                if(liveViewForm == null)
                {
                    liveViewForm = new LiveView(GetSerialNo, GetFirmwareVersion);
                    liveViewForm.FormClosed += LiveViewForm_FormClosed;
                    liveViewForm.Show(this);
                    // Starting the timer does not start polling by itself. Each tick first checks
                    // the window's Running flag.
                    liveViewPollTimer.Start();
                }
            }
        }

        private void LiveViewForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clearing the field lets the next Plot click open a new window. Stopping the timer
            // keeps later ticks from reading Running on a null reference.
            liveViewForm = null;
            liveViewPollTimer.Stop();
        }

        private void LiveViewPollTimer_Tick(object sender, EventArgs e)
        {
            // Skipping a tick while the worker is busy keeps at most one poll in flight. A slow
            // poll drops ticks instead of queuing them.
            if (liveViewForm.Running)
            {
                if (!bgwLiveView.IsBusy)
                    bgwLiveView.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Clears Running so no new poll starts, then pumps messages until the running poll ends.
        /// The worker calls Invoke to read the slave address, and its completion is posted to the
        /// UI thread. A plain blocking wait here would stall both and never finish.
        /// </summary>
        private void LiveViewStop()
        {
            if (liveViewForm != null)
            {
                tempLiveViewRunning = liveViewForm.Running;
                liveViewForm.Running = false;
                while (bgwLiveView.IsBusy)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
            }
        }

        /// <summary>
        /// Restores the Running value saved by the last LiveViewStop. Without a preceding Stop, it
        /// reapplies whatever value was saved earlier.
        /// </summary>
        private void LiveViewResume()
        {
            if (liveViewForm != null)
            {
                liveViewForm.Running = tempLiveViewRunning;
            }
        }

        private void LoadListboxes()
        {
            lstPorts.Items.AddRange(GenericHelperLibrary.SerialPortHelp.SerialPortHelper.PortNames);
            
            if (lstPorts.Items != null)
            {           
                // Starts on the first port, then moves to the port saved by the last successful
                // connect if that port is still listed.
                lstPorts.SelectedIndex = 0;
                for (int i = 0; i < lstPorts.Items.Count; i++)
                {
                    if (lstPorts.Items[i].ToString() == Settings.Default.PreviousPortName)
                    {
                        lstPorts.SelectedIndex = i;
                        break;
                    }
                }
            }

            string[] Speeds = { "115200", "57600", "38400", "19200", "9600" };

            foreach (string s in Speeds)
            {
                lstBaudrate.Items.Add(s);
            }
            // Index 4 is "9600". The baud box is created disabled and nothing here enables it, so
            // every connection uses 9600 baud.
            lstBaudrate.SelectedIndex = 4;
        }

        private void EnableButtons()
        {
            // Called after a confirmed connect. It mirrors DisableButtons one for one.
            btnConnect.Enabled = false;
            btnClose.Enabled = true;
            btnWriteSelected.Enabled = true;
            btnReadSelected.Enabled = true;
            btnSyncToPC.Enabled = true;
            btnROReadSelected.Enabled = true;
            btnReadEventData.Enabled = true;
            btnReadEventDate.Enabled = true;
            btnBoolReadSelected.Enabled = true; 
            btnBoolWriteSelected.Enabled = true;
            btnClearEventStore.Enabled = true;
            btnPoll.Enabled = true;
            btnBoolReadSelected.Enabled = true;
            btnBoolWriteSelected.Enabled= true;
            button_PlotEventData.Enabled = true;
            button_LiveView.Enabled = true;
        }

        private void DisableButtons()
        {
            btnConnect.Enabled = true;
            btnClose.Enabled = false;
            btnWriteSelected.Enabled = false;
            btnReadSelected.Enabled = false;
            btnSyncToPC.Enabled = false;
            btnROReadSelected.Enabled = false;
            btnReadEventData.Enabled = false;
            btnReadEventDate.Enabled = false;
            btnBoolReadSelected.Enabled = false;
            btnBoolWriteSelected.Enabled = false;
            btnClearEventStore.Enabled = false;
            btnPoll.Enabled = false;
            btnBoolReadSelected.Enabled = false;
            btnBoolWriteSelected.Enabled = false;
            button_PlotEventData.Enabled = false;
            button_LiveView.Enabled = false;
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            // The port name is the text shown, which stays when a click refills the list and
            // leaves no item chosen.
            if (mb.Open(lstPorts.Text, Convert.ToInt32(lstBaudrate.SelectedItem.ToString()), 8, Parity.None, StopBits.One))
            {
                // Opening the port succeeds even with no device attached. Only a successful
                // firmware type read counts as connected; otherwise the port is closed again and
                // the buttons stay disabled.
                if (FirmwareTypeIsValid())
                {
                    EnableButtons();
                    lstPorts.Enabled = false;
                    lblStatus.Text = "Port open";

                    // Saved so LoadListboxes can preselect this port on the next start.
                    Settings.Default.PreviousPortName = lstPorts.Text;
                    Settings.Default.Save();
                }
                else
                {
                    mb.Close();
                }
            }
            else
            {
                // Reached only when the port itself fails to open.
                DisableButtons();
                lblStatus.Text = "Port closed";
                lstPorts.Enabled = true;
                MessageBox.Show("Can't open serial port", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            mb.Close();
            lblStatus.Text = "Port closed";
            DisableButtons();
            lstPorts.Enabled = true;
            lstBaudrate.Enabled = false;
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            // Rows.Count - 8 leaves out the last eight rows. With 28 rows it ticks rows 0..19
            // only, so Write Selected cannot send the clock or the event-select registers by
            // accident.
            for (int i = 0; i < dataGridView1.Rows.Count - 8; i++)
            {
                dataGridView1.Rows[i].Cells[0].Value = true;
            }
        }

        private void btnSelectNone_Click(object sender, EventArgs e)
        {
            // Clears every row, hidden rows 26 and 27 included.
            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                dataGridView1.Rows[i].Cells[0].Value = false;
            }
        }

        private void btnReadSelected_Click(object sender, EventArgs e)
        {
            lblMBStatus.Text = "";

            if (isBroadcastAddress())
            {
                showBroadcastReadError();
            }
            else
            {
                LiveViewStop();

                // Every handler repeats this check, so a device that does not answer shows its
                // error on the firmware type read before any other traffic.
                if (FirmwareTypeIsValid() == false) { LiveViewResume(); return; }


                ushort[] riValues = new ushort[NBR_NON_VOLATILE_HOLDING_REGISTERS];
                ushort[] HoldValues = new ushort[NBR_VOLATILE_HOLDING_REGISTERS];
                // Two separate reads cover the gap in the register map: 20 registers from 0 and 6
                // registers from 32. ModBusRead has already shown an error box when it returns
                // false.
                if (!ModBusRead(READ_HOLDING, 0x00, (ushort)riValues.Length, ref riValues))
                {
                    lblMBStatus.Text = mb.modbusStatus;
                    LiveViewResume();
                    return;
                }

                if (!ModBusRead(READ_HOLDING, OFFSET_TO_VOLATILE_HOLDING_REGISTERS, NBR_VOLATILE_HOLDING_REGISTERS, ref HoldValues))
                {
                    lblMBStatus.Text = mb.modbusStatus;
                    LiveViewResume();
                    return;
                }

                // RowCount - 2 is 26, which skips hidden rows 26 and 27. Rows 0..19 come from the
                // first read and rows 20..25 from the second; for example, row 20 takes
                // HoldValues[0], the year.
                for (ushort i = 0; i < dataGridView1.RowCount - 2; i++)
                {
                    if (i < NBR_NON_VOLATILE_HOLDING_REGISTERS)
                    {
                        switch (i)
                        {
                            // Rows 14 and 15 hold a raw 16-bit value scaled to 0..24 mA. For
                            // example, 32768 * 24 / 65536 = 12.0, and 10923 gives "4.0".
                            case 14:
                            case 15:
                                dataGridView1.Rows[i].Cells[2].Value = (Convert.ToDouble(riValues[i]) * 24 / 65536).ToString("F1");
                                break;

                            default:
                                dataGridView1.Rows[i].Cells[2].Value = riValues[i];
                                break;
                        }
                    }
                    else
                    {
                        dataGridView1.Rows[i].Cells[2].Value = HoldValues[i - NBR_NON_VOLATILE_HOLDING_REGISTERS];
                    }
                }

                lblMBStatus.Text = mb.modbusStatus;
                LiveViewResume();
            }
        }

        private void btnWriteSelected_Click(object sender, EventArgs e)
        {
            // Sends one single-register write per ticked row, in row order. The first failed write
            // stops the loop; rows before it have already been written.
            LiveViewStop();

            if (FirmwareTypeIsValid() == false) { LiveViewResume(); return; }

            lblMBStatus.Text = "";

            ushort[] HoldValues = new ushort[1];

            try
            {
                ushort currentRegNum;

                for (ushort i = 0; i < dataGridView1.RowCount; i++)
                {
                    if (Convert.ToBoolean(dataGridView1.Rows[i].Cells[0].Value) == true)
                    {

                        // Rows 0..19 keep their number as the register. Higher rows shift by 12:
                        // row 20 becomes register 32, row 25 becomes 37, row 26 becomes 38 and row
                        // 27 becomes 39.
                        if (i < NBR_NON_VOLATILE_HOLDING_REGISTERS) currentRegNum = i;
                        else currentRegNum = (ushort)(i + OFFSET_TO_VOLATILE_HOLDING_REGISTERS - NBR_NON_VOLATILE_HOLDING_REGISTERS);

                        switch (currentRegNum)
                        {
                            // Inverse of the read scaling: 12.0 * 65536 / 24 = 32768.
                            // Convert.ToUInt16 rounds, so 4.0 gives 10922.67 and then 10923. A
                            // value of 24 or more gives 65536 or higher and throws
                            // OverflowException, which the catch reports.
                            case 14:
                            case 15:
                                HoldValues[0] = Convert.ToUInt16(Convert.ToDouble(dataGridView1.Rows[i].Cells[2].Value) * 65536 / 24);
                                break;

                            default:
                                HoldValues[0] = Convert.ToUInt16(dataGridView1.Rows[i].Cells[2].Value);
                                break;
                        }

                        // On failure ModBusMultiWrite has already shown the error, and the ticked
                        // rows after this one are not written.
                        if (ModBusMultiWrite(currentRegNum, 0x0001, HoldValues) != true)
                        {
                            break;
                        }
                        else
                        {
                            lblMBStatus.Text = mb.modbusStatus;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Text that will not convert to a number also ends up here. The loop stops at that
                // row, but earlier rows were already sent.
                MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            LiveViewResume();
        }

        private void btnSyncToPC_Click(object sender, EventArgs e)
        {
            LiveViewStop();

            if (FirmwareTypeIsValid() == false) { LiveViewResume(); return; }

            lblMBStatus.Text = "";

            // All six fields come from this single DateTime.Now value, so they cannot straddle a
            // minute or hour change. They go out in one six-register write to 32..37.
            DateTime date = DateTime.Now;

            ushort[] HoldValues = new ushort[NBR_VOLATILE_HOLDING_REGISTERS];

            HoldValues[0] = Convert.ToUInt16(date.Year);
            HoldValues[1] = Convert.ToUInt16(date.Month);
            HoldValues[2] = Convert.ToUInt16(date.Day);
            HoldValues[3] = Convert.ToUInt16(date.Hour);
            HoldValues[4] = Convert.ToUInt16(date.Minute);
            HoldValues[5] = Convert.ToUInt16(date.Second);

            if (ModBusMultiWrite(OFFSET_TO_VOLATILE_HOLDING_REGISTERS, NBR_VOLATILE_HOLDING_REGISTERS, HoldValues))
            {
                lblMBStatus.Text = mb.modbusStatus;
            }

            LiveViewResume();
        }

        private bool ModBusRead(byte RegType, ushort RegNumber, ushort len, ref ushort[] values)
        {
            // Reads the slave address through Invoke on every call so the worker threads can use
            // this method. Convert.ToByte throws on empty text or on numbers above 255. The device
            // fills values through the ref array.
            if (!mb.SendFc3_4(RegType, Convert.ToByte(Invoke(new Func<string>(() => txtSlaveID.Text))), RegNumber, len, ref values))
            {
                // Any failed call stops polling, so the 500 ms timer does not keep hitting a dead
                // link and stacking error boxes. The workers call this too, so the slave address
                // box, the timer and the Poll button are reached on the UI thread through Invoke.
                Invoke(new Action(() =>
                {
                    if (PollTimer.Enabled)
                    {
                        PollTimer.Enabled = false;
                        btnPoll.Text = "Poll";
                    }
                }));
                // When the call comes from a worker, this message box is shown from that worker's
                // thread.
                MessageBox.Show(mb.modbusStatus, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes one coil with Modbus function 5. By the Modbus standard, 0xFF00 turns the coil on
        /// and 0x0000 turns it off.
        /// </summary>
        private bool ModBusBoolWrite(ushort RegNumber, ushort value)
        {
            if (!mb.SendFc5(Convert.ToByte(Invoke(new Func<string>(() => txtSlaveID.Text))), RegNumber, value))
            {
                Invoke(new Action(() =>
                {
                    if (PollTimer.Enabled)
                    {
                        PollTimer.Enabled = false;
                        btnPoll.Text = "Poll";
                    }
                }));
                MessageBox.Show(mb.modbusStatus, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads a single coil. Its state is bit 0 of values[0].
        /// </summary>
        private bool ModBusSingleBoolRead(ushort RegNumber, ref byte[] values)
        {
            if (!mb.SendFc1(READ_COILS, Convert.ToByte(Invoke(new Func<string>(() => txtSlaveID.Text))), RegNumber, 1, ref values))
            {
                Invoke(new Action(() =>
                {
                    if (PollTimer.Enabled)
                    {
                        PollTimer.Enabled = false;
                        btnPoll.Text = "Poll";
                    }
                }));
                MessageBox.Show(mb.modbusStatus, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads len coils, packed eight per byte, with the lowest coil in bit 0 of the first byte.
        /// </summary>
        private bool ModBusMultipleBoolRead(ushort RegNumber, ushort len, ref byte[] values)
        {
            if (!mb.SendFc1(READ_COILS, Convert.ToByte(Invoke(new Func<string>(() => txtSlaveID.Text))), RegNumber, len, ref values))
            {
                Invoke(new Action(() =>
                {
                    if (PollTimer.Enabled)
                    {
                        PollTimer.Enabled = false;
                        btnPoll.Text = "Poll";
                    }
                }));
                MessageBox.Show(mb.modbusStatus, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends len registers with one function 16 request.
        /// </summary>
        private bool ModBusMultiWrite(ushort RegNumber, ushort len, ushort[] values)
        {
            if (!mb.SendFc16(Convert.ToByte(Invoke(new Func<string>(() => txtSlaveID.Text))), RegNumber, len, values))
            {
                Invoke(new Action(() =>
                {
                    if (PollTimer.Enabled)
                    {
                        PollTimer.Enabled = false;
                        btnPoll.Text = "Poll";
                    }
                }));
                // The error names the last register of the request, RegNumber + len - 1. For the
                // clock sync that is 32 + 6 - 1 = 37.
                MessageBox.Show(mb.modbusStatus + " Reg " + Convert.ToString(RegNumber + len - 1), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        private void btnROReadSelected_Click(object sender, EventArgs e)
        {
            lblMBStatus.Text = "";

            if (isBroadcastAddress())
            {
                showBroadcastReadError();
            }
            else
            {
                LiveViewStop();
    
                if (FirmwareTypeIsValid() == false) { LiveViewResume(); return; }

                // 26 registers, so one read covers input registers 0..25, including the serial
                // number at 25.
                ushort[] values = new ushort[NBR_NON_VOLATILE_HOLDING_REGISTERS + NBR_VOLATILE_HOLDING_REGISTERS];
                byte[] boolValues = new byte[1];

                if (!ModBusRead(READ_INPUT, 0x00, (ushort)values.Length, ref values))
                {
                    lblMBStatus.Text = mb.modbusStatus;
                    LiveViewResume();
                    return;
                }

                // Coil 0x0F is read separately and fills the Pig Detected row.
                if (!ModBusSingleBoolRead(0x0F, ref boolValues))
                {
                    lblMBStatus.Text = mb.modbusStatus;
                    LiveViewResume();
                    return;
                }

                for (ushort i = 0; i < dataGridViewRO.RowCount; i++)
                {
                    switch (i)
                    {
                        case AN_ROW:
                            // Two registers form one 32-bit value, high word first. For example,
                            // 0x0001 then 0x0002 gives 65538. The shift is done in int arithmetic.
                            dataGridViewRO.Rows[AN_ROW].Cells[1].Value = (values[0] << 16) + values[1];
                            break;

                        case AV_ROW:
                            dataGridViewRO.Rows[AV_ROW].Cells[1].Value = (values[2] << 16) + values[3];
                            break;

                        case DL_ROW:
                            dataGridViewRO.Rows[DL_ROW].Cells[1].Value = (values[4] << 16) + values[5];
                            break;

                        case PIB_ROW:
                            dataGridViewRO.Rows[PIB_ROW].Cells[1].Value = (values[6] << 16) + values[7];
                            break;

                        case SN_ROW:
                            // The serial number sits in input register 25, the last one read.
                            dataGridViewRO.Rows[SN_ROW].Cells[1].Value = values[25];
                            break;

                        case FWTYPE_ROW:
                            dataGridViewRO.Rows[FWTYPE_ROW].Cells[1].Value = values[14];
                            break;

                        case FWVER_ROW:
                            // High byte is a letter and low byte a two-digit number. For example,
                            // 0x4203 gives 'B' and "03", shown as "B03".
                            string ch = Convert.ToChar(values[15] >> 8).ToString();
                            string num = (values[15] & 0xFF).ToString("D2");
                            dataGridViewRO.Rows[FWVER_ROW].Cells[1].Value = ch + num;
                            break;

                        case TEMPERATURE_ROW:
                            // Reinterprets the 16-bit register as signed, so 0xFFF6 shows as -10.
                            dataGridViewRO.Rows[TEMPERATURE_ROW].Cells[1].Value = BitConverter.ToInt16(BitConverter.GetBytes(values[22]), 0);
                            break;

                        case VBAT_ROW:
                            // The register holds thousandths, so 3300 shows as "3.300".
                            dataGridViewRO.Rows[VBAT_ROW].Cells[1].Value = (Convert.ToDouble(values[23]) / 1000).ToString("F3");
                            break;

                        case PIG_DETECTED_ROW:
                            // Shows the raw byte from the coil read, 1 when coil 15 is set and 0
                            // when not.
                            dataGridViewRO.Rows[PIG_DETECTED_ROW].Cells[1].Value = boolValues[0];
                            break;

                        default:
                            break;
                    }
                }

                lblMBStatus.Text = mb.modbusStatus;
                LiveViewResume();
            }
        }

        private void btnROSelectAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < dataGridViewRO.Rows.Count; i++)
            {
                dataGridViewRO.Rows[i].Cells[0].Value = true;
            }
            dataGridViewRO.Rows[FWTYPE_ROW].Cells[0].Value = false;
        }

        private void btnROSelectNone_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < dataGridViewRO.Rows.Count; i++)
            {
                dataGridViewRO.Rows[i].Cells[0].Value = false;
            }
        }

        private void btnPoll_Click(object sender, EventArgs e)
        {
            // Toggles polling. The firmware check runs only when polling starts; after that, each
            // tick repeats a full Read.
            if (PollTimer.Enabled)
            {
                btnPoll.Text = "Poll";
                PollTimer.Enabled = false;
            }
            else
            {
                if (isBroadcastAddress())
                {
                    showBroadcastReadError();
                }
                else
                {
                    LiveViewStop();

                    if (FirmwareTypeIsValid() == false) { LiveViewResume(); return; }

                    // Live view resumes at once. Polling then shares the link with it, and each
                    // tick's Read pauses live view for its own exchange.
                    LiveViewResume();

                    btnPoll.Text = "Stop Poll";
                    PollTimer.Enabled = true;
                }
            }
        }

        private void PollTimer_Tick(object sender, EventArgs e)
        {
            // Runs the Read handler on the UI thread, including its broadcast and firmware checks.
            // PerformClick raises Click only when the button can be selected, so ticks do nothing
            // while the Read button is disabled.
            btnROReadSelected.PerformClick();
        }

        private bool SetOffset(ushort offset)
        {
            // Holding register 39, the same register as hidden row 27, chooses which window of the
            // selected event appears at input register 26.
            ushort[] HoldValues = new ushort[1];

            HoldValues[0] = offset;
            return ModBusMultiWrite(39, 1, HoldValues);
        }

        private bool SetEventNbr(ushort EventNbr)
        {
            // Holding register 38, the same register as hidden row 26.
            ushort[] HoldValues = new ushort[1];

            HoldValues[0] = EventNbr;
            return ModBusMultiWrite(OFFSET_TO_SET_EVENT_REGISTER, 1, HoldValues);
        }

        private void btnReadEventData_Click(object sender, EventArgs e)
        {
            // Save runs a fixed chain: check the selection, refuse broadcast, pause live view,
            // lock the buttons, check firmware, read the event count, validate each selected item,
            // then start the worker.
            if (eventListView.SelectedIndices.Count == 0)
            {
                MessageBox.Show("No Events Selected", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (isBroadcastAddress())
            {
                showBroadcastReadError();
                return;
            }

            LiveViewStop();
            ProcessingButtonsEnable(false);

            if (FirmwareTypeIsValid() == false)
            {
                LiveViewResume();
                ProcessingButtonsEnable(true);
                return;
            }

            ushort[] values = new ushort[20];

            // Input register 8 holds the number of stored events. Only values[0] is used.
            if (!ModBusRead(READ_INPUT, 8, 1, ref values))
            {
                LiveViewResume();
                ProcessingButtonsEnable(true);
                return;
            }

            ushort NbrEvents = values[0];
            // FirmwareVersionIsAtLeast does its own read and shows its own error when the version
            // is too low. In that case the limit stays at the reported count.
            if ((textBox_Password.Text == PASSWORD) && FirmwareVersionIsAtLeast("C00", "Accessing the entire event memory"))
            {
                //Make number large enough to get ALL events in memory in case there are more than default [04.26.21 v3.2]
                NbrEvents = 99; 
            }
            else
            {
                textBox_Password.Text = "123";  //clear invalid passwords each time control is used
            }

            int EvtIndex;
            foreach (int index in eventListView.SelectedIndices)
            {
                // Items are listed highest event first. With 5 items, index 0 is event 5 and index
                // 4 is event 1. This holds only while the list matches the count from the last
                // Read.
                EvtIndex = eventListView.Items.Count - index;
                if (EvtIndex > NbrEvents)  //Make that number equal to can't access ALL, only up to default of last 32 [04.26.21 v3.2]
                {
                    // Any single invalid selection clears the whole list, so the user must Read
                    // again before saving.
                    MessageBox.Show(string.Format("Invalid event number {0}", EvtIndex), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    eventListView.Items.Clear();
                    LiveViewResume();
                    ProcessingButtonsEnable(true);
                    return;
                }
            }

            // Each event takes 39 window reads, and the worker reports 1..39 for each.
            toolStripProgressBar1.Value = 0;
            toolStripProgressBar1.Maximum = 39;
            if (!bgwSaveEventData.IsBusy && !bgwPlotEventData.IsBusy && !bgwReadEvents.IsBusy)
            {
                // The worker gets the item count and the selection, so it derives event numbers
                // with the same formula used above.
                bgwSaveEventData.RunWorkerAsync(new ListViewArguments(eventListView.Items.Count, eventListView.SelectedIndices));
            }
        }

        private void button_PlotEventData_Click(object sender, EventArgs e)
        {
            // Same checks and event count limit as Save Selected. Only the worker that runs
            // differs.
            if(eventListView.SelectedIndices.Count == 0)
            {
                MessageBox.Show("No Events Selected", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (isBroadcastAddress())
            {
                showBroadcastReadError();
                return;
            }

            LiveViewStop();
            ProcessingButtonsEnable(false);

            if (FirmwareTypeIsValid() == false)
            {
                LiveViewResume();
                ProcessingButtonsEnable(true);
                return;
            }

            ushort[] values = new ushort[20];

            if (!ModBusRead(READ_INPUT, 8, 1, ref values))
            {
                LiveViewResume();
                ProcessingButtonsEnable(true);
                return;
            }

            ushort NbrEvents = values[0];
            if ((textBox_Password.Text == PASSWORD) && FirmwareVersionIsAtLeast("C00", "Accessing the entire event memory"))
            {
                //Make number large enough to get ALL events in memory in case there are more than default [04.26.21 v3.2]
                NbrEvents = 99;
            }
            else
            {
                textBox_Password.Text = "123";  //clear invalid passwords each time control is used
            }

            int EvtIndex;
            foreach(int index in eventListView.SelectedIndices)
            {
                EvtIndex = eventListView.Items.Count - index;
                if (EvtIndex > NbrEvents)  //Make that number equal to can't access ALL, only up to default of last 32 [04.26.21 v3.2]
                {
                    MessageBox.Show(string.Format("Invalid event number {0}", EvtIndex), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    eventListView.Items.Clear();
                    LiveViewResume();
                    ProcessingButtonsEnable(true);
                    return;
                }
            }

            toolStripProgressBar1.Value = 0;
            toolStripProgressBar1.Maximum = 39;
            if (!bgwSaveEventData.IsBusy && !bgwPlotEventData.IsBusy && !bgwReadEvents.IsBusy)
            {
                // The plot worker builds one viewer window per selected event.
                bgwPlotEventData.RunWorkerAsync(new ListViewArguments(eventListView.Items.Count, eventListView.SelectedIndices));
            }
        }

        private void btnReadEvents_Click(object sender, EventArgs e)
        {
            // Rebuilds the whole event list from the device, reading one event at a time on a
            // worker.
            lblMBStatus.Text = "";

            if (isBroadcastAddress())
            {
                showBroadcastReadError();
            }
            else
            {
                LiveViewStop();
                ProcessingButtonsEnable(false);

                if (FirmwareTypeIsValid() == false)
                {
                    LiveViewResume();
                    ProcessingButtonsEnable(true);
                    return;
                }

                ushort[] values = new ushort[16];

                // Cleared before reading, so a failed read leaves the list empty.
                eventListView.Items.Clear();
                toolStripProgressBar1.Value = 0;

                if (!ModBusRead(READ_INPUT, 8, 1, ref values))
                {
                    LiveViewResume();
                    ProcessingButtonsEnable(true);
                    return;
                }

                ushort NbrEvents = values[0];
                if ((textBox_Password.Text == PASSWORD) && FirmwareVersionIsAtLeast("C00", "Accessing the entire event memory"))
                {
                    //Make number large enough to get ALL events in memory in case there are more than default [04.26.21 v3.2]
                    NbrEvents = 99;
                }
                else
                {
                    textBox_Password.Text = "123";  //clear invalid passwords each time control is used
                }

                // With no events, nothing runs on a worker, so the buttons are restored here.
                if (NbrEvents == 0)
                {
                    MessageBox.Show("No Events Available", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    LiveViewResume();
                    ProcessingButtonsEnable(true);
                }
                else
                {
                    toolStripProgressBar1.Value = 0;
                    // One bar step per event, because the worker reports once for each event.
                    toolStripProgressBar1.Maximum = NbrEvents;
                    if(!bgwSaveEventData.IsBusy && !bgwPlotEventData.IsBusy && !bgwReadEvents.IsBusy)
                    {
                        // The count goes in as a boxed ushort, and the worker unboxes it as
                        // ushort. Passing an int here would throw InvalidCastException in the
                        // worker.
                        bgwReadEvents.RunWorkerAsync(NbrEvents);
                    }
                }
            }
        }

        private void btnClearEventStore_Click(object sender, EventArgs e)
        {
            LiveViewStop();

            if (FirmwareTypeIsValid() == false) { LiveViewResume(); return; }

            lblMBStatus.Text = "";

            // Confirmation comes before any write. The erase is a single write of 0xFF00 to coil
            // 18.
            DialogResult res = MessageBox.Show("ALL events will be permanently erased from " + MODEL + " memory." + nl + nl + "Are you sure you wish to proceed?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            if (res == DialogResult.Yes)
            {
                ModBusBoolWrite(RESET_EVENT_STORE_REG, 0xFF00);
                eventListView.Items.Clear();
            }

            LiveViewResume();
        }

        private void btnBoolSelectAll_Click(object sender, EventArgs e)
        {
            // RowCount - 2 is 10, so rows 0..9 are ticked, then hidden row 8 is unticked. Row 9
            // stays ticked while rows 10 and 11 do not.
            for (int i = 0; i < dataGridViewBools.Rows.Count - 2; i++)
            {
                dataGridViewBools.Rows[i].Cells[0].Value = true;
            }
            dataGridViewBools.Rows[8].Cells[0].Value = false;
            
        }

        private void btnBoolSelectNone_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < dataGridViewBools.Rows.Count; i++)
            {
                dataGridViewBools.Rows[i].Cells[0].Value = false;
            }
        }

        private void btnBoolWriteSelected_Click(object sender, EventArgs e)
        {
            LiveViewStop();

            if (FirmwareTypeIsValid() == false) { LiveViewResume(); return; }

            lblMBStatus.Text = "";

            DialogResult res;
            ushort tVal, regNum;

            // Each ticked row becomes one coil write. The On box gives 0xFF00 when ticked and
            // 0x0000 when not, and a failed write does not stop the loop.
            for (ushort i = 0; i < dataGridViewBools.RowCount; i++)
            {
                if (Convert.ToBoolean(dataGridViewBools.Rows[i].Cells[0].Value) == true) // row selected
                {
                    bool resetWriteCmd = false;
                    DataGridViewCheckBoxCell cell = dataGridViewBools.Rows[i].Cells[2] as DataGridViewCheckBoxCell;

                    if (Convert.ToBoolean(cell.Value) == true)
                        tVal = 0xFF00;
                    else
                        tVal = 0x0000;

                    // Rows 0..7 write the coil with the same number. Hidden row 8 falls through to
                    // the last branch.
                    if (i < NBR_READABLE_BOOLEAN_REGS)
                    {
                        regNum = i;
                    }

                    else if(i == 9)
                    {
                        regNum = RESET_DETECT_PARMS;
                        resetWriteCmd = true;
                    }

                    else if (i == 10)
                    {
                        regNum = RESET_OUTPUT_PARAMS;
                        resetWriteCmd = true;
                    }

                    else if (i == 11)
                    {
                        regNum = PIG_DETECT_RESET;
                        resetWriteCmd = true;
                    }

                    else
                    {
                        regNum = 0;
                    }

                    //Reset commands are one-time operations 
                    if (resetWriteCmd == true && tVal == 0xFF00)
                    {
                        string paramMsg = "";
                        
                        // PIG_DETECT_RESET has no case here. Its message text is replaced just
                        // below.
                        switch(regNum)
                        {
                            case RESET_DETECT_PARMS:
                                paramMsg = "DETECTION";
                                break;

                            case RESET_OUTPUT_PARAMS:
                                paramMsg = "OUTPUT";
                                break;
                        }
                        string parameters = paramMsg + " parameters will be reset to factory default values." + nl + nl;
                        string title = "EEPROM Reset";

                        if (regNum == PIG_DETECT_RESET)
                        {
                            parameters = "Unit will return to listening mode." + nl + nl;
                            title = "Pig Detection Reset";
                        }

                        string msg = parameters + "Are you sure you wish to proceed?";

                        res = MessageBox.Show(msg, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if(res == DialogResult.No)
                        {
                            // Declining unticks both boxes of that row and moves on to the next
                            // row without writing.
                            dataGridViewBools.Rows[i].Cells[0].Value = false;
                            dataGridViewBools.Rows[i].Cells[2].Value = false;
                            LiveViewResume();
                            continue;
                        }
                    }

                    if (ModBusBoolWrite(regNum, tVal))
                    {
                        lblMBStatus.Text = mb.modbusStatus;
                    }

                    // Uncheck the selection
                    if (resetWriteCmd)
                    {
                        // Command rows are unticked after sending, even when the write failed, so
                        // the next Write Selected does not repeat them.
                        dataGridViewBools.Rows[i].Cells[0].Value = false;
                        dataGridViewBools.Rows[i].Cells[2].Value = false;
                    }
                }
            }

            LiveViewResume();
        }

        private void btnBoolReadSelected_Click(object sender, EventArgs e)
        {
            lblMBStatus.Text = "";

            if(isBroadcastAddress())
            {
                showBroadcastReadError();
            }
            else
            {
                LiveViewStop();

                if (FirmwareTypeIsValid() == false) { LiveViewResume(); return; }

                byte[] values = new byte[2];

                // Asks for 16 coils starting at 0, which fill the two bytes of values.
                if (!ModBusMultipleBoolRead(0, NBR_READABLE_BOOLEAN_REGS * 2, ref values))
                {
                    lblMBStatus.Text = mb.modbusStatus;
                    LiveViewResume();
                    return;
                }

                for (ushort i = 0; i < dataGridViewBools.RowCount - 3; i++)
                {
                    // Coil i is bit i%8 of byte i/8. The cell receives a bool, which a check box
                    // shows on every runtime. The loop covers rows 0..8, which are coils 0..8.
                    dataGridViewBools.Rows[i].Cells[2].Value = (values[i / 8] & (1 << (i % 8))) != 0;
                }

                // The last three rows are commands, not states, so their On boxes are reset
                // instead of read.
                dataGridViewBools.Rows[dataGridViewBools.RowCount - 3].Cells[2].Value = false;
                dataGridViewBools.Rows[dataGridViewBools.RowCount - 2].Cells[2].Value = false;
                dataGridViewBools.Rows[dataGridViewBools.RowCount - 1].Cells[2].Value = false;

                lblMBStatus.Text = mb.modbusStatus;
                LiveViewResume();
            }
        }

        private bool FirmwareTypeIsValid()
        {
            // Input register 14 must read 5001. If the read fails, ModBusRead has already shown
            // its error and only false is returned; if the value is wrong, this compatibility
            // message appears.
            ushort[] buffer = new ushort[2];

            if (ModBusRead(READ_INPUT, 14, 1, ref buffer))
            {
                if (buffer[0] == 5001)
                    return true;

                MessageBox.Show("Device not compatable with this application." + nl + nl +
                                "Ensure you are connected to an " + MODEL + " PIG Signaller" + nl +
                                "running firmware version B00 or higher.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }

        /// <summary>
        /// Parses the required version: "C00" gives verChar 67 ('C') and verNum 0. A device value
        /// of 0x4302 gives ch 67 and num 2, so it passes. The letter and the number are compared
        /// separately, and both must be at least the required ones.
        /// </summary>
        private bool FirmwareVersionIsAtLeast(string versionName, string featureName = "Feature")
        {
            byte verChar = Convert.ToByte(versionName.ToCharArray()[0]);
            byte verNum = Convert.ToByte(versionName.Remove(0, 1));
            ushort[] buffer = new ushort[2];
            if (ModBusRead(READ_INPUT, 15, 1, ref buffer))
            {
                byte ch = (byte)(buffer[0] >> 8);
                byte num = (byte)(buffer[0]);
                if ((ch >= verChar) && (num >= verNum))
                    return true;
                MessageBox.Show(string.Format("{0} is not supported by firmware version {1}{2}.{3}{4}{5} must have firmware version {6} or higher installed.", featureName, Convert.ToChar(ch), num.ToString("00"), nl, nl, MODEL, versionName), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        private string GetFirmwareVersion()
        {
            // FW Version
            ushort[] buffer = new ushort[2];

            if (ModBusRead(READ_INPUT, 15, 1, ref buffer))
            {
                // For example, 0x4300 gives "C00". The "---" result comes after ModBusRead's error
                // box.
                byte ch = (byte)(buffer[0] >> 8);
                byte num = (byte)(buffer[0]);
                return string.Format("{0}{1}", Convert.ToChar(ch), num.ToString("00"));
            }
            else
                return "---";
        }


        private string GetSerialNo()
        {
            // Serial Number
            ushort[] buffer = new ushort[2];

            if (ModBusRead(READ_INPUT, 25, 1, ref buffer))
            {
                // Zero-padded to five digits, so 42 gives "00042".
                return buffer[0].ToString("00000");
            }
            else
                return "-----";
        }

        private bool isBroadcastAddress()
        {
            int address;
            // Only text that parses to 0 counts as broadcast. Non-numeric text does not.
            if(int.TryParse(txtSlaveID.Text, out address))
            {
                if (address == 0)
                    return true;
            }
            return false;
        }

        private void showBroadcastReadError()
        {
            MessageBox.Show("Broadcast address does not support read operations." + nl + "Please select a specific slave address to read from.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void ProcessingButtonsEnable(bool enable)
        {
            // Locks or unlocks every Modbus button while a worker runs. The Open button and the
            // port box are left alone.
            button_PlotEventData.Enabled = btnReadEventData.Enabled = btnReadEventDate.Enabled = btnClearEventStore.Enabled = enable;
            btnBoolReadSelected.Enabled = btnBoolWriteSelected.Enabled = enable;
            button_LiveView.Enabled = btnPoll.Enabled = btnROReadSelected.Enabled = enable;
            btnWriteSelected.Enabled = btnReadSelected.Enabled = btnSyncToPC.Enabled = enable;
            btnClose.Enabled = enable;
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Leaving a tab stops polling, so Read clicks do not go on behind another tab.
            if (PollTimer.Enabled)
            {
                btnPoll.Text = "Poll";
                PollTimer.Enabled = false;
            }
        }

        private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Sets hints on the Description column only. These ranges are not checked before a
            // write.
            DataGridViewCell c = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (e.ColumnIndex == dataGridView1.Columns[1].Index)
            {
                switch (e.RowIndex)
                {
                    case 0:
                    case 1:
                        c.ToolTipText = "1 to 100";
                        break;

                    case 2:
                        c.ToolTipText = "1 to 50";
                        break;

                    case 3:
                    case 4:
                        c.ToolTipText = "1 to 100";
                        break;

                    case 5:
                        c.ToolTipText = "1 to 4";
                        break;

                    case 6:
                        c.ToolTipText = "1 to 100";
                        break;

                    case 7:
                        c.ToolTipText = "0 to 99";
                        break;

                    case 8:
                    case 9:
                        c.ToolTipText = "0 to 59";
                        break;

                    case 10:
                    case 11:
                        c.ToolTipText = "0 to 65535";
                        break;

                    case 12:
                        c.ToolTipText = "1 to 12000";
                        break;

                    case 13:
                        c.ToolTipText = "0 to 65535";
                        break;

                    case 14:
                    case 15:
                        c.ToolTipText = "4.0 to 20.0";
                        break;

                    case 16:
                        c.ToolTipText = "65 to 99";
                        break;

                    case 17:
                        // For example, a value of 15050 gives frequency 15050 / 100 = 150 and duty
                        // 15050 % 100 = 50.
                        c.ToolTipText = "Freq = Val / 100, Duty cycle = Val % 100" + "\n" + "Freq (100 - 200)" + "\n" + "Duty (1 - 99)";
                        break;

                    case 18: //Modbus Addr
                        c.ToolTipText = "1 - 247"; 
                        break;

                    case 19: //Language
                        c.ToolTipText = "0 = English" + Environment.NewLine + "1 = Français" + Environment.NewLine + "2 = Español";
                        break;

                    case 20: //Internal year
                        c.ToolTipText = "2015 to 2099";
                        break;

                    case 21: //Internal month
                        c.ToolTipText = "1 to 12";
                        break;

                    case 22: //Internal day
                        c.ToolTipText = "1 to 29, 30 or 31 depending on month";
                        break;

                    case 23: //Internal hour
                        c.ToolTipText = "0 to 23";
                        break;

                    case 24: //Internal minute
                    case 25: //Internal second
                        c.ToolTipText = "0 to 59";
                        break;

                    case 26: //Internal Event Nbr
                        c.ToolTipText = "0 to 98 (zero indexed)";
                        break;

                    case 27: //Internal Event Data Index
                        c.ToolTipText = "0 to 1256";
                        break;


                    default:
                        break;
                }
            }
        }

        private void lstPorts_MouseDown(object sender, MouseEventArgs e)
        {
            // The list is refilled on each click. The typed Text stays even when no item ends up
            // selected.
            lstPorts.Items.Clear();
            lstPorts.Items.AddRange(GenericHelperLibrary.SerialPortHelp.SerialPortHelper.PortNames);
        }

        private void txtSlaveID_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and backspace get through; every other key is swallowed.
            if (!Char.IsNumber(e.KeyChar))
            {
                if (e.KeyChar != '\b')
                {
                    e.Handled = true;
                }
            }
        }

        private void txtSlaveID_Leave(object sender, EventArgs e)
        {
            TextBox obj = (TextBox)sender;
            // Empty text or a value above 247 resets to "1". A value of 0 is accepted as the
            // broadcast address. MaxLength 3 keeps the text within Convert.ToInt32's range.
            if(obj.Text == "" || Convert.ToInt32(obj.Text) > 247)
            {
                obj.Text = "1";
                MessageBox.Show("Invalid slave address." + nl + nl +
                                "Slave address range: 1-247" + nl +
                                "Broadcast address: 0", "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void textBox_Password_Enter(object sender, EventArgs e)
        {
            // Selecting all lets typing replace the three spaces the box starts with.
            textBox_Password.SelectAll();
        }

        private void textBox_Password_MouseClick(object sender, MouseEventArgs e)
        {
            textBox_Password.SelectAll();
        }

        #region Live Data Polling

        private void bgwLiveView_DoWork(object sender, DoWorkEventArgs e)
        {
            // Three reads run in turn. A failure sets Error but does not stop the later reads, so
            // the result can be partial.
            ushort[] buffer = new ushort[NBR_EVENTS_INPUT_REGISTERS];
            byte[] boolValues = new byte[1];
            EventData eData = new EventData();

            // The slave address box belongs to the UI thread, so the check runs through Invoke.
            if ((bool)Invoke(new Func<bool>(isBroadcastAddress)))
            {
                showBroadcastReadError();
                eData.Error = true;
                e.Result = eData;
            }
            else if (!FirmwareTypeIsValid())
            {
                eData.Error = true;
                e.Result = eData;
            }
            else
            {
                if (ModBusRead(READ_INPUT, 0x00, (ushort)buffer.Length, ref buffer))
                {
                    eData.AN = (buffer[0] << 16) + buffer[1];
                    eData.AV = (buffer[2] << 16) + buffer[3];
                    eData.DL = (buffer[4] << 16) + buffer[5];
                    eData.PIB = (buffer[6] << 16) + buffer[7];
                }
                else
                {
                    eData.Error = true;
                }

                // Holding registers 10 and 11 are the same registers as grid rows 10 and 11, the
                // two thresholds. The buffer is reused, and only its first two entries are
                // overwritten.
                if (ModBusRead(READ_HOLDING, 10, 2, ref buffer))
                {
                    eData.HL = buffer[0];
                    eData.LL = buffer[1];
                }
                else
                {
                    eData.Error = true;
                }

                if (ModBusSingleBoolRead(0x0F, ref boolValues))
                {
                    if (boolValues[0] > 0)
                        eData.PigDetected = true;
                    else
                        eData.PigDetected = false;
                }
                else
                {
                    eData.Error = true;
                }

                e.Result = eData;
            }
        }

        private void bgwLiveView_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread and hands the poll result to LiveDataReceived.
            OnLiveDataReceived(new EventEventArgs((EventData)e.Result));
        }
        #endregion

        #region Read Events
        private void bgwReadEvents_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            ushort NbrEvents = (ushort)e.Argument;
            ushort[] values = new ushort[16];

            // Counts down, so event NbrEvents is added first and ends up at list index 0.
            for (int i = NbrEvents; i >= 1; i--)
            {
                ListViewItem newItem = new ListViewItem();
                // The event must be selected before its date registers are read. Both steps use
                // the link.
                if (SetEventNbr((ushort)i) && ModBusRead(READ_INPUT, DATE_TIME_REG_BASE, 6, ref values))
                {
                    try
                    {
                        DateTime eDate = new DateTime(values[0], values[1], values[2], values[3], values[4], values[5]);
                        // A year of 2000 marks a slot with no valid date, shown as Unknown.
                        // Impossible fields, such as month 0, make the DateTime constructor throw,
                        // and the item then reads "No Event Data".
                        if (eDate.Year == 2000)
                            throw new InvalidDataException();
                        newItem = new ListViewItem(new string[] { i.ToString(), eDate.ToLongDateString(), eDate.ToLongTimeString() });
                    }
                    catch (InvalidDataException)
                    {
                        newItem = new ListViewItem(new string[] { i.ToString(), "Unknown", "Unknown" });
                    }
                    catch
                    {
                        newItem = new ListViewItem(new string[] { i.ToString(), "No Event Data" });
                    }
                }
                // An item is reported even when the event select or the read fails. In that case
                // it is an empty ListViewItem.
                worker.ReportProgress((NbrEvents - i) + 1, newItem);
            }
        }

        private void bgwReadEvents_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Increment(1) matches the bar's Maximum, which was set to the event count.
            toolStripProgressBar1.Increment(1);
            lblMBStatus.Text = string.Format("Reading Event {0} of {1}", e.ProgressPercentage, toolStripProgressBar1.Maximum);
            // Items are added in report order, which gives the highest-first layout that the save
            // and plot handlers rely on.
            eventListView.Items.Add((ListViewItem)e.UserState);
        }
        #endregion

        #region Save Event Data

        private void bgwSaveEventData_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            ListViewArguments args = (ListViewArguments)e.Argument;
            FileStream fs;
            ushort regBase;
            // 20 entries, reused for the 6-register date read and the 16-register window reads.
            ushort[] values = new ushort[NBR_VOLATILE_HOLDING_REGISTERS + NBR_EVENTS_INPUT_REGISTERS + 6];
            int eventNbr;

            for (int id = 0; id < args.SelectedIndices.Count; id++)
            {
                worker.ReportProgress(0, string.Format("Downloading {0} of {1}", id + 1, args.SelectedIndices.Count));
                // Same formula as the click handler: with 5 items, index 0 is event 5.
                eventNbr = args.ItemCount - args.SelectedIndices[id];

                if (!SetEventNbr((ushort)eventNbr)) return;
                // A failed select or read ends the whole job, not only this event.
                // RunWorkerCompleted still runs and re-enables the buttons.
                if (!ModBusRead(READ_INPUT, DATE_TIME_REG_BASE, 6, ref values)) return;
                string eName = "";

                for (int i = 0; i < 6; i++)
                {
                    // The year is formatted with four digits and the other five fields with two.
                    eName += values[i].ToString(i == 0 ? "D4" : "D2");
                }
                string eFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                string eSubFolder = MODEL + " Config Outputs/" + MODEL + " Event Data Logs";
                string ePath = Path.Combine(eFolder, eSubFolder);

                // This builds the file name from the year as four digits and the five other date
                // fields as two. For example, 2021,6,28,14,5,9 becomes "20210628140509". Dropping
                // the first two characters and splitting at 6 gives "210628 140509". A slot with
                // no date, all zeros, gives "000000 000000".
                eName = eName.Remove(0, 2);
                eName = eName.Remove(6, 6) + " " + eName.Remove(0, 6);
                eName = string.Format("{0} {1} SN{2} Event {3} Data Log.csv", eName, MODEL, GetSerialNo(), eventNbr);

                // The log folder is created on first use.
                if (!Directory.Exists(ePath)) Directory.CreateDirectory(ePath);
                saveFileDialog1.FileName = Path.Combine(ePath, eName);

                try
                {
                    // Opens the file named by FileName directly, without showing a dialog.
                    if ((fs = (FileStream)saveFileDialog1.OpenFile()) != null)
                    {
                        // Disposing the writer also closes the file stream.
                        using (TextWriter tw = new StreamWriter(fs))
                        {
                            tw.WriteLine("Model No:," + MODEL);
                            // Each GetSerialNo and GetFirmwareVersion call is one more Modbus
                            // read.
                            tw.WriteLine("Serial No:," + GetSerialNo());
                            tw.WriteLine("FW Ver:," + GetFirmwareVersion());
                            tw.WriteLine();

                            tw.WriteLine(string.Format("Event No:,{0}", eventNbr));
                            if (values[0] == 2000)
                            {
                                tw.WriteLine("Event Date:,Unknown");
                                tw.WriteLine("Event Time:,Unknown");
                            }
                            else
                            {
                                // Written day/month/year. For example, fields 2021, 6, 28 give
                                // "28/06/2021".
                                tw.WriteLine("Event Date:," + values[2].ToString("00") + "/" + values[1].ToString("00") + "/" + values[0].ToString());
                                tw.WriteLine("Event Time:," + values[3].ToString("00") + ":" + values[4].ToString("00") + ":" + values[5].ToString("00"));
                            }
                            tw.WriteLine();

                            tw.WriteLine("Hardware Configuration:");
                            // Offset 4 shows the event's 16 configuration registers in the window.
                            regBase = 4;
                            if (!SetOffset(regBase)) return;
                            if (!ModBusRead(READ_INPUT, EVENT_REG_BASE, 16, ref values)) return;

                            // Swapped so the larger threshold is always written as HT.
                            if (values[10] < values[11])
                            {
                                ushort temp;
                                temp = values[10]; values[10] = values[11]; values[11] = temp;
                            }

                            tw.WriteLine("UF:," + values[0].ToString());
                            tw.WriteLine("LF:," + values[1].ToString());
                            tw.WriteLine("NA:," + values[2].ToString());
                            tw.WriteLine("ANT:," + values[3].ToString());
                            tw.WriteLine("AVT:," + values[4].ToString());
                            tw.WriteLine("HWG:," + values[5].ToString());
                            tw.WriteLine("DT:," + values[6].ToString());
                            tw.WriteLine("OD:," + values[7].ToString("00") + ":" + values[8].ToString("00") + ":" + values[9].ToString("00"));
                            tw.WriteLine("HT:," + values[10].ToString());
                            tw.WriteLine("LT:," + values[11].ToString());
                            tw.WriteLine("SG:," + values[12].ToString());
                            tw.WriteLine("ANO:," + values[13].ToString());
                            // Uses the same 0..24 mA scaling as grid rows 14 and 15.
                            tw.WriteLine("CLL:," + (Convert.ToDouble(values[14]) * 24 / 65536).ToString("F1"));
                            tw.WriteLine("CLD:," + (Convert.ToDouble(values[15]) * 24 / 65536).ToString("F1"));
                            tw.WriteLine();

                            tw.WriteLine("Relative Event Time(s):,HT:,LT:,AN:,AV:,PIB:,DL:");
                            // Data windows start at offset 20 and step by 16 (20, 36, … 628). The
                            // 39 reads give 312 samples, or 104 lines, with times from -50.0 to
                            // 1.5 in 0.5 s steps.
                            regBase = 20;
                            int count = 0;
                            int sample = 0, an = 0, av = 0;
                            // Both thresholds come from the header after the swap and repeat on
                            // every line.
                            ushort HLevel = values[10], LLevel = values[11];
                            double Ftime = -50;

                            for (int i = 0; i < 39; i++)
                            {
                                if (!SetOffset(regBase)) return;
                                if (!ModBusRead(READ_INPUT, EVENT_REG_BASE, 16, ref values)) return;
                                for (int j = 0; j < 16; j += 2)
                                {
                                    // Each sample is a 32-bit value split over two registers, high
                                    // word first. For example, 0x0001 then 0x0002 gives 65538.
                                    sample = (values[j] << 16) + values[j + 1];
                                    // Samples come in triplets. count 0 is AN and starts a new CSV
                                    // line with the relative time and the two thresholds. count 1
                                    // is AV. count 2 is PIB and ends the line. The last column is
                                    // AV minus AN, and it fills the DL header column.
                                    if (count < 2)
                                    {
                                        if (count == 0)
                                        {
                                            // The "00.0" format prints -50 as "-50.0" and 1.5 as
                                            // "01.5".
                                            tw.Write(string.Format("{0},{1},{2},", Ftime.ToString("00.0"), HLevel, LLevel));
                                            Ftime += 0.5;
                                            an = sample;
                                        }
                                        else if (count == 1)
                                        {
                                            av = sample;
                                        }
                                        tw.Write(Convert.ToString(sample) + ",");
                                    }
                                    else
                                    {
                                        tw.Write(Convert.ToString(sample) + ",");
                                        tw.WriteLine(string.Format("{0}", av - an));
                                    }
                                    // count carries over between windows. Eight samples per window
                                    // is not a multiple of three, so a line can span two reads.
                                    count++;
                                    if (count >= 3)
                                        count = 0;
                                }
                                regBase += 16;
                                // The bar runs 1..39 for each event and resets to 0 when the next
                                // event starts.
                                worker.ReportProgress(i+1, string.Format("Downloading {0} of {1}", id + 1, args.SelectedIndices.Count));
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // A file error is reported for this event only, and the loop goes on to the
                    // next one. A Modbus failure instead ends the whole job.
                    MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        #endregion

        #region Plot Event Data
        private void bgwPlotEventData_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            ListViewArguments args = (ListViewArguments)e.Argument;
            ushort[] values = new ushort[NBR_VOLATILE_HOLDING_REGISTERS + NBR_EVENTS_INPUT_REGISTERS + 6];
            ushort regBase;
            int eventNbr;
            // Read once for all selected events, instead of once for each event.
            string serialNo = GetSerialNo();
            string firmwareVersion = GetFirmwareVersion();

            for (int id = 0; id < args.SelectedIndices.Count; id++)
            {
                ID5000_Event eData = new ID5000_Event();
                eData.SerialNo = serialNo;
                eData.FirmwareVersion = firmwareVersion;
                worker.ReportProgress(0, string.Format("Plotting {0} of {1}", id + 1, args.SelectedIndices.Count));
                eventNbr = args.ItemCount - args.SelectedIndices[id];
                eData.ID = eventNbr;

                if (!SetEventNbr((ushort)eventNbr)) return;
                if (!ModBusRead(READ_INPUT, DATE_TIME_REG_BASE, 6, ref values)) return; // [Input] Year, Month, Day, Hour, Minute, Second

                try
                {
                    eData.DateTime = new DateTime(values[0], values[1], values[2], values[3], values[4], values[5]);
                }
                catch
                {
                    // Impossible date fields fall back to this fixed date, so the viewer always
                    // gets a value.
                    eData.DateTime = new DateTime(2000, 1, 1, 0, 0, 0);
                }

                regBase = 4;
                if (!SetOffset(regBase)) return;
                if (!ModBusRead(READ_INPUT, EVENT_REG_BASE, 16, ref values)) return; // [Input] UF, LF, NA, ANT, AVT, HG, DT, ODhh, ODmm, ODss, HT, LT, SG, ANO, CLL, CLD
                // Same swap as the CSV, so HL is always the larger value.
                if (values[10] < values[11])
                {
                    ushort hold;
                    hold = values[10];
                    values[10] = values[11];
                    values[11] = hold;
                }
                eData.Header.UF = values[0];
                eData.Header.LF = values[1];
                eData.Header.NA = values[2];
                eData.Header.ANT = values[3];
                eData.Header.AVT = values[4];
                eData.Header.HWG = values[5];
                eData.Header.DT = values[6];
                eData.Header.ODhh = values[7];
                eData.Header.ODmm = values[8];
                eData.Header.ODss = values[9];
                eData.Header.HL = values[10];
                eData.Header.LL = values[11];
                eData.Header.SG = values[12];
                eData.Header.ANO = values[13];
                // Stored raw here, unlike the CSV, which converts these two values to mA.
                eData.Header.CLL = values[14];
                eData.Header.CLD = values[15];

                List<EventData> list;
                EventData eventData;

                // Same triplet order as the CSV: AN, AV, then PIB. DL is left at its default, and
                // readMode carries over between windows.
                int readMode = 0;
                list = new List<EventData>();
                eventData = new EventData();

                regBase = 20;
                for (int i = 0; i < 39; i++)
                {
                    if (!SetOffset(regBase)) return;
                    if (!ModBusRead(READ_INPUT, EVENT_REG_BASE, 16, ref values)) return; // [Input] AN, AN, AV, AV, DL, DL, PIB, PIB
                    for (int j = 0; j < 16; j += 2)
                    {
                        if (readMode == 0)
                            eventData.AN = (values[j] << 16) + values[j + 1];
                        else if (readMode == 1)
                            eventData.AV = (values[j] << 16) + values[j + 1];
                        else if (readMode == 2)
                            eventData.PIB = (values[j] << 16) + values[j + 1];

                        if ((readMode += 1) > 2)
                        {
                            // An entry is added after each PIB sample, giving 104 entries per
                            // event.
                            list.Add(eventData);
                            eventData = new EventData();
                            readMode = 0;
                        }
                    }
                    regBase += 16;
                    worker.ReportProgress(i + 1, string.Format("Plotting {0} of {1}", id + 1, args.SelectedIndices.Count));
                }

                // Reversed, so the last sample read comes first in Data.
                list.Reverse();
                eData.Data = list;
                EventViewer eventForm = new EventViewer(eData);
                // The viewer is created on the worker thread and shown through BeginInvoke. The
                // worker goes on to the next event without waiting.
                this.BeginInvoke(new Action(() => { eventForm.Show(); }));
            }
        }
        #endregion

        private void EventBgwDefault_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Sets the bar straight to the reported value, 0..39. The read worker uses its own
            // handler because its UserState is a ListViewItem, not a string.
            toolStripProgressBar1.Value = e.ProgressPercentage;
            lblMBStatus.Text = (string)e.UserState;
        }

        private void EventBgwDefault_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An early return in a worker counts as normal completion, so "Done" shows even after
            // a failed Modbus step; only an exception shows its message. Either way, live view
            // resumes and the buttons return.
            lblMBStatus.Text = e.Error == null ? "Done" : e.Error.Message;
            LiveViewResume();
            ProcessingButtonsEnable(true);
        }
    }
}
