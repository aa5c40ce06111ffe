/*
 * Clicks Form1's setup, read-write, read-only, Booleans and event buttons, then checks both what
 * the form shows and what the device's registers and coils hold afterwards. Settings reaches the
 * stored application settings by reflection. Cell and SetCell read and write grid cells on the UI
 * thread, standing in for a user's edits. A click that should raise a box is followed by Answer
 * before Idle, since Idle waits for every box to close. Several clicks queued with Click run in
 * order on the UI thread before Idle waits for them.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DeviceStandIn;
using GenericHelperLibrary.SerialPortHelp;
using ID5000_CONFIG;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    /// <summary>
    /// The program's jobs P1 to P9, through Form1 against the device stand-in.
    /// </summary>
    public class ProgramTests
    {
        static ApplicationSettingsBase Settings()
        {
            // Looks up the Settings class by its full name in Form1's assembly and returns its
            // Default instance, so tests can store and reload the saved port name.
            return (ApplicationSettingsBase)typeof(Form1).Assembly.GetType("ID5001P_CONFIG.Properties.Settings").GetProperty("Default").GetValue(null);
        }

        static object Cell(Form1 form, string grid, int row, int column)
        {
            // Values come back as the form stored them, which is why callers convert them or
            // compare with the exact type (string, int or short).
            return Ui(() => Field<DataGridView>(form, grid).Rows[row].Cells[column].Value);
        }

        static void SetCell(Form1 form, string grid, int row, int column, object value)
        {
            Ui(() => Field<DataGridView>(form, grid).Rows[row].Cells[column].Value = value);
        }

        [Fact]
        public void Start_preselects_the_port_of_the_last_successful_connect()
        {
            NewDevice();
            // Needs a listed port besides the device's, since First throws if there is none.
            // Saving it as the previous port must make a new form preselect it, with 9600 baud.
            string other = SerialPortHelper.PortNames.First(name => name != Port);
            Settings()["PreviousPortName"] = other;
            Settings().Save();
            Form1 form = StartForm();
            Assert.Equal(other, Ui(() => Field<ComboBox>(form, "lstPorts").SelectedItem));
            Assert.Equal("9600", Ui(() => Field<ComboBox>(form, "lstBaudrate").Text));
            Close(form);

            form = Connected("tpSetup");
            Close(form);
            // A successful connect stores its port. Reload drops the in-memory values, so the next
            // form sees what was saved.
            Settings().Reload();
            form = StartForm();
            Assert.Equal(Port, Ui(() => Field<ComboBox>(form, "lstPorts").SelectedItem));
            Close(form);
        }

        [Fact]
        public void Open_enables_the_device_buttons_and_Close_closes_the_port()
        {
            NewDevice();
            Form1 form = Connected("tpSetup");
            Assert.True(SerialPortHelper.PortIsOpen);
            Assert.True(Ui(() => Field<Button>(form, "btnReadSelected").Enabled));
            // Close must close the port, report it in the status bar and disable the device
            // buttons.
            Click(form, "tpSetup", "btnClose");
            Idle(form);
            Assert.False(SerialPortHelper.PortIsOpen);
            Assert.Equal("Port closed", Ui(() => Field<ToolStripStatusLabel>(form, "lblStatus").Text));
            Assert.False(Ui(() => Field<Button>(form, "btnReadSelected").Enabled));

            // A click on the port list refills it and leaves no item chosen; Open takes the port shown.
            ComboBox ports = Field<ComboBox>(form, "lstPorts");
            // OnMouseDown is protected, so it is called by reflection with a left click at (5, 5),
            // as a real press on the list would raise it.
            Ui(() => typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ports, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) }));
            Assert.Null(Ui(() => ports.SelectedItem));
            Click(form, "tpSetup", "btnConnect");
            Idle(form);
            Assert.Equal("Port open", Ui(() => Field<ToolStripStatusLabel>(form, "lblStatus").Text));
            Close(form);
        }

        [Fact]
        public void Open_refuses_a_missing_port_another_device_a_silent_address_and_a_bad_address()
        {
            Device device = NewDevice();
            Form1 form = StartForm();
            ComboBox ports = Field<ComboBox>(form, "lstPorts");
            TextBox slaveId = Field<TextBox>(form, "txtSlaveID");

            // Items.Add returns the new index, so this puts an unlisted port into the list and
            // selects it; Open then fails with an error box.
            Ui(() => ports.SelectedIndex = ports.Items.Add("/dev/ttyUSB9"));
            Click(form, "tpSetup", "btnConnect");
            Assert.Equal("Error: Can't open serial port", Answer());

            Ui(() => ports.SelectedItem = Port);
            // Firmware type 5000 is expected to be refused as incompatible, and the port must be
            // closed again after the box.
            device.FirmwareType = 5000;
            Click(form, "tpSetup", "btnConnect");
            Assert.StartsWith("Error: Device not compatable", Answer());
            Idle(form);
            Assert.False(SerialPortHelper.PortIsOpen);

            device.FirmwareType = 5001;
            // No device answers address 5, so the connect check times out and the port is closed
            // again.
            Ui(() => slaveId.Text = "5");
            Click(form, "tpSetup", "btnConnect");
            Assert.Equal("Error: TIMEOUT", Answer());
            Idle(form);
            Assert.False(SerialPortHelper.PortIsOpen);

            // Empty text and 248 are refused, since 248 is one past 247, the highest Modbus slave
            // address. Focus is put on the address box, then moved to Connect through Do, because
            // leaving the box raises the check's message box. After it, the box holds 1.
            foreach (string bad in new[] { "", "248" })
            {
                Ui(() => { slaveId.Text = bad; form.ActiveControl = slaveId; });
                Do(() => form.ActiveControl = Field<Button>(form, "btnConnect"));
                Assert.StartsWith("Error: Invalid slave address.", Answer());
                Assert.Equal("1", Ui(() => slaveId.Text));
            }
            Close(form);
        }

        [Fact]
        public void Address_0_is_refused_for_every_read()
        {
            NewDevice();
            Form1 form = Connected("tpSetup");
            Ui(() => Field<TextBox>(form, "txtSlaveID").Text = "0");
            // Address 0 is the Modbus broadcast address, which gets no reply. Each read button,
            // including Poll, Live View and the event read, must therefore refuse it with a box,
            // and Answer closes each box before the next click.
            foreach (string[] button in new[] { new[] { "tpRW", "btnReadSelected" }, new[] { "tpRO", "btnROReadSelected" },
                new[] { "tpRO", "btnPoll" }, new[] { "tpRO", "button_LiveView" }, new[] { "tabPage1", "btnBoolReadSelected" },
                new[] { "tpEvents", "btnReadEventDate" } })
            {
                Click(form, button[0], button[1]);
                Assert.StartsWith("Error: Broadcast address does not support read operations.", Answer());
            }
            Close(form);
        }

        [Fact]
        public void Read_settings_fills_the_grid_with_the_current_loop_rows_in_mA()
        {
            Device device = NewDevice();
            // Registers 0 and 15 get values their rows would not show by default, and the clock
            // registers 32 to 37 get a known time.
            device.Holding[0] = 77;
            device.Holding[15] = 32768;
            ushort[] clock = { 2030, 6, 15, 10, 20, 30 };
            Array.Copy(clock, 0, device.Holding, 32, 6);
            Form1 form = Connected("tpRW");
            Click(form, "tpRW", "btnReadSelected");
            Idle(form);
            // Rows 0 to 13 show registers 0 to 13 as raw numbers. Rows 14 and 15 show milliamps
            // with one decimal: 32768 in register 15 reads 12.0, and the default in register 14
            // reads 4.0.
            for (int row = 0; row < 14; row++)
                Assert.Equal(device.Holding[row], Convert.ToUInt16(Cell(form, "dataGridView1", row, 2)));
            Assert.Equal("4.0", Cell(form, "dataGridView1", 14, 2));
            Assert.Equal("12.0", Cell(form, "dataGridView1", 15, 2));
            // Row 18 shows register 18 raw. Rows 20 to 24 show the clock from year to minute, so
            // row 20 is 2030 and row 24 is 20.
            Assert.Equal(device.Holding[18], Convert.ToUInt16(Cell(form, "dataGridView1", 18, 2)));
            for (int row = 20; row < 25; row++)
                Assert.Equal(clock[row - 20], Convert.ToUInt16(Cell(form, "dataGridView1", row, 2)));
            Close(form);
        }

        [Fact]
        public void Write_selected_writes_each_ticked_row_to_its_register()
        {
            Device device = NewDevice();
            Form1 form = Connected("tpRW");
            // Read and Select All are queued back to back and run in that order on the UI thread,
            // and Idle waits for both. Select All is expected to leave row 20, the year, unticked.
            Click(form, "tpRW", "btnReadSelected");
            Click(form, "tpRW", "btnSelectAll");
            Idle(form);
            Assert.False(Convert.ToBoolean(Cell(form, "dataGridView1", 20, 0)));
            SetCell(form, "dataGridView1", 0, 2, "42");
            // 12.0 typed into row 14 must be written as 32768, the value that read back as 12.0
            // above. Row 21, ticked by hand, writes 7 to register 33, and row 13 keeps its
            // default.
            SetCell(form, "dataGridView1", 14, 2, "12.0");
            SetCell(form, "dataGridView1", 21, 0, true);
            SetCell(form, "dataGridView1", 21, 2, "7");
            Click(form, "tpRW", "btnWriteSelected");
            Idle(form);
            Assert.Equal(42, device.Holding[0]);
            Assert.Equal(32768, device.Holding[14]);
            Assert.Equal(7, device.Holding[33]);
            Assert.Equal(Device.Defaults[13], device.Holding[13]);

            // With nothing ticked, a read still refreshes row 0 from the device, replacing the
            // typed 0 with the 42 written above, and leaves the tick off.
            Click(form, "tpRW", "btnSelectNone");
            Idle(form);
            SetCell(form, "dataGridView1", 0, 2, "0");
            Click(form, "tpRW", "btnReadSelected");
            Idle(form);
            Assert.False(Convert.ToBoolean(Cell(form, "dataGridView1", 0, 0)));
            Assert.Equal(42, Convert.ToInt32(Cell(form, "dataGridView1", 0, 2)));
            Close(form);
        }

        [Fact]
        public void Sync_to_PC_time_sets_the_device_clock()
        {
            Device device = NewDevice();
            // An old date in registers 32 to 37 (year, month, day, hour, minute, second) shows the
            // sync really writes. Afterwards they must be within a few seconds of the PC clock.
            Array.Copy(new ushort[] { 2016, 1, 1, 0, 0, 0 }, 0, device.Holding, 32, 6);
            Form1 form = Connected("tpRW");
            Click(form, "tpRW", "btnSyncToPC");
            Idle(form);
            var set = new DateTime(device.Holding[32], device.Holding[33], device.Holding[34], device.Holding[35], device.Holding[36], device.Holding[37]);
            Assert.InRange((DateTime.Now - set).TotalSeconds, -2, 5);
            Close(form);
        }

        [Fact]
        public void Read_only_values_show_32_bit_levels_version_battery_and_signed_temperature()
        {
            Device device = NewDevice();
            // Temperature -12 must show as the signed short -12, 3300 mV as 3.300, the serial as
            // 4242, and coil 15 as 1 in row 9. DL must equal AV minus AN.
            device.Temperature = -12;
            device.SerialNumber = 4242;
            device.BatteryMillivolts = 3300;
            device.Coils[15] = true;
            Form1 form = Connected("tpRO");
            Click(form, "tpRO", "btnROReadSelected");
            Idle(form);
            int an = (int)Cell(form, "dataGridViewRO", 0, 1), av = (int)Cell(form, "dataGridViewRO", 1, 1);
            Assert.InRange(an, 950, 1050);
            Assert.Equal(av - an, (int)Cell(form, "dataGridViewRO", 2, 1));
            Assert.InRange((int)Cell(form, "dataGridViewRO", 3, 1), 150, 450);
            Assert.Equal(4242, Convert.ToInt32(Cell(form, "dataGridViewRO", 5, 1)));
            Assert.Equal("C03", Cell(form, "dataGridViewRO", 6, 1));
            Assert.Equal("3.300", Cell(form, "dataGridViewRO", 7, 1));
            Assert.Equal((short)-12, Cell(form, "dataGridViewRO", 8, 1));
            Assert.Equal(1, Convert.ToInt32(Cell(form, "dataGridViewRO", 9, 1)));
            Close(form);
        }

        [Fact]
        public void Poll_repeats_the_read_until_stopped_a_tab_change_or_a_failed_read()
        {
            Device device = NewDevice();
            Form1 form = Connected("tpRO");
            Button poll = Field<Button>(form, "btnPoll");
            Click(form, "tpRO", "btnPoll");
            Idle(form);
            Assert.Equal("Stop Poll", Ui(() => poll.Text));
            // Blanking the first value and waiting for it to come back proves a new poll has run,
            // and this is done twice. The button reads Stop Poll while polling.
            for (int i = 0; i < 2; i++)
            {
                SetCell(form, "dataGridViewRO", 0, 1, null);
                WaitFor(() => Cell(form, "dataGridViewRO", 0, 1) != null, "a poll");
            }
            Click(form, "tpRO", "btnPoll");
            Idle(form);
            Assert.Equal("Poll", Ui(() => poll.Text));

            Click(form, "tpRO", "btnPoll");
            Idle(form);
            // Changing tab straight on the UI thread must stop the poll without any click.
            Ui(() => Field<TabControl>(form, "tabControl1").SelectedTab = Field<TabPage>(form, "tpRW"));
            Assert.Equal("Poll", Ui(() => poll.Text));
            Assert.False(Ui(() => Field<Timer>(form, "PollTimer").Enabled));

            Click(form, "tpRO", "btnPoll");
            Idle(form);
            // With register 18 at 9, the next poll gets no reply. Its TIMEOUT box is answered
            // before anything waits for Idle, and the button returns to Poll.
            device.Holding[18] = 9;
            Assert.Equal("Error: TIMEOUT", Answer());
            Assert.Equal("Poll", Ui(() => poll.Text));
            Close(form);
        }

        [Fact]
        public void Booleans_read_and_write_coils_and_the_reset_rows_ask_first()
        {
            Device device = NewDevice();
            // Coils 2 and 6 set in advance must show in rows 2 and 6, since rows 0 to 7 map one to
            // one onto coils 0 to 7.
            device.Coils[2] = device.Coils[6] = true;
            Form1 form = Connected("tabPage1");
            Click(form, "tabPage1", "btnBoolReadSelected");
            Idle(form);
            for (int row = 0; row < 8; row++)
                Assert.Equal(device.Coils[row], Cell(form, "dataGridViewBools", row, 2));

            Click(form, "tabPage1", "btnBoolSelectAll");
            Idle(form);
            // With all rows ticked, row 0 is set and row 2 cleared, leaving coil 6 as it was.
            SetCell(form, "dataGridViewBools", 0, 2, true);
            SetCell(form, "dataGridViewBools", 2, 2, false);
            Click(form, "tabPage1", "btnBoolWriteSelected");
            Idle(form);
            Assert.Equal(new[] { true, false, false, false, false, false, true, false }, device.Coils.Take(8));

            // Select None runs on the UI thread before the SetCell calls that follow, because both
            // are queued there in order. Coil 15 and register 10 get values that only a reset
            // would change.
            Click(form, "tabPage1", "btnBoolSelectNone");
            device.Coils[15] = true;
            device.Holding[10] = 999;
            SetCell(form, "dataGridViewBools", 11, 0, true);
            SetCell(form, "dataGridViewBools", 11, 2, true);
            Click(form, "tabPage1", "btnBoolWriteSelected");
            // Ticking row 11 asks first. Answering No must leave coil 15 set and untick the row.
            Assert.StartsWith("Pig Detection Reset: Unit will return to listening mode.", Answer("No"));
            Idle(form);
            Assert.True(device.Coils[15]);
            Assert.False(Convert.ToBoolean(Cell(form, "dataGridViewBools", 11, 0)));

            foreach (int row in new[] { 9, 11 })
            {
                SetCell(form, "dataGridViewBools", row, 0, true);
                SetCell(form, "dataGridViewBools", row, 2, true);
            }
            // With rows 9 and 11 both ticked, two confirmations come in row order, the EEPROM
            // reset first. Answering Yes to both puts register 10 back to its default and clears
            // coil 15.
            Click(form, "tabPage1", "btnBoolWriteSelected");
            Assert.StartsWith("EEPROM Reset: DETECTION parameters will be reset", Answer("Yes"));
            Assert.StartsWith("Pig Detection Reset:", Answer("Yes"));
            Idle(form);
            Assert.Equal(Device.Defaults[10], device.Holding[10]);
            Assert.False(device.Coils[15]);
            Close(form);
        }
    }
}
