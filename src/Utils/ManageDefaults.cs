/*
 * Keeps the application's DefaultConfig in memory and stores it as tab-indented XML. The file,
 * named by the caller, sits in a folder that CommonApplicationData builds from the company folder
 * and the executing assembly's name. GetDefaults creates the config on first use and SaveDefaults
 * replaces it. Both go through WriteXmlToFile, which writes the file when needed and then reads it
 * back, so after a successful read the in-memory object is the deserialized file content.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;
using Environment = System.Environment;
using Ixrerex.Model;

namespace Ixrerex.Utils
{
    public class ManageDefaults
    {
        private DefaultConfig _defaultConfig;
        private readonly string _xmlFileName;
        private readonly string _companyFolder;
        public string ApplicationName { get; private set; }
        public string SystemApplicationDataPath { get; private set; }

        public ManageDefaults(string companyFolder, string xmlFileName)
        {
            _companyFolder = companyFolder;
            _xmlFileName = xmlFileName;

            var assembly = Assembly.GetExecutingAssembly();
            var assemblyName = assembly.GetName();
            ApplicationName = assemblyName.Name;
            SystemApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        }

        /// <summary>
        /// On the first call the new DefaultConfig is written only if no file exists yet, and the
        /// file is then read back, so an existing file's values win; later calls return the cached
        /// object without touching the disk.
        /// </summary>
        public DefaultConfig GetDefaults()
        {
            if (_defaultConfig == null)
            {
                _defaultConfig = new DefaultConfig();
                WriteXmlToFile();
            }

            return _defaultConfig;
        }

        public void SaveDefaults(DefaultConfig defaultConfig)
        {
            _defaultConfig = defaultConfig;
            WriteXmlToFile(true);
        }

        /// <summary>
        /// When the common application data folder does not exist, this does nothing and the
        /// in-memory config stays as it is.
        /// </summary>
        private void WriteXmlToFile(bool replaceExisting = false)                
        {
            CommonApplicationData localApplicationData = null;
            if (Directory.Exists(SystemApplicationDataPath))
            {
                localApplicationData = new CommonApplicationData(_companyFolder, ApplicationName, true);
            }

            if (localApplicationData != null)
            {
                var file = Path.Combine(localApplicationData.ApplicationFolderPath, _xmlFileName);
                // A missing file is always written; replaceExisting, passed by SaveDefaults, also
                // overwrites an existing one.
                if (!File.Exists(file) || replaceExisting)
                {
                    var ser = new XmlSerializer(typeof (DefaultConfig));

                    var settings = new XmlWriterSettings();
                    settings.Indent = true;
                    settings.IndentChars = "\t";
                    using (var writer = XmlWriter.Create(file, settings))
                    {
                        ser.Serialize(writer, _defaultConfig);
                    }                
                }
                var serializer = new XmlSerializer(typeof(DefaultConfig));
                using (XmlReader reader = XmlReader.Create(file))
                {
                    try
                    {
                        // If deserialization fails, the error is shown and _defaultConfig keeps
                        // the object that was created or passed in.
                        _defaultConfig = (DefaultConfig)serializer.Deserialize(reader);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(Application.Current.MainWindow, ex.Message, Properties.Resources.IxrerexStartupError, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }
    }
}
