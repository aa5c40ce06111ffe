using System;
using System.Linq;
using System.Configuration;
using System.Windows.Forms;
using ID5000_CONFIG;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    public class ProgramTests
    {
        static ApplicationSettingsBase Settings()
        {
            return (ApplicationSettingsBase)typeof(Form1).Assembly.GetType("ID5001P_CONFIG.Properties.Settings").GetProperty("Default").GetValue(null);
        }

        [Fact]
        public void Start_preselects_the_port_of_the_last_successful_connect()
        {
            NewDevice();
            Settings()["PreviousPortName"] = "";
            Settings().Save();
            Form1 form = StartForm();
            ComboBox ports = Field<ComboBox>(form, "lstPorts");
            Assert.Contains(Port, Ui(() => ports.Items.Cast<object>().ToArray()));
            Assert.Equal(0, Ui(() => ports.SelectedIndex));
            Assert.Equal("9600", Ui(() => Field<ComboBox>(form, "lstBaudrate").Text));
            Close(form);

            form = Connected("tpSetup");
            Close(form);
            Settings().Reload();
            form = StartForm();
            Assert.Equal(Port, Ui(() => Field<ComboBox>(form, "lstPorts").SelectedItem));
            Close(form);
        }
    }
}
