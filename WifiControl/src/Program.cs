/*
 * Decides whether this machine's Wi-Fi transmit power can be changed and, if it can, runs an
 * external tool to switch it to low or normal power. SupportWifiPowerChange first collects vendor
 * IDs and driver versions of installed network adapters through WMI, then loads the Project
 * entries from the settings XML, and then matches the machine's product name and vendor against
 * those entries, comparing driver versions. A match with a new enough driver leaves its index in
 * ModelID, and SetLowPower then launches that entry's executable with its low or normal power
 * arguments. The results are held in static fields, so the discovered adapters, parsed entries and
 * ModelID carry over between calls in one process.
 */
using System;
using System.Configuration.Assemblies;
using System.Collections.Generic;
using System.Management;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Diagnostics;

namespace WifiControl
{
    public class Program
    {
        static string _wifiSetting = "wifiSetting.xml";
        /// <summary>
        /// Resolves to SystemX86\WifiPower\wifiSetting.xml, and is the only file ParseXML and
        /// isXmlModified look at.
        /// </summary>
        static string _SettingPath = Path.Combine(Path.Combine(Environment.GetFolderPath(
                                                    Environment.SpecialFolder.SystemX86),
                                                    "WifiPower"),
                                                    _wifiSetting);
        /// <summary>
        /// Holds the formatted last-write time seen by isXmlModified; it starts empty so the first
        /// comparison differs.
        /// </summary>
        static string XmlFileinfo = "";
        private static bool debug = true;
        const string _powerNormal = "0x00";
        const string _power110db = "0x1601";
        const string _power105db = "0x1501";

        /// <summary>
        /// Maps each matched vendor ID to the driver version of every matching adapter, so one
        /// vendor can list several versions, duplicates included.
        /// </summary>
        static Dictionary<string, List<string>> WifiVenderIDLists = new Dictionary<string, List<string>>();
        /// <summary>
        /// Each ID is searched for as "VEN_" plus the ID inside a device's hardware ID; SetLowPower
        /// picks the bin-file path by comparing against the entry at index 2.
        /// </summary>
        static string[] VenderID = { "8086", "14C3", "168C" };
        /// <summary>
        /// The standard Windows device setup class GUID for network adapters, used to narrow the
        /// WMI driver query.
        /// </summary>
        static string _netClassGuid = "{4D36E972-E325-11CE-BFC1-08002BE10318}";
        static List<wifiSetting> Product;
        /// <summary>
        /// Index into Product of the last entry whose name and vendor matched; it is set even when
        /// that entry's driver check fails, so it must be read together with the support result.
        /// </summary>
        static int ModelID = -1;
        /// <summary>
        /// Turned on at the start of ParseXML, even when parsing then fails, so later calls reparse
        /// only when isXmlModified reports a change.
        /// </summary>
        static bool XMLParseFlag = false;
        /// <summary>
        /// These two hold the last matching adapter after GetWifiVenderID and are overwritten by
        /// the matched entry; once both are set, later calls skip the WMI query.
        /// </summary>
        static string sVenderID = null;
        static string sDriverVersion = null;
        static void Main(string[] args)
        {
            // Only a first argument of exactly "0" requests low power; no argument or any other
            // value restores normal power.
            bool lowPower = args != null && args.Length > 0 && args[0] == "0";
            string str;

            //// check wifi power support or not. if support return TRUE.
            bool bSupport = SupportWifiPowerChange(out str);
            Console.WriteLine(str);

            // ModelID stays -1 until some entry matches model and vendor, and an entry whose
            // driver version is too old is not supported, so no tool runs in either case.
            if (!bSupport || ModelID == -1)
            {
                // System Error, do nothing
                if (debug)
                    WriteLog("ModelID is Invalid!");
                return;
            }

            // Reaching here means the check succeeded, which only happens after ModelID was set to
            // the matching entry.
            SetLowPower(lowPower, Product[ModelID]);
        }

