/*
 * Keeps a single ShowToast flag in an XML settings file inside a fixed subfolder of an application
 * data folder. Either LoadFromFile overload resets the flag to true, creates the folder if it is
 * absent, stores the file path in _settingPath, and, if the file exists, passes each UserSetting
 * child of the FlipSetting root to LoadUserSetting. SaveToFile writes the flag back to
 * _settingPath, so a load has to run first to set that path.
 */
using System;
using System.Xml;
using System.IO;

namespace ConfigLib
{
    public class Config
    {
        /// <summary>
        /// Set by either LoadFromFile overload and read by SaveToFile.
        /// </summary>
        public string _settingPath;
        public bool ShowToast;

        /// <summary>
        /// Same steps as the parameterless overload, except the caller supplies the base folder
        /// instead of the roaming ApplicationData folder.
        /// </summary>
        public void LoadFromFile(string appdataPath)
        {
            // Reset before reading, so a missing file or a missing ShowToast element leaves the
            // flag true.
            ShowToast = true; //default

            string dataFolder = appdataPath + "\\BRIVERIA Flip\\";

            if (!Directory.Exists(dataFolder))
            {
                Directory.CreateDirectory(dataFolder);
            }

            _settingPath = dataFolder + "setting.xml";

            if (File.Exists(_settingPath))
            {
                XmlDocument xdoc = new XmlDocument();
                // With no resolver, Load does not fetch external resources such as DTDs.
                xdoc.XmlResolver = null;
                xdoc.Load(_settingPath);

                // SelectSingleNode returns null when the root element is not FlipSetting, and the
                // attribute loop below then throws.
                XmlNode xnode_root = xdoc.SelectSingleNode("/FlipSetting");

                string version;
                foreach (XmlAttribute xattr_root in xnode_root.Attributes)
                {
                    // The value is read but not used; the version case does nothing.
                    version = xattr_root.InnerText;
                    switch (xattr_root.Name)
                    {
                        case "version": //do nothing, for later use
                        break;
                    }
                }

                int userId = 0;
                // Only direct children named UserSetting are read. Each one overwrites ShowToast,
                // so the last one wins, and the running userId is passed along but not used.
                foreach (XmlNode xnode_user in xnode_root.ChildNodes)
                {
                    switch (xnode_user.Name)
                    {
                        case "UserSetting": //<UserSetting>
                            LoadUserSetting(xnode_user.ChildNodes, userId++);
                        break;
                    }
                }
            }
        }

        public void LoadFromFile()
        {
            ShowToast = true; //default

            string appdataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string dataFolder = appdataPath + "\\BRIVERIA Flip\\";

            if (!Directory.Exists(dataFolder))
            {
                Directory.CreateDirectory(dataFolder);
            }

            _settingPath = dataFolder + "setting.xml";

            if (File.Exists(_settingPath))
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.XmlResolver = null;
                xdoc.Load(_settingPath);

                XmlNode xnode_root = xdoc.SelectSingleNode("/FlipSetting");

                string version;
                foreach (XmlAttribute xattr_root in xnode_root.Attributes)
                {
                    version = xattr_root.InnerText;
                    switch (xattr_root.Name)
                    {
                        case "version": //do nothing, for later use
                        break;
                    }
                }

                int userId = 0;
                foreach (XmlNode xnode_user in xnode_root.ChildNodes)
                {
                    switch (xnode_user.Name)
                    {
                        case "UserSetting": //<UserSetting>
                            LoadUserSetting(xnode_user.ChildNodes, userId++);
                        break;
                    }
                }
            }
        }

        private void LoadUserSetting(XmlNodeList xmlNodeList, int i)
        {
            bool bResult;

            foreach (XmlNode xmlNode in xmlNodeList)
            {
                switch (xmlNode.Name)
                {
                    case "ShowToast":
                        // TryParse accepts "True" or "false" in any letter case; text such as
                        // "yes" or "1" fails and sets the flag to true.
                        if (bool.TryParse(xmlNode.InnerText, out bResult))
                        {
                            ShowToast = bResult;
                        }
                        else
                        {
                            ShowToast = true; //default
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a new document holding one UserSetting and replaces the whole file with it.
        /// </summary>
        public void SaveToFile()
        {
            XmlDocument doc = new XmlDocument();

            XmlElement element_root = doc.CreateElement("FlipSetting");
            // The version is fixed, and the loader ignores it.
            element_root.SetAttribute("version", "0.0.0");
            XmlElement element_usersetting = doc.CreateElement("UserSetting");

            XmlElement element_showtoast = doc.CreateElement("ShowToast");
            // bool.ToString gives "True" or "False", which TryParse reads back on the next load.
            element_showtoast.InnerText = ShowToast.ToString();
            element_usersetting.AppendChild(element_showtoast);

            element_root.AppendChild(element_usersetting);
            doc.AppendChild(element_root);

            doc.Save(_settingPath);
        }
    }
}
