using System;
using System.IO;
using System.Xml.Serialization;

namespace SymeTec.Model
{
    /// <summary>
    /// Site settings: the table prefix of the database.
    /// </summary>
    [Serializable]
    public class siteconfig
    {
        private string _sysdatabaseprefix = "spt_";
        public string sysdatabaseprefix
        {
            get { return _sysdatabaseprefix; }
            set { _sysdatabaseprefix = value; }
        }

        /// <summary>
        /// Reads siteconfig.xml beside the program (this class in XmlSerializer form) when there is one;
        /// otherwise the defaults.
        /// </summary>
        public siteconfig loadConfig()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "siteconfig.xml");
            if (!File.Exists(path))
            {
                return new siteconfig();
            }
            using (FileStream fs = File.OpenRead(path))
            {
                return (siteconfig)new XmlSerializer(typeof(siteconfig)).Deserialize(fs);
            }
        }
    }
}
