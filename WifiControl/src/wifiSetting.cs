/*
 * Holds one parsed Project entry from the settings XML.
 */
namespace WifiControl
{
    /// <summary>
    /// Each property simply wraps its field; the "N/A" and "Null" defaults stay whenever ParseXML
    /// finds no matching attribute, while both command properties are always set for entries that
    /// ParseXML adds to its list.
    /// </summary>
    class wifiSetting
    {
        private string projectName = "N/A";
        private string wlanVersion = "Null";
        private string venderID = "Null";
        private string exeName = "Null";
        private string LowPowerArg = "Null";
        private string NormalPowerArg = "Null";
        public string Project
        {
            get { return this.projectName; }
            set { this.projectName = value; }
        }

        public string Version
        {
            get { return this.wlanVersion; }
            set { this.wlanVersion = value; }
        }

        public string Vendor
        {
            get { return this.venderID; }
            set { this.venderID = value; }
        }

        public string Exefile
        {
            get { return this.exeName; }
            set { this.exeName = value; }
        }

        public string LowPowerCommand
        {
            get { return this.LowPowerArg; }
            set { this.LowPowerArg = value; }
        }

        public string NormalPowerCommand
        {
            get { return this.NormalPowerArg; }
            set { this.NormalPowerArg = value; }
        }
    }
}
