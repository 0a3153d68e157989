namespace Talterio.Properties {
    
    public sealed partial class Settings {
        
        public Settings() {
            this.SettingsSaving += this.SettingsSavingEventHandler;
        }
        
        // Every loaded value is assigned to itself, so that Save writes each one as it is, changed
        // in place or still at its default.
        private void SettingsSavingEventHandler(object sender, System.ComponentModel.CancelEventArgs e) {
            foreach (global::System.Configuration.SettingsPropertyValue v in this.PropertyValues) {
                v.PropertyValue = v.PropertyValue;
            }
        }
    }
}
