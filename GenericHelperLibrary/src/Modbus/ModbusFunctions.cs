/*
 * Implements a Modbus RTU master over the serial port that SerialPortHelper exposes. Each public
 * call builds a request frame with a CRC-16, writes it, and reads a reply of the size expected for
 * that function, sending the request again if no full reply arrives in time. It then checks the
 * reply's CRC and exception code. Results come back two ways: the bool return value and the static
 * ModbusStatus, which every public call sets before returning. Sent and received bytes are added
 * as hex to one shared log string, which ModbusMessage hands back and clears.
 */
using System;
using System.Linq;
using GenericHelperLibrary.SerialPortHelp;

namespace GenericHelperLibrary.Modbus
{
    public static class ModbusFunctions
    {
        /// <summary>
        /// Total number of reply reads per request, counting the first: with 2, the request goes
        /// out at most twice.
        /// </summary>
        static int _maxAttempts = 2;
        /// <summary>
        /// Applied as the port's ReadTimeout, so each single ReadByte in GetResponse waits up to
        /// this many milliseconds.
        /// </summary>
        static int _timeout_ms = 500;

        /// <summary>
        /// Status of the most recent public call. Until a call sets it, it holds CRC_ERR, the
        /// enum's zero value.
        /// </summary>
        static ErrorNums _modbusStatus;

        /// <summary>
        /// Collects "Tx:" and "Rx:" hex dumps across calls until ModbusMessage is read. It starts
        /// as null, which string concatenation treats as empty.
        /// </summary>
        static string _modbusMessage;

        public static ErrorNums ModbusStatus { get => _modbusStatus; }
        public static string ModbusMessage
        {
            get
            {
                // Reading is destructive: the log is cleared, so each read returns only the
                // traffic since the previous read, and a second read in a row returns an empty
                // string.
                string temp = _modbusMessage;
                _modbusMessage = "";
                return temp;
            }
        }

        /// <summary>
        /// Values 1 to 3 match the Modbus exception codes of the same number and are returned by
        /// CheckResponse for those codes; the other values are this library's own states.
        /// </summary>
        public enum ErrorNums
        {
            CRC_ERR = 0,
            ILLEGAL_FUNCTION = 1,
            ILLEGAL_DATA_ADDRESS = 2,
            ILLEGAL_DATA_VALUE = 3,
            SERIAL_PORT_NOT_OPEN = 4,
            UNKNOWN_ERROR = 5,
            TIMEOUT = 6,
            NO_ERROR = 7
        }


        //
        // Function: GetCRC
        //
        static void GetCRC(byte[] message, ref byte[] CRC)
        {

            // Modbus CRC-16: start at 0xFFFF and fold in each byte, then shift right eight times,
            // xoring with 0xA001 whenever the bit shifted out was 1.
            UInt16 CRCFull = 0xFFFF;
            char CRCLSB;

            // The last two bytes of the array are the CRC slot and are left out, so every caller
            // must pass a buffer with those two bytes already reserved at its end.
            for (int i = 0; i < (message.Length) - 2; i++)
            {
                CRCFull = (UInt16)(CRCFull ^ message[i]);

                for (int j = 0; j < 8; j++)
                {
                    CRCLSB = (char)(CRCFull & 0x0001);
                    CRCFull = (UInt16)((CRCFull >> 1) & 0x7FFF);

                    if (CRCLSB == 1)
                        CRCFull = (UInt16)(CRCFull ^ 0xA001);
                }
            }
            // The low byte goes in CRC[0], and callers place it before CRC[1], so the CRC is sent
            // low byte first.
            CRC[1] = (byte)((CRCFull >> 8) & 0xFF);
            CRC[0] = (byte)(CRCFull & 0xFF);
        }

        //
        // Function: BuildMessage
        //
        static void BuildMessage(byte SlaveAddress, byte RegType, UInt16 StartReg, UInt16 NbrRegisters, ref byte[] message)
        {

            // array to hold the CRC
            byte[] CRC = new byte[2];

            // address of the slave
            message[0] = SlaveAddress;

            // function
            message[1] = RegType;

            // high order of the starting register
            message[2] = (byte)(StartReg >> 8);
            // low order of the starting register
            message[3] = (byte)StartReg;

            // high order of the number of registers
            message[4] = (byte)(NbrRegisters >> 8);
            // low order of the number of registers
            message[5] = (byte)NbrRegisters;

            //Obtain the CRC
            GetCRC(message, ref CRC);


            //Load the CRC 
            message[message.Length - 2] = CRC[0];
            // The CRC covers every byte but these two, including any payload the caller wrote
            // after byte 5 before calling; WriteMultipleHoldingRegisters relies on this.
            message[message.Length - 1] = CRC[1];
        }

