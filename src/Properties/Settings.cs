/*
 * Adds an empty constructor and two empty handlers, for setting changes and saving, to the
 * application settings class.
 */
namespace Bootloader.Properties
{
    internal sealed partial class Settings
    {
        public Settings()
        {
        }

        private void SettingChangingEventHandler(object sender, System.Configuration.SettingChangingEventArgs e)
        {
        }

        private void SettingsSavingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
    }
}