        /// <summary>
        /// Builds a fresh list from every Project element at any depth in the XML; a missing file,
        /// a failed load or an exception yields the entries added so far, possibly none, rather
        /// than an error.
        /// </summary>
        static List<wifiSetting> ParseXML()
        {
            if (debug)
                WriteLog("Enter ParseXML: "+ _SettingPath);

            // Set before any reading so that a failed parse is not retried on every call.
            XMLParseFlag = true;
            List <wifiSetting> eachProduct = new List<wifiSetting>();

            try
            {
                if (File.Exists(_SettingPath))
                {
                    FileStream fs = new System.IO.FileStream(_SettingPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);

                    XmlDocument xml = new XmlDocument();
                    try
                    {
                        // If loading fails the document stays empty, so SelectNodes finds nothing
                        // and the list comes back empty.
                        xml.Load(fs);
                    }
                    catch (Exception ex)
                    {
                        if (debug)
                            WriteLog(ex.ToString());
                    }
                    fs.Close();

                    // Get the Temp.Project list from Product
                    XmlNodeList rootNodeList = xml.SelectNodes("//Project");

                    foreach (XmlNode thisnode in rootNodeList)
                    {
                        wifiSetting setting = new wifiSetting();
                        XmlElement rootNodeElem = (XmlElement)thisnode;

                        XmlAttributeCollection productAttrList = rootNodeElem.Attributes;

                        foreach (XmlAttribute it in productAttrList)
                        {
                            if (it.Name == "name")
                            {
                                // Only trailing asterisks are removed, e.g. "ABC**" becomes "ABC",
                                // while "A*BC" is kept as it is; the stored name is later matched
                                // as a substring of the upper-cased machine name, so it only
                                // matches when written in upper case.
                                if (it.Value.Contains("*"))
                                {
                                    setting.Project = it.Value.TrimEnd("*".ToCharArray());
                                }
                                else
                                {
                                    setting.Project = it.Value;
                                }
                            }

                            if (it.Name == "wlanVersion")
                            {
                                setting.Version = it.Value;
                            }

                            if (it.Name == "venderID")
                            {
                                setting.Vendor = it.Value;
                            }

                            if (it.Name == "exeName")
                            {
                                setting.Exefile = it.Value;
                            }
                        }

                        // A Project without a LowPowerArg or NormalPowerArg child is skipped; later
                        // entries are still read.
                        XmlNode lowNode = thisnode.SelectSingleNode("LowPowerArg");
                        XmlNode normalNode = thisnode.SelectSingleNode("NormalPowerArg");
                        if (lowNode == null || normalNode == null)
                            continue;

                        setting.LowPowerCommand = lowNode.InnerText;
                        setting.NormalPowerCommand = normalNode.InnerText;

                        eachProduct.Add(setting);
                    }
                }
                else
                {
                    if (debug)
                        WriteLog("wifiSetting.xml doesn't exist!");
                }
            }
            catch (Exception ex)
            {
                if (debug)
                    WriteLog(ex.ToString());
            }

            // Attributes that are absent keep the defaults from wifiSetting, e.g. a Project
            // without venderID keeps "Null" and can never match a discovered vendor.
            return eachProduct;
        }

        /// <summary>
        /// Returns true when the file's last-write time, as formatted text, differs from the cached
        /// one, and caches the new value; a missing file still yields a time, so this does not
        /// throw when the file is absent.
        /// </summary>
        static bool isXmlModified()  //check the xml file is modified or nor
        {
            bool returnValue = false;
            FileInfo fileInformation = new FileInfo(_SettingPath);

            if (debug)
            {
                DateTime currentWriteTime = fileInformation.LastWriteTime;
                WriteLog(currentWriteTime.ToString());
            }

            // The comparison uses the formatted time, so two writes that format to the same text
            // count as no change.
            if (!XmlFileinfo.Equals(fileInformation.LastWriteTime.ToString()))
            {

                XmlFileinfo = fileInformation.LastWriteTime.ToString();
                returnValue = true;

                if (debug)
                    WriteLog("wifiSetting.xml has been modeified, Reparse the XML file.");
            }

            return returnValue;
        }