        //
        // Function:  CheckResponse
        //
        static ErrorNums CheckResponse(byte[] response)
        {
            //Perform a basic CRC check:
            byte[] CRC = new byte[2];

            // An exception reply fills only the first 5 bytes of the buffer, so its CRC is checked
            // over those alone.
            if ((response[1] & 0x80) == 0x80)
                Array.Resize(ref response, 5);

            // Array.Resize above replaces only this method's copy of the reference, so the
            // caller's buffer keeps its length. For a normal reply the whole buffer is checked;
            // for example, a 2-register read has a 9-byte buffer, so bytes 0 to 6 are hashed and
            // compared with bytes 7 and 8.
            GetCRC(response, ref CRC);

            // The CRC check comes first, so a corrupted exception reply is reported as CRC_ERR
            // rather than by its exception code.
            if (CRC[0] != response[response.Length - 2] || CRC[1] != response[response.Length - 1])
                return ErrorNums.CRC_ERR;

            // A function code with its high bit set marks an exception reply, and byte 2 then
            // holds the exception code.
            if ((response[1] & 0x80) == 0x80)
            {
                if (response[2] == 1)
                    return ErrorNums.ILLEGAL_FUNCTION;

                if (response[2] == 2)
                    return ErrorNums.ILLEGAL_DATA_ADDRESS;

                if (response[2] == 3)
                    return ErrorNums.ILLEGAL_DATA_VALUE;

                // Any exception code other than 1 to 3 becomes UNKNOWN_ERROR.
                return ErrorNums.UNKNOWN_ERROR;
            }
            else
                return ErrorNums.NO_ERROR;
        }


        //
        // Function: GetResponse (Gets a response from an attached modbus slave)
        //
        static bool GetResponse(ref byte[] response)
        {
            // Every ReadByte below waits at most this long, so a slave that stays silent or stops
            // mid-frame ends the read with an exception, which is caught below.
            SerialPortHelper.SerialPort.ReadTimeout = _timeout_ms;

            // The "Rx:" header is logged even when no byte arrives.
            _modbusMessage += Environment.NewLine + "Rx: ";

            try
            {
                // The first two bytes, the slave address and the function code, decide how many
                // more bytes to read.
                for (int i = 0; i < 2; i++)
                {
                    response[i] = (byte)SerialPortHelper.SerialPort.ReadByte();
                }

                _modbusMessage += response[0].ToString("X2") + " " + response[1].ToString("X2") + " ";

                // if there is an error we only want to get 3 bytes
                if ((response[1] & 0x80) == 0x80)
                {
                    // An exception reply is five bytes: address, function code with its high bit
                    // set, exception code, and two CRC bytes.
                    for (int i = 2; i < 5; i++)
                    {
                        response[i] = (byte)SerialPortHelper.SerialPort.ReadByte();
                        _modbusMessage += response[i].ToString("X2") + " ";
                    }
                }
                else
                {
                    // get the rest of the response
                    for (int i = 2; i < response.Length; i++)
                    {
                        // The caller's buffer length sets the number of bytes read, so a reply
                        // shorter than expected times out and counts as a failed attempt.
                        response[i] = (byte)SerialPortHelper.SerialPort.ReadByte();
                        _modbusMessage += response[i].ToString("X2") + " ";
                    }
                }
            }
            catch (Exception)
            {
                // Any read failure, a timeout included, returns false so the caller can resend.
                // Bytes already stored in response stay in place.
                _modbusMessage += Environment.NewLine;
                return false;
            }
            _modbusMessage += Environment.NewLine + Environment.NewLine;
            return true;
        }



        //
        // Function:    ReadCoils
        //
        static public bool ReadCoils(byte SlaveAddress, UInt16 StartReg, UInt16 NbrRegisters, ref byte[] values)
        {
            if (SerialPortHelper.SerialPort.IsOpen)
            {
                byte[] message = new byte[8];
                // Coils are packed eight to a byte, rounded up: 10 coils give 1 + 9/8 = 2 data
                // bytes, and 8 coils give 1. Integer division truncates toward zero, so a count of
                // 0 also gives 1.
                int bytes = 1 + ((NbrRegisters - 1) / 8);
                // The reply is address, function, byte count, the data bytes, and two CRC bytes,
                // hence five bytes plus the data.
                byte[] response = new byte[5 + bytes];
                BuildMessage(SlaveAddress, 0x01, StartReg, NbrRegisters, ref message);
                SendDataToSerialPort(message);

                // get the response
                int i = 1;
                bool received;
                // The assignment inside the condition keeps the last result in received. With
                // _maxAttempts at 2, this reads at most twice and resends once.
                while (!(received = GetResponse(ref response)) && i < _maxAttempts)
                {
                    SendDataToSerialPort(message);
                    i++;
                }

                // Timeout
                if (!received)
                {
                    _modbusStatus = ErrorNums.TIMEOUT;
                    return false;
                }

                // Only a reply that arrived in full reaches the CRC and exception check.
                _modbusStatus = CheckResponse(response);
                // On success the data starts at index 3, after address, function and byte count,
                // and is copied as packed coil bits. values must hold at least that many bytes.
                if (_modbusStatus == ErrorNums.NO_ERROR)
                {
                    //walk though the coils in the array
                    for (int j = 0; j < response.Length - 5; j++)
                    {
                        //Put it in the list
                        values[j] = response[j + 3];
                    }
                    return true;
                }
                else
                    return false;
            }
            else
            {
                _modbusStatus = ErrorNums.SERIAL_PORT_NOT_OPEN;
                return false;
            }
        }

