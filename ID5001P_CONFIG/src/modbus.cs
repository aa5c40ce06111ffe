using System.IO.Ports;
using GenericHelperLibrary.Modbus;
using GenericHelperLibrary.SerialPortHelp;

namespace ID5000_CONFIG
{
    /// <summary>
    /// The form's view of the Modbus master. Every member hands on to the helper library, which
    /// holds the one serial port and the Modbus RTU logic.
    /// </summary>
    public class modbus
    {
        const byte READ_HOLDING = 0x03;

        public string modbusStatus
        {
            get
            {
                return ModbusFunctions.ModbusStatus.ToString();
            }
        }

        /// <summary>
        /// SerialPortHelper applies its own fixed line settings of 9600 8N1, the only ones the form
        /// offers, so only the port name is handed on.
        /// </summary>
        public bool Open(string portName, int baudRate, int databits, Parity parity, StopBits stopBits)
        {
            return SerialPortHelper.OpenPort(portName);
        }

        public bool Close()
        {
            return SerialPortHelper.ClosePort();
        }

        public bool SendFc1(byte function, byte address, ushort start, ushort registers, ref byte[] values)
        {
            return ModbusFunctions.ReadCoils(address, start, registers, ref values);
        }

        public bool SendFc3_4(byte function, byte address, ushort start, ushort registers, ref ushort[] values)
        {
            if (function == READ_HOLDING)
                return ModbusFunctions.ReadMultipleHoldingRegisters(address, start, registers, ref values);
            return ModbusFunctions.ReadMultipleInputRegisters(address, start, registers, ref values);
        }

        public bool SendFc5(byte address, ushort coil, ushort value)
        {
            return ModbusFunctions.WriteSingleCoil(address, coil, value);
        }

        public bool SendFc16(byte address, ushort start, ushort registers, ushort[] values)
        {
            return ModbusFunctions.WriteMultipleHoldingRegisters(address, start, registers, values);
        }
    }
}
