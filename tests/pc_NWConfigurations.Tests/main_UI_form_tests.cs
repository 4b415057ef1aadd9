/*
 * Checks that the main form shows the default configuration and that saving and then loading a
 * file brings the form's values back. The save test also serializes the live configuration with
 * BinaryFormatter, which needs the configuration and its settings marked serializable. It then
 * loads a file of plain text to show that a bad file leaves the form as it was.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using pc_NWConfigurations;
using Xunit;

namespace pc_NWConfigurations.Tests
{
    public class main_UI_form_tests
    {
        [Fact]
        public void defaults_are_shown_on_the_form()
        {
            using (main_UI_form form = new main_UI_form())
            {
                // Button.PerformClick raises Click only when the button can be selected, which
                // needs the form shown.
                form.Show();
                form.btnDefaults.PerformClick();
                Assert.Equal("hw.example", form.txtServerName.Text);
                Assert.Equal(5000, form.nudServerPort.Value);
                Assert.Equal(70, form.nudBmsNum.Value);
                Assert.True(form.rbDhcp.Checked);
            }
        }

        [Fact]
        public void save_then_load_shows_the_saved_values_and_a_bad_file_changes_nothing()
        {
            string file = Path.GetTempFileName();
            string bad = Path.GetTempFileName();
            File.WriteAllText(bad, "this is not JSON");
            using (main_UI_form form = new main_UI_form())
            {
                form.txtServerName.Text = "server.test";
                form.txtIpAddress.Text = "10.1.2.3";
                form.nudServerPort.Value = 4321;
                form.chkDisableEvent.Checked = true;
                form.save_config(file);
                // The expected text has a space after the colon, as indented JSON writes it.
                Assert.Contains("\"serverPort\": 4321", File.ReadAllText(file));

                // Each checked field is changed first, so every assertion after load_config proves
                // the value came from the file.
                form.txtServerName.Text = "other";
                form.txtIpAddress.Text = "192.168.9.9";
                form.nudServerPort.Value = 80;
                form.chkDisableEvent.Checked = false;
                form.load_config(file);
                Assert.Equal("server.test", form.txtServerName.Text);
                Assert.Equal("10.1.2.3", form.txtIpAddress.Text);
                Assert.Equal(4321, form.nudServerPort.Value);
                Assert.True(form.chkDisableEvent.Checked);

                // The runtime serializer stores the whole configuration, settings included, too.
                using (MemoryStream stream = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(stream, nw_conf_control.Instance.curr_nw_config);
                    stream.Position = 0;
                    Assert.Equal(4321, ((nwConfiguration)new BinaryFormatter().Deserialize(stream)).networkSettings.serverPort);
                }

                // Text that is not JSON leaves the values from the last good load in place.
                form.load_config(bad);
                Assert.Equal("server.test", form.txtServerName.Text);
                Assert.Equal(4321, form.nudServerPort.Value);
            }
            File.Delete(file);
            File.Delete(bad);
        }
    }
}
