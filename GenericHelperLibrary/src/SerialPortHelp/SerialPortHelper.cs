using GenericHelperLibrary.EventArg;
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace GenericHelperLibrary.SerialPortHelp
{
    /// <summary>
    /// Holds one shared SerialPort for the whole process, so only one port can be connected at a
    /// time.
    /// </summary>
    public static class SerialPortHelper
    {
        static bool _portIsOpen = false;
        public static bool PortIsOpen
        {
            get
            {
                return _portIsOpen;
            }

            set
            {
                // Every assignment raises PortOpened, even when the value does not change.
                _portIsOpen = value;
                // Raise an event in order to notify the UI that port state has changed
                OnPortOpened(new BoolEventArgs(_portIsOpen));
            }
        }

        /// <summary>
        /// Fixed line settings of 9600 baud, 8 data bits, no parity, one stop bit, applied on every
        /// OpenPort call.
        /// </summary>
        static int _baudRate = 9600;
        static int _dataBits = 8;
        static Parity _parity = Parity.None;
        static StopBits _stopBits = StopBits.One;
        static Microsoft.VisualBasic.Devices.Ports _ports = new Microsoft.VisualBasic.Devices.Ports();
        static string _connectedPortName = "";

        public static string ConnectedPortName
        {
            get
            {
                // Returns an empty string while the port is closed, so a stale name from an
                // earlier connection never leaks out.
                if (PortIsOpen)
                    return _connectedPortName;
                else
                    return "";
            }

            private set
            {
                _connectedPortName = value;
            }
        }

        public static event EventHandler<BoolEventArgs> PortOpened;

        private static void OnPortOpened(BoolEventArgs e)
        {
            EventHandler<BoolEventArgs> eh = PortOpened;

            if (eh != null)
            {
                //since the main form registers with an event and the
                //receiver must be in the UI thread THE FOLLOWING IS VERY IMPORTANT.
                if (PortOpened.Target is Control)
                {
                    Control targetForm = PortOpened.Target as Control;
                    targetForm.Invoke(PortOpened, null, e);
                }
                else
                {
                    eh(null, e);
                }
            }
        }

        public static SerialPort SerialPort { get; } = new SerialPort();

        public static string[] PortNames
        {
            get
            {
                return GetPortNames();
            }
        }

        #region Functions Shared By Attachments
        public static bool OpenSerialPort(this string portname)
        {
            return OpenPort(portname);
        }
        #endregion

        public static bool OpenPort(string portName)
        {
            bool found = false;

            // make sure the com port name in the text box is one of the available com ports
            foreach (string pName in _ports.SerialPortNames)
            {
                if (portName == pName)
                    found = true;
            }

            // if the com port name is not one of the available then return false
            if (found)
            {
                try
                {
                    // connect to the port
                    SerialPort.PortName = portName;
                    SerialPort.BaudRate = _baudRate;
                    SerialPort.DataBits = _dataBits;
                    SerialPort.Parity = _parity;
                    SerialPort.StopBits = _stopBits;
                    // Any failure to open, for example a port held by another program or the shared
                    // port already open, is reported as false rather than thrown.
                    SerialPort.Open();
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            if (SerialPort.IsOpen)
            {
                ConnectedPortName = portName;
                // Stale bytes from before the connection would otherwise be read as the start of
                // the first reply.
                SerialPort.DiscardInBuffer();
                SerialPort.DiscardOutBuffer();
                // Set last so that listeners are notified only after the name is stored and the
                // buffers are cleared.
                PortIsOpen = true;
                return true;
            }

            return false;
        }

        public static bool ClosePort()
        {
            // The short pause gives a transmission in progress time to leave the port before the
            // buffers are dropped.
            Thread.Sleep(100);
            try
            {
                SerialPort.DiscardInBuffer();
                SerialPort.DiscardOutBuffer();
                // Discarding on a port that is not open throws, so closing an already closed port
                // returns false and leaves PortIsOpen unchanged.
                SerialPort.Close();
                PortIsOpen = false;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        static string[] GetPortNames()
        {
            if (_ports.SerialPortNames.Count > 0)
            {
                int i = 0;
                string[] ports = new string[_ports.SerialPortNames.Count];
                foreach (string comPort in _ports.SerialPortNames)
                {
                    ports[i] = comPort;
                    i++;
                }
                return ports;
            }
            else
            {
                // With no ports present this returns a single empty entry rather than an empty
                // array, so a list bound to it still shows one item.
                return new string[] { "" };
            }
        }
    }
}
