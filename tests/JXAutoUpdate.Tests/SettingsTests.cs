/*
 * Checks that window settings changed on one launcher carry over into the next. The values set on
 * the first launcher's controls are expected to be stored. Settings.Default.Reload then drops any
 * in-memory values, so the second launcher reads only what was stored.
 */
using JXAutoUpdate.Properties;
using static JXAutoUpdate.Tests.FormHelpers;

namespace JXAutoUpdate.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void WindowSettings_AreSaved_AndRestoredAtTheNextStart()
        {
            using (var launcher = LauncherIn(UpdateServer.TempDir()))
            {
                Call(launcher, "LoadSettingsConfig");
                Field<ComboBox>(launcher, "comboBox1").SelectedIndex = 1;
                Field<TextBox>(launcher, "txtCustomWindowsSize").Text = "640x480";
                Field<TextBox>(launcher, "txtSideBySide").Text = "200x300";
                Field<RadioButton>(launcher, "rd3D").Checked = true;
            }
            // Reload reads the stored settings again, so a value that was never saved would be
            // lost here.
            Settings.Default.Reload();

            using var next = LauncherIn(UpdateServer.TempDir());
            Call(next, "LoadSettingsConfig");
            // Index 1 of comboBox1 shows as "800x600".
            Assert.Equal(("800x600", "640x480", "200x300", true),
                (Field<ComboBox>(next, "comboBox1").Text, Field<TextBox>(next, "txtCustomWindowsSize").Text,
                    Field<TextBox>(next, "txtSideBySide").Text, Field<RadioButton>(next, "rd3D").Checked));
        }
    }
}