        /////////////////////////////SetPowerWithCheck for testing ///////////////////////////////
        public static string SetPowerWithCheck(int i)
        {
            string str = "";
            try
            {
                if (SupportWifiPowerChange(out str))
                {
                    if (ModelID == -1)
                    {
                        // System Error, do nothing
                        str += "ModelID is Invalid!" + "\n";
                        return str;
                    }

                    switch (i)  // i = 0: Set Low power	i = ^0: Restore normal
                    {
                        case 0:
                            SetLowPower(true, Product[ModelID]);
                            break;
                        default:
                            SetLowPower(false, Product[ModelID]);
                            break;
                    }
                    // An empty string tells the caller the power change was started; the text
                    // collected during the check is dropped.
                    str = "";
                }
                else
                {
                    str += "This machine does not support wifi power setting" + "\n";
                    if (debug)
                        WriteLog("This machine does not support wifi power setting");
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the WMI query, version parsing or process start end up here as
                // text instead of propagating.
                str += ex.Message + "\n";
            }

            return str;
        }

        /// <summary>
        /// Returns true only when an entry matches the machine name and an installed vendor and at
        /// least one of that vendor's driver versions is at least the entry's wlanVersion; str
        /// collects text for display.
        /// </summary>
        static bool SupportWifiPowerChange(out string str)
        {
            str = "";
            bool returnValue = false;

            if (debug)
                WriteLog("Enter SupportWifiPowerChange");

            /// get vender ID and driver version first
            if (sVenderID == null || sDriverVersion == null)
            {
                // GetWifiVenderID runs only while either cached value is null; if no adapter
                // matches any vendor ID both stay null and the check fails below.
                GetWifiVenderID();
            }

            if (sVenderID == null || sDriverVersion == null)
            {
                str += "Vender ID or Driver Version is Null! Return Fasle." + "\n";
                if (debug)
                    WriteLog("Vender ID or Driver Version is Null! Return Fasle.");
                return returnValue;
            }

            if (debug)
                WriteLog("Vender ID is " + sVenderID);

            if (debug)
                WriteLog("Driver Version is " + sDriverVersion);

            // With short-circuiting, the first call parses without calling isXmlModified, so the
            // cached time is still empty and the second call parses once more before the cache
            // takes effect.
            if (!XMLParseFlag || (isXmlModified()))  // Reparse the XML if XML has been modified.
            {
                Product = ParseXML();
            }

            if (debug)
                WriteLog("Product.Count: " + Product.Count);

            string machineName = GetMachineName();

            string str2 = "SupportWifiPowerChange machineName: " + machineName;
            Console.WriteLine(str2);
            if (debug)
                WriteLog(str2);

            // Replaces anything str held before, so the caller sees the machine name line first.
            str = str2 + "\n";

            // Match the machine full name, VID, WLAN driver version
            if (Product.Count != 0)
            {
                for (int i = 0; i < Product.Count; i++)
                {
                    // An empty or missing machine name skips every entry; the vendor must also be
                    // a key found by GetWifiVenderID.
                    if (!string.IsNullOrEmpty(machineName) && machineName.ToUpperInvariant().Contains(Product[i].Project)
                        && WifiVenderIDLists.ContainsKey(Product[i].Vendor))
                    {
                        sVenderID = Product[i].Vendor;

                        List<string> wlanAdapterVersion;
                        if (WifiVenderIDLists.TryGetValue(sVenderID, out wlanAdapterVersion))
                        {
                            foreach (string thisDriverVersion in wlanAdapterVersion)
                            {
                                sDriverVersion = thisDriverVersion;
                                // Version parsing throws on text such as the "Null" default, and
                                // the exception leaves this method; "1.2" compares below "1.2.0"
                                // because unset components count as lower.
                                Version driverVerL = new Version(Product[i].Version);
                                Version driverVer = new Version(sDriverVersion);
                                returnValue = driverVer.CompareTo(driverVerL) >= 0;
                                // Set before the result is checked, so a failed comparison still
                                // leaves this entry's index; a later entry or version can
                                // overwrite it.
                                ModelID = i;
                                if (debug)
                                   WriteLog( string.Format("ModelID is {0}", i));

                                // The first passing driver version wins, e.g. required "20.0" with
                                // installed versions "19.5" then "21.1" fails on the first and
                                // returns true on the second.
                                if (returnValue)
                                    return returnValue;
                            }
                        }
                    }
                }
            }
            else
            {
                if (debug)
                {
                    WriteLog("WifiSeitting.xml file is empty or missing, skip match process.");
                }
            }
            return returnValue;
        }
        /// <summary>
        /// Reads SystemProductName from HardwareConfig\Current and, if that is missing or empty,
        /// from the BIOS description key; null results when both lack it.
        /// </summary>
        public static string GetMachineName()
        {
            string machineName = null;
            try
            {
                string keyPath = @"SYSTEM\HardwareConfig\Current";
                Microsoft.Win32.RegistryKey localKey = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey currentKey = localKey.OpenSubKey(keyPath);
                if (currentKey != null)
                {
                    try
                    {
                        // A missing value makes GetValue return null, so ToString throws and the
                        // catch sets the name to null.
                        machineName = currentKey.GetValue("SystemProductName", null).ToString();
                    }
                    catch
                    {
                        machineName = null;
                    }
                    currentKey.Close();
                }
                else
                {
                    machineName = null;
                }

            }
            catch
            {

            }
            if (string.IsNullOrEmpty(machineName))
            {
                machineName = GetMachineNameByBIOS();
            }
            return machineName;
        }

        private static string GetMachineNameByBIOS()
        {
            string machineName = null;
            try
            {
                string keyPath = @"HARDWARE\DESCRIPTION\System\BIOS";
                Microsoft.Win32.RegistryKey localKey = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey currentKey = localKey.OpenSubKey(keyPath);
                if (currentKey != null)
                {
                    try
                    {
                        machineName = currentKey.GetValue("SystemProductName", null).ToString();
                    }
                    catch
                    {
                        machineName = null;
                    }
                    currentKey.Close();
                }
                else
                {
                    machineName = null;
                }
            }
            catch (Exception)
            {
                
            }
            return machineName;
        }

        /// <summary>
        /// Rebuilds WifiVenderIDLists from a WMI query of signed drivers in the network adapter
        /// class, recording each adapter whose hardware ID contains one of the known vendor IDs.
        /// </summary>
        public static void GetWifiVenderID()
        {
            // initial the Dictionary if not
            if (WifiVenderIDLists == null)
            {
                WifiVenderIDLists = new Dictionary<string, List<string>>();
            }
            // clear the Dictionary before use to make sure no left over data
            WifiVenderIDLists.Clear();

            string querySql = string.Format("Select * From Win32_PnPSignedDriver WHERE ClassGuid = '{0}'", _netClassGuid);
            ManagementObjectSearcher moSearcher = new ManagementObjectSearcher(@"root\cimv2", querySql);
            ManagementObjectCollection moCollection = moSearcher.Get();

            foreach (ManagementObject devices in moCollection)
            {
                for (int i = 0; i < VenderID.Length; i++)
                {
                    // A device lacking a hardware ID or driver version makes ToString throw, and
                    // the exception reaches the caller uncaught here.
                    if (devices["HardWareID"].ToString().Contains("VEN_" + VenderID[i]))
                    {
                        sVenderID = VenderID[i];
                        // With several matching adapters, these end holding the last one found.
                        sDriverVersion = devices["DriverVersion"].ToString();
                        // Save the data as <Key, List<string>> to fit all the possible driver version
                        if (!WifiVenderIDLists.ContainsKey(sVenderID))
                        {
                            WifiVenderIDLists.Add(sVenderID, new List<string> { });
                        }

                        List<string> wlanAdapterVersion;
                        if (WifiVenderIDLists.TryGetValue(sVenderID, out wlanAdapterVersion))
                        {
                            wlanAdapterVersion.Add(sDriverVersion);
                        }
                    }
                }
            }
            moCollection.Dispose();
            moSearcher.Dispose();
        }
        /////////// check the file exist for Qcom special only /////////////
        private static bool CheckFileExist(string argu)
        {
            bool bFileExist = false;
            char[] splitter = { ' ' };
            // The bin file name is the second space-separated token, e.g. "x y.bin" gives "y.bin";
            // an argument without a space makes splitword[1] throw, and a double space gives an
            // empty name that never exists.
            string[] splitword = argu.Split(splitter);

            string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.SystemX86), "WifiPower\\Qualcomm") + '\\' + splitword[1];
            if (debug)
                WriteLog(filePath);

