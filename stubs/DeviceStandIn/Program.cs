// Serves a Device as a Modbus RTU slave on a serial port (the stand-in's end of the socat pty
// pair). Under Mono it needs stubs/bin/ptyioctl.so in LD_PRELOAD to open a pty.
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace DeviceStandIn
{
    public class Slave
    {
        readonly SerialPort port;

        public Device Device { get; set; }

        public Slave(string path, Device device)
        {
            port = new SerialPort(path, 9600, Parity.None, 8, StopBits.One);
            // A frame ends when no new byte comes for this long.
            port.ReadTimeout = 20;
            Device = device;
        }

        public void Start()
        {
            port.Open();
            new Thread(Serve) { IsBackground = true, Name = "DeviceStandIn" }.Start();
        }

        void Serve()
        {
            var frame = new MemoryStream();
            var buf = new byte[256];
            while (true)
            {
                try
                {
                    int n = port.Read(buf, 0, buf.Length);
                    frame.Write(buf, 0, n);
                    continue;
                }
                catch (TimeoutException) { }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("DeviceStandIn: " + ex.Message);
                    return;
                }
                if (frame.Length == 0) continue;
                byte[] request = frame.ToArray();
                frame.SetLength(0);
                try
                {
                    byte[] reply = Device.Handle(request);
                    if (reply != null) port.Write(reply, 0, reply.Length);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("DeviceStandIn: " + ex.Message);
                }
            }
        }

        static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: mono DeviceStandIn.exe PORT  (e.g. /tmp/id5001p-device)");
                Environment.Exit(2);
            }
            new Slave(args[0], new Device()).Start();
            Console.WriteLine("DeviceStandIn: ID5001P stand-in serving " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
