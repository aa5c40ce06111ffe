using System.Reflection;
using System.Windows.Forms;

namespace ID5000_CONFIG
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Sets the protected DoubleBuffered property of a control that does not expose it.
        /// </summary>
        public static void DoubleBuffered(this Control control, bool enable)
        {
            PropertyInfo property = typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            property.SetValue(control, enable, null);
        }
    }
}