            if (File.Exists(filePath))
                bFileExist = true;

            return bFileExist;
        }

        private static void UseQcBinFile(wifiSetting Product, string argu)
        {
            char[] splitter = { ' ' };
            string[] splitword = argu.Split(splitter);

            string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.SystemX86), "WifiPower\\Qualcomm") + '\\' + splitword[1];

            // The entry's original arguments are replaced entirely by "/scpt" and the full path of
            // the bin file.
            argu = "/scpt " + filePath;
            TriggerPowerChange(Product, argu);
        }

        private static void UseDefaultBinFile(wifiSetting Product)
        {
            // Used when the named bin file is absent; this file is expected next to the running
            // executable.
            string filePath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\defualt.bin";
            string argu = "/scpt " + filePath;
            TriggerPowerChange(Product, argu);
        }

        private static void TriggerPowerChange(wifiSetting Product, string argu)
        {
            // The executable is resolved beside the entry assembly, not from the settings folder.
            var process = RunProcess(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\" + Product.Exefile, argu);
            if (debug)
                WriteLog(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\" + Product.Exefile + " " + argu);
            // Waits at most 10 seconds; a tool still running after that is left running and the
            // program goes on, releasing the process handle and pipe.
            process.WaitForExit(10000);
            process.Dispose();
        }
        /// <summary>
        /// Runs the entry's executable with its low or normal arguments, using the bin-file path
        /// only for the vendor at VenderID index 2 when setting low power; it does nothing when the
        /// executable is absent.
        /// </summary>
        private static bool SetLowPower(bool setLow, wifiSetting Product)
        {
            if (File.Exists(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\" + Product.Exefile))
            {
                string argu = setLow ? Product.LowPowerCommand : Product.NormalPowerCommand;

                if (Product.Vendor.Equals(VenderID[2])
                    && setLow)
                {
                    if (CheckFileExist(argu))
                    {
                        if (debug)
                            WriteLog("Use Normal CTL bin file!");
                        UseQcBinFile(Product, argu);
                    }
                    else
                    {
                        if (debug)
                            WriteLog("Normal CTL bin file missing, use default bin file!");
                        UseDefaultBinFile(Product);
                    }

                }
                else
                {
                    TriggerPowerChange(Product, argu);
                }
            }
            else
            {
                if (debug)
                    WriteLog("Exeute file doesn't exist!");
            }

            // The result is true on every path, so callers cannot learn from it whether a tool
            // ran.
            return true;
        }

        private static Process RunProcess(string file, string arg)
        {
            var process = new Process();
            process.StartInfo.FileName = file;
            process.StartInfo.Arguments = arg;
            process.StartInfo.UseShellExecute = false;
            // Output is redirected and read in the background, so a tool that writes a lot of
            // output never blocks on a full pipe.
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.CreateNoWindow = true;
            process.Start();
            process.BeginOutputReadLine();

            return process;
        }

        private static void WriteLog(string s)
        {
        }

    }
}
