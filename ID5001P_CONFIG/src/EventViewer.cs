using System;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;

namespace ID5000_CONFIG
{
    /// <summary>
    /// Plots one stored event. It is constructed on a worker thread and shown on the UI thread.
    /// The graph control makes its window as it is constructed, and under Mono a window serves
    /// the thread that made it, so the constructor only keeps the event and the controls are
    /// made in OnLoad, on the UI thread.
    /// </summary>
    public partial class EventViewer : Form
    {
        private ID5000_Event eventData;

        public EventViewer(ID5000_Event eData)
        {
            eventData = eData;
        }

        protected override void OnLoad(EventArgs e)
        {
            InitializeComponent();
            base.OnLoad(e);

            Text = string.Format("Event {0}  {1} {2}  SN{3}  FW Ver {4}", eventData.ID, eventData.Date, eventData.Time, eventData.SerialNo, eventData.FirmwareVersion);

            PointPairList an = new PointPairList();
            PointPairList av = new PointPairList();
            PointPairList pib = new PointPairList();
            int count = eventData.Data.Count;
            for (int i = 0; i < count; i++)
            {
                // Data is newest first, and the CSV export gives the oldest sample -50.0 s and
                // each later one 0.5 s more, so sample i lies at -50 + 0.5 * (count - 1 - i).
                double time = -50 + 0.5 * (count - 1 - i);
                an.Add(time, eventData.Data[i].AN);
                av.Add(time, eventData.Data[i].AV);
                pib.Add(time, eventData.Data[i].PIB);
            }

            GraphPane pane = zedGraphControl1.GraphPane;
            pane.Title.Text = Text;
            pane.XAxis.Title.Text = "Relative Event Time (s)";
            pane.YAxis.Title.Text = "Level";
            pane.AddCurve("AN", an, Color.Blue, SymbolType.None);
            pane.AddCurve("AV", av, Color.Green, SymbolType.None);
            pane.AddCurve("PIB", pib, Color.Orange, SymbolType.None);

            double start = -50, end = -50 + 0.5 * Math.Max(count - 1, 0);
            pane.AddCurve("HL", new double[] { start, end }, new double[] { eventData.Header.HL, eventData.Header.HL }, Color.Red, SymbolType.None).Line.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            pane.AddCurve("LL", new double[] { start, end }, new double[] { eventData.Header.LL, eventData.Header.LL }, Color.Magenta, SymbolType.None).Line.Style = System.Drawing.Drawing2D.DashStyle.Dash;

            zedGraphControl1.AxisChange();
            zedGraphControl1.Invalidate();
        }
    }
}
