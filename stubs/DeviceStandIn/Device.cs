// A plain stand-in for the ID5001P pig signaller, which is not here: its register memory and
// its Modbus RTU slave logic, as the program uses them.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DeviceStandIn
{
    // One stored event: its date (year 2000 = no time stamp), the settings at the time
    // (holding 0-15 order) and 104 samples of AN, AV and PIB.
    public class StoredEvent
    {
        public ushort Year, Month, Day, Hour, Minute, Second;
        public ushort[] Settings = new ushort[16];
        public int[] AN = new int[104];
        public int[] AV = new int[104];
        public int[] PIB = new int[104];
    }

    public class Device
    {
        // Holding 0-19: UF, LF, NA, ANT, AVT, HWG, DT, ODHH, ODMM, ODSS, HT, LT, SG, ANO,
        // CL listening (4.0 mA), CL detected (20.0 mA), LCD contrast, LCD backlight
        // (150 Hz, 50 %), slave address, language.
        public static readonly ushort[] Defaults =
        {
            50, 10, 10, 20, 20, 2, 10, 0, 0, 5, 600, 300, 100, 0, 10923, 54613, 80, 15050, 1, 0
        };

        public ushort[] Holding = new ushort[40];
        public bool[] Coils = new bool[21];
        public List<StoredEvent> Events = new List<StoredEvent>();
        public short Temperature = 23;
        public ushort BatteryMillivolts = 3600;
        public ushort SerialNumber = 12345;
        public ushort FirmwareType = 5001;
        public ushort FirmwareVersion = ('C' << 8) | 3;

        readonly object gate = new object();
        readonly Stopwatch uptime = Stopwatch.StartNew();
        DateTime lastTick = DateTime.UtcNow;

        public Device()
        {
            Array.Copy(Defaults, Holding, 20);
            SetClock(DateTime.Now);
            Holding[38] = 1;
            Events.Add(MakeEvent(2024, 3, 5, 14, 7, 9, 600, 300, 0));
            Events.Add(MakeEvent(2000, 1, 1, 0, 0, 0, 600, 300, 1));
            Events.Add(MakeEvent(2025, 1, 20, 8, 30, 0, 250, 500, 2));
        }

        // Samples 0.5 s apart: a noise floor, then AV rising over the last seconds as the pig passes.
        static StoredEvent MakeEvent(int y, int mo, int d, int h, int mi, int s, ushort ht, ushort lt, int seed)
        {
            var e = new StoredEvent
            {
                Year = (ushort)y, Month = (ushort)mo, Day = (ushort)d,
                Hour = (ushort)h, Minute = (ushort)mi, Second = (ushort)s
            };
            Array.Copy(Defaults, e.Settings, 16);
            e.Settings[10] = ht;
            e.Settings[11] = lt;
            e.Settings[12] = (ushort)(100 + 50 * seed);
            for (int i = 0; i < 104; i++)
            {
                int noise = (i * 37 + seed * 11) % 23 - 11;
                int rise = i > 89 ? 60 * (i - 89) : 0;
                e.AN[i] = 1000 + noise;
                e.AV[i] = e.AN[i] + 20 + (i * 13 + seed) % 17 + rise;
                e.PIB[i] = 200 + (e.AV[i] - e.AN[i]) / 4;
            }
            return e;
        }

        void SetClock(DateTime t)
        {
            Holding[32] = (ushort)t.Year; Holding[33] = (ushort)t.Month; Holding[34] = (ushort)t.Day;
            Holding[35] = (ushort)t.Hour; Holding[36] = (ushort)t.Minute; Holding[37] = (ushort)t.Second;
        }

        // Moves the clock in holding 32-37 on by the whole seconds passed (left alone if not a valid date).
        void TickClock()
        {
            int secs = (int)(DateTime.UtcNow - lastTick).TotalSeconds;
            if (secs <= 0) return;
            lastTick = lastTick.AddSeconds(secs);
            try
            {
                SetClock(new DateTime(Holding[32], Holding[33], Holding[34], Holding[35], Holding[36], Holding[37]).AddSeconds(secs));
            }
            catch (ArgumentException) { }
        }

        // Live AN, AV, DL, PIB from the time since start; latches coil 15 when DL is above HT.
        int[] Live()
        {
            double t = uptime.Elapsed.TotalSeconds;
            int an = (int)(1000 + 40 * Math.Sin(2 * Math.PI * t / 7));
            int dl = (int)(400 - 400 * Math.Cos(2 * Math.PI * t / 30));
            int pib = (int)(200 + dl / 4 + 20 * Math.Sin(2 * Math.PI * t / 3));
            if (dl > Holding[10]) Coils[15] = true;
            return new[] { an, an + dl, dl, pib };
        }

        StoredEvent Selected()
        {
            int n = Holding[38];
            return n >= 1 && n <= Events.Count ? Events[n - 1] : null;
        }

        // One register of the selected event's record at the given offset.
        static ushort RecordWord(StoredEvent e, int offset)
        {
            if (e == null) return 0;
            if (offset >= 4 && offset <= 19) return e.Settings[offset - 4];
            if (offset < 20 || offset > 643) return 0;
            int v = (offset - 20) / 2, sample = v / 3;
            int value = v % 3 == 0 ? e.AN[sample] : v % 3 == 1 ? e.AV[sample] : e.PIB[sample];
            return (offset - 20) % 2 == 0 ? (ushort)(value >> 16) : (ushort)value;
        }

        ushort InputRegister(int reg, int[] live)
        {
            StoredEvent e = Selected();
            if (reg < 8) return reg % 2 == 0 ? (ushort)(live[reg / 2] >> 16) : (ushort)live[reg / 2];
            if (reg >= 26) return RecordWord(e, Holding[39] + reg - 26);
            switch (reg)
            {
                case 8: return (ushort)Events.Count;
                case 14: return FirmwareType;
                case 15: return FirmwareVersion;
                case 16: return e == null ? (ushort)0 : e.Year;
                case 17: return e == null ? (ushort)0 : e.Month;
                case 18: return e == null ? (ushort)0 : e.Day;
                case 19: return e == null ? (ushort)0 : e.Hour;
                case 20: return e == null ? (ushort)0 : e.Minute;
                case 21: return e == null ? (ushort)0 : e.Second;
                case 22: return (ushort)Temperature;
                case 23: return BatteryMillivolts;
                case 25: return SerialNumber;
                default: return 0;
            }
        }

        static bool HoldingInMap(int reg) { return (reg >= 0 && reg <= 19) || (reg >= 32 && reg <= 39); }

        void WriteHolding(int reg, ushort value)
        {
            Holding[reg] = value;
            if (reg >= 32 && reg <= 37) lastTick = DateTime.UtcNow;
        }

        void WriteCoil(int coil, bool on)
        {
            if (coil <= 7) Coils[coil] = on;
            if (!on) return;
            if (coil == 16) foreach (int r in new[] { 0, 1, 2, 3, 4, 5, 6, 10, 11, 12, 13 }) Holding[r] = Defaults[r];
            if (coil == 17) foreach (int r in new[] { 7, 8, 9, 14, 15 }) Holding[r] = Defaults[r];
            if (coil == 18) Events.Clear();
            if (coil == 20) Coils[15] = false;
        }

        bool CoilReads(int coil) { return (coil <= 7 || coil == 15) && Coils[coil]; }

        // Takes one whole RTU frame; returns the reply frame, or null for no reply.
        public byte[] Handle(byte[] request)
        {
            if (request == null || request.Length < 4) return null;
            int n = request.Length;
            ushort crc = Crc16(request, n - 2);
            if (request[n - 2] != (byte)crc || request[n - 1] != (byte)(crc >> 8)) return null;
            byte addr = request[0];
            if (addr != 0 && addr != Holding[18]) return null;
            lock (gate)
            {
                byte[] reply = Reply(request);
                return addr == 0 ? null : reply;
            }
        }

        byte[] Reply(byte[] q)
        {
            TickClock();
            byte fn = q[1];
            if (fn != 1 && fn != 3 && fn != 4 && fn != 5 && fn != 6 && fn != 16) return Error(q, 1);
            if (q.Length < 8) return Error(q, 3);
            int start = (q[2] << 8) | q[3];
            int count = (q[4] << 8) | q[5];
            var r = new List<byte> { q[0], fn };
            switch (fn)
            {
                case 1:
                    if (q.Length != 8 || count < 1 || count > 2000) return Error(q, 3);
                    if (start + count > 21) return Error(q, 2);
                    Live();
                    var bits = new byte[(count + 7) / 8];
                    for (int i = 0; i < count; i++)
                        if (CoilReads(start + i)) bits[i / 8] |= (byte)(1 << (i % 8));
                    r.Add((byte)bits.Length);
                    r.AddRange(bits);
                    break;
                case 3:
                case 4:
                    if (q.Length != 8 || count < 1 || count > 125) return Error(q, 3);
                    int[] live = fn == 4 ? Live() : null;
                    for (int i = 0; i < count; i++)
                        if (fn == 3 ? !HoldingInMap(start + i) : start + i > 41) return Error(q, 2);
                    r.Add((byte)(count * 2));
                    for (int i = 0; i < count; i++)
                    {
                        ushort v = fn == 3 ? Holding[start + i] : InputRegister(start + i, live);
                        r.Add((byte)(v >> 8));
                        r.Add((byte)v);
                    }
                    break;
                case 5:
                    if (q.Length != 8) return Error(q, 3);
                    if (start > 20) return Error(q, 2);
                    if (count != 0xFF00 && count != 0) return Error(q, 3);
                    WriteCoil(start, count == 0xFF00);
                    return q;
                case 6:
                    if (q.Length != 8) return Error(q, 3);
                    if (!HoldingInMap(start)) return Error(q, 2);
                    WriteHolding(start, (ushort)count);
                    return q;
                case 16:
                    if (count < 1 || count > 123 || q.Length < 9 || q[6] != count * 2 || q.Length != 9 + count * 2)
                        return Error(q, 3);
                    for (int i = 0; i < count; i++)
                        if (!HoldingInMap(start + i)) return Error(q, 2);
                    for (int i = 0; i < count; i++)
                        WriteHolding(start + i, (ushort)((q[7 + 2 * i] << 8) | q[8 + 2 * i]));
                    for (int i = 2; i < 6; i++) r.Add(q[i]);
                    break;
            }
            return WithCrc(r);
        }

        static byte[] Error(byte[] q, byte code)
        {
            return WithCrc(new List<byte> { q[0], (byte)(q[1] | 0x80), code });
        }

        static byte[] WithCrc(List<byte> frame)
        {
            ushort crc = Crc16(frame.ToArray(), frame.Count);
            frame.Add((byte)crc);
            frame.Add((byte)(crc >> 8));
            return frame.ToArray();
        }

        // Standard Modbus CRC-16 (reflected 0xA001, start 0xFFFF); send the low byte first.
        static ushort Crc16(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int b = 0; b < 8; b++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }
    }
}
