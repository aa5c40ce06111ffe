/*
 * Keeps six point lists bound to the graph's curves from construction on, so each live sample only
 * has to be appended to them before a redraw. Samples arrive through Form1's static
 * LiveDataReceived event, which the constructor subscribes to and OnFormClosed leaves. The x value
 * of each point is the seconds since the constructor started the stopwatch. Running is only stored
 * and shown on the button here; the handler plots every sample that arrives.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;

namespace ID5000_CONFIG
{
    /// <summary>
    /// Plots the live values that Form1 polls while Running is true.
    /// </summary>
    public partial class LiveView : Form
    {
        private Stopwatch clock = new Stopwatch();
        private PointPairList anPoints = new PointPairList();
        private PointPairList avPoints = new PointPairList();
        private PointPairList dlPoints = new PointPairList();
        private PointPairList pibPoints = new PointPairList();
        private PointPairList hlPoints = new PointPairList();
        private PointPairList llPoints = new PointPairList();

        /// <summary>
        /// Starts true, matching the designer's button text of Pause.
        /// </summary>
        private bool _running = true;
        public bool Running
        {
            get
            {
                return _running;
            }
            set
            {
                _running = value;
                button_Run.Text = _running ? "Pause" : "Run";
            }
        }

        public LiveView(Func<string> getSerialNo, Func<string> getFirmwareVersion)
        {
            InitializeComponent();

            // The device is asked once, before polling starts.
            label_SerialNo.Text = "Serial No: " + getSerialNo();
            label_FirmwareVersion.Text = "FW Ver: " + getFirmwareVersion();

            GraphPane pane = zedGraphControl1.GraphPane;
            pane.Title.Text = "Live Data";
            pane.XAxis.Title.Text = "Time (s)";
            pane.YAxis.Title.Text = "Level";
            pane.AddCurve("AN", anPoints, Color.Blue, SymbolType.None);
            pane.AddCurve("AV", avPoints, Color.Green, SymbolType.None);
            pane.AddCurve("DL", dlPoints, Color.Black, SymbolType.None);
            pane.AddCurve("PIB", pibPoints, Color.Orange, SymbolType.None);
            pane.AddCurve("HL", hlPoints, Color.Red, SymbolType.None).Line.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            pane.AddCurve("LL", llPoints, Color.Magenta, SymbolType.None).Line.Style = System.Drawing.Drawing2D.DashStyle.Dash;

            // Subscribing after the curves are added means the handler never finds the pane
            // without them, and the clock starts just after, so the first samples lie near zero
            // seconds.
            Form1.LiveDataReceived += Form1_LiveDataReceived;
            clock.Start();
        }

        private void Form1_LiveDataReceived(object sender, EventEventArgs e)
        {
            EventData data = e.Value;
            // A sample flagged Error adds no point and leaves the Pig Detected label unchanged.
            if (data.Error) return;

            // All six points of one sample share this x value; a sample arriving 12.5 s after
            // construction adds (12.5, AN), (12.5, AV) and so on.
            double time = clock.Elapsed.TotalSeconds;
            anPoints.Add(time, data.AN);
            avPoints.Add(time, data.AV);
            dlPoints.Add(time, data.DL);
            pibPoints.Add(time, data.PIB);
            // HL and LL are appended per sample rather than drawn as fixed lines, so a change in
            // either shows as a step.
            hlPoints.Add(time, data.HL);
            llPoints.Add(time, data.LL);
            label_PigDetected.Text = "Pig Detected: " + (data.PigDetected ? "Yes" : "No");
            label_PigDetected.ForeColor = data.PigDetected ? Color.Red : Color.Black;

            // AxisChange rescales the axes to the points just added, and Invalidate then redraws
            // the control.
            zedGraphControl1.AxisChange();
            zedGraphControl1.Invalidate();
        }

        private void button_Run_Click(object sender, EventArgs e)
        {
            // The property setter also relabels the button.
            Running = !Running;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The event is static, so the closed view must leave it.
            Form1.LiveDataReceived -= Form1_LiveDataReceived;
            base.OnFormClosed(e);
        }
    }
}
