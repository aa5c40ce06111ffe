/*
 * Runs one pass of Modbus RTU traffic against slave 1 through the helper library's static port and
 * Modbus classes, printing each result followed by the library's ModbusStatus. The port is opened
 * before any Modbus call and closed at the end. The exit code is 1 only when opening fails;
 * otherwise it is 0, whatever the Modbus replies were.
 */
using System;
using GenericHelperLibrary.Modbus;
using GenericHelperLibrary.SerialPortHelp;

namespace Example
{
    /// <summary>
    /// Uses the helper library as a caller would: opens a port, talks Modbus RTU to slave 1 and
    /// closes the port. Usage: Example.exe [port name], /dev/ttyUSB0 by default.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            string portName = args.Length > 0 ? args[0] : "/dev/ttyUSB0";
            // The handler is added before the port is opened, so it is already in place for
            // anything the open raises.
            SerialPortHelper.PortOpened += (sender, e) => Console.WriteLine("PortOpened: " + e.Value);

            Console.WriteLine("Ports: " + string.Join(" ", SerialPortHelper.PortNames));
            if (!portName.OpenSerialPort())
            {
                Console.WriteLine("Can't open " + portName);
                return 1;
            }
            Console.WriteLine("Connected to " + SerialPortHelper.ConnectedPortName);

            ushort[] input = new ushort[2];
            // Registers 14 and 15 are read into a two-element array, one element per register.
            ModbusFunctions.ReadMultipleInputRegisters(1, 14, 2, ref input);
            Console.WriteLine("Input 14-15: {0} {1} ({2})", input[0], input[1], ModbusFunctions.ModbusStatus);

            ushort[] holding = new ushort[2];
            ModbusFunctions.ReadMultipleHoldingRegisters(1, 10, 2, ref holding);
            Console.WriteLine("Holding 10-11: {0} {1} ({2})", holding[0], holding[1], ModbusFunctions.ModbusStatus);

            byte[] coils = new byte[1];
            ModbusFunctions.ReadCoils(1, 0, 8, ref coils);
            // The single byte is shown as eight binary digits, most significant bit first, padded
            // on the left with zeros.
            Console.WriteLine("Coils 0-7: {0} ({1})", Convert.ToString(coils[0], 2).PadLeft(8, '0'), ModbusFunctions.ModbusStatus);

            ModbusFunctions.WriteHoldingRegister(1, 16, 90);
            Console.WriteLine("Write 90 to holding 16: " + ModbusFunctions.ModbusStatus);
            // The two-element array is reused for a one-register read, and only its first element
            // is printed.
            ModbusFunctions.ReadMultipleHoldingRegisters(1, 16, 1, ref holding);
            Console.WriteLine("Holding 16: {0} ({1})", holding[0], ModbusFunctions.ModbusStatus);

            Console.WriteLine("Traffic:" + ModbusFunctions.ModbusMessage);
            Console.WriteLine("Closed: " + SerialPortHelper.ClosePort());
            return 0;
        }
    }
}
