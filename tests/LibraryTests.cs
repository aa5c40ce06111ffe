using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DeviceStandIn;
using GenericHelperLibrary.DateTimeHelp;
using GenericHelperLibrary.EventArg;
using GenericHelperLibrary.Modbus;
using GenericHelperLibrary.ReflectionHelp;
using GenericHelperLibrary.SerialPortHelp;
using GenericHelperLibrary.StringHelp;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    /// <summary>
    /// The helper library's jobs L1 to L6, called as a caller of the library calls them.
    /// </summary>
    public class LibraryTests
    {
        public class Address
        {
            public string Street { get; set; }
            public int Number { get; set; }
        }

        public class Person
        {
            public string Name { get; set; }
            public Address Address { get; set; }
        }

        [Fact]
        public void Serial_port_opens_a_listed_port_reports_it_and_closes_it()
        {
            NewDevice();
            var reports = new List<bool>();
            // PortOpened is a static event, so the handler is removed in finally; left attached,
            // it would keep adding to this list in later tests. The expected reports are true on
            // open and false on close.
            EventHandler<BoolEventArgs> report = (sender, e) => reports.Add(e.Value);
            SerialPortHelper.PortOpened += report;
            try
            {
                Assert.Contains(Port, SerialPortHelper.PortNames);
                Assert.True(Port.OpenSerialPort());
                Assert.True(SerialPortHelper.PortIsOpen);
                Assert.Equal(Port, SerialPortHelper.ConnectedPortName);
                Assert.True(SerialPortHelper.ClosePort());
                // After closing, the connected name is the empty string.
                Assert.Equal("", SerialPortHelper.ConnectedPortName);
                Assert.Equal(new[] { true, false }, reports);
            }
            finally
            {
                SerialPortHelper.PortOpened -= report;
            }
        }

        [Fact]
        public void Serial_port_refuses_a_name_that_is_not_listed_a_second_open_and_a_second_close()
        {
            NewDevice();
            // A name missing from PortNames is refused without opening anything. A second open of
            // an open port returns false and keeps the first connection. A second close returns
            // false.
            Assert.False(SerialPortHelper.OpenPort("/dev/ttyUSB9"));
            Assert.False(SerialPortHelper.PortIsOpen);
            Assert.True(SerialPortHelper.OpenPort(Port));
            Assert.False(SerialPortHelper.OpenPort(Port));
            Assert.Equal(Port, SerialPortHelper.ConnectedPortName);
            Assert.True(SerialPortHelper.ClosePort());
            Assert.False(SerialPortHelper.ClosePort());
        }

        [Fact]
        public void Modbus_master_reads_and_writes_registers_and_coils_and_logs_the_traffic()
        {
            Device device = NewDevice();
            SerialPortHelper.OpenPort(Port);
            // Reading ModbusMessage hands back the traffic log and empties it, as the empty read
            // after the first check shows, so this read clears anything an earlier test left.
            string discarded = ModbusFunctions.ModbusMessage;

            ushort[] input = new ushort[2];
            // The request is slave 1, function 4, start 14 (00 0E), count 2 (00 02), then the CRC.
            // The reply carries 4 data bytes: 13 89 = 5001, then 43 03, filling the two slots in
            // order. Only the start of the log is compared, so the reply's CRC goes unchecked.
            Assert.True(ModbusFunctions.ReadMultipleInputRegisters(1, 14, 2, ref input));
            Assert.Equal(new ushort[] { 5001, 0x4303 }, input);
            Assert.Equal(ModbusFunctions.ErrorNums.NO_ERROR, ModbusFunctions.ModbusStatus);
            Assert.StartsWith("Tx: 01 04 00 0E 00 02 10 08 " + Environment.NewLine + "Rx: 01 04 04 13 89 43 03 ", ModbusFunctions.ModbusMessage);
            Assert.Equal("", ModbusFunctions.ModbusMessage);

            // Register 16 is written alone, and 10 and 11 together. The 7 registers read from 10
            // end at 16, so holding[6] shows the single write.
            Assert.True(ModbusFunctions.WriteHoldingRegister(1, 16, 90));
            Assert.True(ModbusFunctions.WriteMultipleHoldingRegisters(1, 10, 2, new ushort[] { 700, 400 }));
            ushort[] holding = new ushort[7];
            Assert.True(ModbusFunctions.ReadMultipleHoldingRegisters(1, 10, 7, ref holding));
            Assert.Equal(new ushort[] { 700, 400, 90 }, new[] { holding[0], holding[1], holding[6] });
            Assert.Equal(90, device.Holding[16]);

            // Coils come back packed eight to a byte, lowest address in the lowest bit. Ten coils
            // from 0 take 2 bytes, and coil 3 on gives 0x08. Coil 9, switched off, sits in bit 1
            // of the second byte. The other coils of a fresh device read as off.
            Assert.True(ModbusFunctions.WriteSingleCoil(1, 3, 1));
            Assert.True(ModbusFunctions.WriteSingleCoil(1, 9, 0));
            byte[] coils = new byte[2];
            Assert.True(ModbusFunctions.ReadCoils(1, 0, 10, ref coils));
            Assert.Equal(new byte[] { 0x08, 0x00 }, coils);
            SerialPortHelper.ClosePort();
        }

        [Fact]
        public void Modbus_master_reports_a_closed_port_a_silent_slave_and_the_slaves_exception()
        {
            NewDevice();
            ushort[] values = new ushort[4];
            // With the port closed, the read fails with its own status.
            Assert.False(ModbusFunctions.ReadMultipleHoldingRegisters(1, 0, 1, ref values));
            Assert.Equal(ModbusFunctions.ErrorNums.SERIAL_PORT_NOT_OPEN, ModbusFunctions.ModbusStatus);

            SerialPortHelper.OpenPort(Port);
            Assert.False(ModbusFunctions.ReadMultipleInputRegisters(7, 0, 1, ref values));
            Assert.Equal(ModbusFunctions.ErrorNums.TIMEOUT, ModbusFunctions.ModbusStatus);
            Assert.False(ModbusFunctions.ReadMultipleInputRegisters(1, 40, 4, ref values));
            Assert.Equal(ModbusFunctions.ErrorNums.ILLEGAL_DATA_ADDRESS, ModbusFunctions.ModbusStatus);
            SerialPortHelper.ClosePort();
        }

        [Fact]
        public void Event_args_carry_the_value_they_were_made_with()
        {
            Assert.True(new BoolEventArgs(true).Value);
            Assert.Equal(42, new IntEventArgs(42).Value);
            Assert.Equal("COM3", new StringEventArgs("COM3").Value);
        }

        [Fact]
        public void Date_time_text_has_its_two_forms()
        {
            // Form 1 is yyMMdd HHmmss: 5 March 2024, 14:07:09 gives 240305 140709. Without an
            // argument it formats the current time, checked by parsing it back within 5 seconds.
            Assert.Equal("240305 140709", DateTimeHelper.GetFormattedDateTime1(new DateTime(2024, 3, 5, 14, 7, 9)));
            DateTime now = DateTime.ParseExact(DateTimeHelper.GetFormattedDateTime1(), "yyMMdd HHmmss", null);
            Assert.InRange((DateTime.Now - now).TotalSeconds, 0, 5);
            // Form 2 is abbreviated day, day number, abbreviated month and four-digit year, then
            // the time, then the UTC offset, with four spaces between the three parts.
            Assert.Matches(new Regex(@"^\w{3}, \d{2} \w{3}, \d{4}    \d{2}:\d{2}:\d{2}    UTC [+-]\d{2}:\d{2}$"), DateTimeHelper.GetFormattedDateTime2());
        }

        [Fact]
        public void Replace_first_and_last_change_one_occurrence_only()
        {
            // Only the first or last match changes, and a string without the pattern comes back
            // unchanged.
            Assert.Equal("a+b-c", "a-b-c".ReplaceFirst("-", "+"));
            Assert.Equal("a-b+c", "a-b-c".ReplaceLast("-", "+"));
            Assert.Equal("abc", "abc".ReplaceFirst("-", "+"));
            Assert.Equal("abc", "abc".ReplaceLast("-", "+"));
        }

        [Fact]
        public void Reflection_gets_and_sets_dotted_paths_and_lists_properties_of_exact_types()
        {
            var person = new Person { Name = "Ann", Address = new Address { Street = "Main" } };
            // A dotted path walks from property to property, so Address.Number sets the number on
            // the nested address.
            person.SetPropValue("Address.Number", 5);
            Assert.Equal(5, person.GetPropValue("Address.Number"));
            Assert.Equal("Ann", person.GetPropValue("Name"));
            // Only properties whose type is in the list are returned. The Address property is left
            // out, and Name is the only entry.
            Assert.Equal(new Dictionary<string, object> { { "Name", "Ann" } }, person.GetDictionaryOfProperties(new List<Type> { typeof(string) }));

            person.Address = null;
            // A null step on the path gives null when reading but throws NullReferenceException
            // when writing.
            Assert.Null(person.GetPropValue("Address.Street"));
            Assert.Throws<NullReferenceException>(() => person.SetPropValue("Address.Street", "High"));
        }
    }
}