        //
        // Function: ReadMultipleHoldingRegisters
        //
        static public bool ReadMultipleHoldingRegisters(byte SlaveAddress, UInt16 StartReg, UInt16 NbrRegisters, ref UInt16[] values)
        {
            if (SerialPortHelper.SerialPort.IsOpen)
            {
                byte[] message = new byte[8];
                // Each register takes two bytes, so 3 registers need 5 + 6 = 11 bytes.
                byte[] response = new byte[5 + (2 * NbrRegisters)];

                BuildMessage(SlaveAddress, 0x03, StartReg, NbrRegisters, ref message);
                SendDataToSerialPort(message);

                // get the response        
                int i = 1;
                bool received;
                while (!(received = GetResponse(ref response)) && i < _maxAttempts)
                {
                    SendDataToSerialPort(message);
                    i++;
                }

                // Timeout
                if (!received)
                {
                    _modbusStatus = ErrorNums.TIMEOUT;
                    return false;
                }

                _modbusStatus = CheckResponse(response);
                // Registers arrive high byte first: bytes 0x01 and 0x2C at indexes 3 and 4 give
                // values[0] = 0x012C = 300. values must hold NbrRegisters entries.
                if (_modbusStatus == ErrorNums.NO_ERROR)
                {
                    //walk though the holding registers in the array
                    for (int j = 0; j < (response.Length - 5) / 2; j++)
                    {
                        //Put it in the list of UInt16's
                        values[j] = response[(2 * j + 3)];
                        // After the shift the low eight bits are zero, so adding the low byte
                        // fills them without a carry.
                        values[j] <<= 8;
                        values[j] += response[(2 * j + 4)];
                    }
                    return true;
                }
                else
                    return false;
            }
            else
            {
                _modbusStatus = ErrorNums.SERIAL_PORT_NOT_OPEN;
                return false;
            }
        }

        //
        // Function: ReadMultipleInputRegisters
        //
        static public bool ReadMultipleInputRegisters(byte SlaveAddress, UInt16 StartReg, UInt16 NbrRegisters, ref UInt16[] values)
        {
            if (SerialPortHelper.SerialPort.IsOpen)
            {
                byte[] message = new byte[8];
                byte[] response = new byte[5 + (2 * NbrRegisters)];

                // Same frame and decoding as the holding-register read, but with function code
                // 0x04 instead of 0x03.
                BuildMessage(SlaveAddress, 0x04, StartReg, NbrRegisters, ref message);
                SendDataToSerialPort(message);

                // get the response
                int i = 1;
                bool received;
                while (!(received = GetResponse(ref response)) && i < _maxAttempts)
                {
                    SendDataToSerialPort(message);
                    i++;
                }

                // Timeout
                if (!received)
                {
                    _modbusStatus = ErrorNums.TIMEOUT;
                    return false;
                }

                _modbusStatus = CheckResponse(response);
                if (_modbusStatus == ErrorNums.NO_ERROR)
                {
                    //walk though the input registers in the array
                    for (int j = 0; j < (response.Length - 5) / 2; j++)
                    {
                        //Put it in the list of UInt16's
                        values[j] = response[(2 * j + 3)];
                        values[j] <<= 8;
                        values[j] += response[(2 * j + 4)];
                    }
                    return true;
                }
                else
                    return false;
            }
            else
            {
                _modbusStatus = ErrorNums.SERIAL_PORT_NOT_OPEN;
                return false;
            }
        }

