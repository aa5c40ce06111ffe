/*
 * Holds one recorded event as plain data: a header of integer values, a list of data rows, an
 * identifier, a timestamp and device identity strings. The three string properties derived from
 * the timestamp are recomputed on each read, so they track the current DateTime value.
 */
using System;
using System.Collections.Generic;

namespace ID5000_CONFIG
{
    public class ID5000_Event
    {
        /// <summary>
        /// Both Header and Data start as empty objects, so new events can be filled without null
        /// checks unless a caller assigns null.
        /// </summary>
        public EventHeader Header { get; set; } = new EventHeader();

        public List<EventData> Data { get; set; } = new List<EventData>();

        public int ID { get; set; }

        /// <summary>
        /// Until set, this holds DateTime's default value, midnight of year 1.
        /// </summary>
        private DateTime _dt = new DateTime();

        public DateTime DateTime 
        {
            get
            {
                return _dt;
            } 
            set
            {
                _dt = value;
            }
        }

        public string FileDateTime
        {
            get
            {
                // The fixed pattern gives two digits each for year, month and day, then a space
                // and 24-hour time, for 13 characters in total.
                return DateTime.ToString("yyMMdd HHmmss");
            }
        }

        public string Date
        {
            get
            {
                // Unlike FileDateTime, this text and Time follow the current culture's formats.
                return DateTime.ToShortDateString();
            }
        }

        public string Time
        {
            get
            {
                return DateTime.ToLongTimeString();
            }
        }

        public string SerialNo { get; set; }

        public string FirmwareVersion { get; set; }
    }

    public class EventHeader
    {
        public int UF { get; set; }

        public int LF { get; set; }

        public int NA { get; set; }

        public int ANT { get; set; }

        public int AVT { get; set; }

        public int HWG { get; set; }

        public int DT { get; set; }

        public int ODhh { get; set; }

        public int ODmm { get; set; }

        public int ODss { get; set; }

        public int HL { get; set; }

        public int LL { get; set; }

        public int SG { get; set; }

        public int ANO { get; set; }

        public int CLD { get; set; }

        public int CLL { get; set; }
    }

    public class EventData
    {
        public int AN { get; set; } = 0;

        public int AV { get; set; } = 0;

        public int DL { get; set; } = 0;

        public int PIB { get; set; } = 0;

        public int HL { get; set; } = 0;

        public int LL { get; set; } = 0;

        public bool PigDetected { get; set; } = false;

        public bool Error { get; set; } = false;
    }
}
