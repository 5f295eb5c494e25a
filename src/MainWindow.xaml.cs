/*
 * Lets the user pick a folder and stores it as the dataLocation element of an XML config file
 * named msdas.config beside the running executable. The constructor finds the file, loads it when
 * it exists and shows its stored path in txtPath. Browse fills txtPath from a folder dialog. OK
 * writes the path back, editing the loaded document or creating a new one, and Cancel closes
 * without saving.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.XPath;

namespace dialogannahme.config
{
    public partial class MainWindow
    {
        private string _configFile;
        /// <summary>
        /// Null when the config file did not exist at startup; Button_Click_OK uses that to choose
        /// between editing the document and creating a new one.
        /// </summary>
        private XDocument _xDocument;
        public string DataLocation = "";

        public MainWindow()
        {
            InitializeComponent();
            // Must run before the existence check, which reads _configFile.
            GetConfigFile();
            if (File.Exists(_configFile))
            {
                _xDocument = XDocument.Load(_configFile);
                GetDataLocation(_xDocument);
            }
            txtPath.Text = DataLocation;
        }

        private void Button_Click_Browse(object sender, RoutedEventArgs e)
        {
            using (var fbd = new FolderBrowserDialog())
            {
                if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Only changes the box text; nothing is written until OK is clicked.
                    txtPath.Text = fbd.SelectedPath;
                }
            }
        }

        private void Button_Click_OK(object sender, RoutedEventArgs e)
        {
            // Saving is skipped for blank input or an unchanged path. When the element was
            // missing, DataLocation is null, so any non-blank text counts as changed.
            if (!string.IsNullOrWhiteSpace(txtPath.Text) && txtPath.Text != DataLocation)
            {
                if (_xDocument != null)
                {
                    // Replaces dataLocation, or adds it under configuration when the file lacks it;
                    // the other children stay.
                    _xDocument.Element("configuration").SetElementValue("dataLocation", txtPath.Text);
                    try
                    {
                        _xDocument.Save(_configFile);
                    }
                    catch
                    {
                        System.Windows.MessageBox.Show("Konfiguration konnte nicht gespeichert werden. Bitte stellen Sie sicher, dass Sie Schreibrechte haben.");
                        Close();
                    }
                }
                else
                {
                    // The new file holds only the configuration root with its single dataLocation
                    // child.
                    XDocument xDocument = new XDocument(new XElement("configuration", new XElement("dataLocation", txtPath.Text)));
                    try
                    {
                        xDocument.Save(_configFile);
                    }
                    catch
                    {
                        System.Windows.MessageBox.Show("Konfiguration konnte nicht gespeichert werden. Bitte stellen Sie sicher, dass Sie Schreibrechte haben.");
                        Close();
                    }
                }
            }
            Close();
        }

        /// <summary>
        /// Read path to data location from given XMLDocument
        /// </summary>
        /// <param name="document">XMLDocument</param>
        private void GetDataLocation(XDocument document)
        {
            var xNavigator = document.CreateNavigator();
            var navi = xNavigator.SelectSingleNode(@"/configuration/dataLocation");
            // Stays null when the file has no /configuration/dataLocation node.
            DataLocation = navi?.Value;
        }

        /// <summary>
        /// creates path to configuration-file (beside the .exe-file)
        /// </summary>
        /// <exception cref="NullReferenceException"></exception>
        private void GetConfigFile()
        {
            string directoryName = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            if (directoryName == null)
            {
                // Thrown when no directory can be taken from the entry assembly's location.
                throw new NullReferenceException();
            }
            _configFile = directoryName + @"\msdas.config";
        }

        private void Button_Click_Cancel(object sender, RoutedEventArgs e)
        {
            // Leaves the config file untouched.
            Close();
        }
    }
}