        //
        //
        // Function:  WriteSingleCoil
        // 
        static public bool WriteSingleCoil(byte SlaveAddress, UInt16 RegAddress, UInt16 value)
        {
            // if the port is still open
            if (SerialPortHelper.SerialPort.IsOpen)
            {
                byte[] message = new byte[8];
                // A normal reply to this request is eight bytes, the same length as the request.
                byte[] response = new byte[8];

                // Any non-zero value means ON and is sent as 0xFF00, while zero is sent as 0x0000.
                // BuildMessage carries it in the field it otherwise uses for the register count.
                if (value > 0)
                    value = 0xFF00;

                BuildMessage(SlaveAddress, 0x05, RegAddress, value, ref message);
                SendDataToSerialPort(message);

                // get the response
                int i = 1;
                bool received;
                while (!(received = GetResponse(ref response)) && i < _maxAttempts)
                {
                    SendDataToSerialPort(message);
                    i++;
                }

                // Timeout
                if (!received)
                {
                    _modbusStatus = ErrorNums.TIMEOUT;
                    return false;
                }

                _modbusStatus = CheckResponse(response);
                if (_modbusStatus == ErrorNums.NO_ERROR)
                {
                    return true;
                }
                else
                    return false;
            }
            else
            {
                _modbusStatus = ErrorNums.SERIAL_PORT_NOT_OPEN;
                return false;
            }
        }

        //
        // Function:  WriteHoldingRegister
        // 
        static public bool WriteHoldingRegister(byte SlaveAddress, UInt16 Register, UInt16 value)
        {
            //If the port is still open
            if (SerialPortHelper.SerialPort.IsOpen)
            {
                byte[] message = new byte[8];
                byte[] response = new byte[8];

                // For function 0x06, BuildMessage's count field carries the register's new value.
                BuildMessage(SlaveAddress, 0x06, Register, value, ref message);
                SendDataToSerialPort(message);

                // get the response
                int i = 1;
                bool received;
                while (!(received = GetResponse(ref response)) && i < _maxAttempts)
                {
                    SendDataToSerialPort(message);
                    i++;
                }

                // Timeout
                if (!received)
                {
                    _modbusStatus = ErrorNums.TIMEOUT;
                    return false;
                }

                _modbusStatus = CheckResponse(response);
                if (_modbusStatus == ErrorNums.NO_ERROR)
                {
                    return true;
                }
                else
                    return false;
            }
            else
            {
                _modbusStatus = ErrorNums.SERIAL_PORT_NOT_OPEN;
                return false;
            }
        }

        //
        // Function:  WriteMultipleHoldingRegisters
        // 
        static public bool WriteMultipleHoldingRegisters(byte SlaveAddress, UInt16 StartReg, UInt16 NbrRegisters, UInt16[] values)
        {
            // if the port is still open
            if (SerialPortHelper.SerialPort.IsOpen)
            {
                // Layout: 6 header bytes, the byte count at index 6, two bytes per register from
                // index 7, then two CRC bytes. For example, 2 registers give 9 + 4 = 13 bytes.
                byte[] message = new byte[9 + (2 * NbrRegisters)];
                // The normal reply is eight bytes: address, function, start register, count, and
                // CRC.
                byte[] response = new byte[8];

                //Add the number of bytes
                message[6] = (byte)(NbrRegisters * 2);

                // values must have at least NbrRegisters entries, and each is written high byte
                // first.
                for (int i = 0; i < NbrRegisters; i++)
                {
                    message[7 + 2 * i] = (byte)(values[i] >> 8);
                    message[8 + 2 * i] = (byte)(values[i]);
                }


                // This call comes after the payload is in place because BuildMessage computes the
                // CRC over the whole array. It overwrites only bytes 0 to 5 and the last two
                // bytes.
                BuildMessage(SlaveAddress, 0x10, StartReg, NbrRegisters, ref message);
                SendDataToSerialPort(message);

                // get the response
                int ii = 1;
                bool received;
                while (!(received = GetResponse(ref response)) && ii < _maxAttempts)
                {
                    SendDataToSerialPort(message);
                    ii++;
                }

                // Timeout
                if (!received)
                {
                    _modbusStatus = ErrorNums.TIMEOUT;
                    return false;
                }

                _modbusStatus = CheckResponse(response);
                if (_modbusStatus == ErrorNums.NO_ERROR)
                {
                    return true;
                }
                else
                    return false;
            }
            else
            {
                _modbusStatus = ErrorNums.SERIAL_PORT_NOT_OPEN;
                return false;
            }
        }

        static bool SendDataToSerialPort(byte[] message)
        {
            try
            {
                // Bytes left over from an earlier, late reply are dropped so they are not read as
                // the reply to this request.
                SerialPortHelper.SerialPort.DiscardInBuffer();
                SerialPortHelper.SerialPort.DiscardOutBuffer();
                SerialPortHelper.SerialPort.Write(message, 0, message.Length);
            }
            catch (Exception)
            {
                // A failed write logs nothing. The public methods do not check this result, so a
                // failed write shows up as TIMEOUT once the reads run out.
                return false;
            }

            // The request is logged only after it has been written.
            _modbusMessage += "Tx: ";
            foreach (byte b in message)
            {
                _modbusMessage += b.ToString("X2") + " ";
            }

            return true;
        }
    }
}
