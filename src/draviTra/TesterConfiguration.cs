using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace draviTra
{
    public class TesterConfiguration
    {
        // used to save & load any of the test parameters between sessions
        // This object is specific to each test parameter, so that new values
        // can be added and old values can be removed as necessary.
        public bool debugUponFailure = false;

        /// <summary>
        /// Returns a default configuration when the file does not exist. Any other I/O or XML error
        /// still reaches the caller.
        /// </summary>
        public static TesterConfiguration FlapDeSerialize(string fileName)
        {
            TesterConfiguration t = new TesterConfiguration();
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(TesterConfiguration));
                using (FileStream stream = new FileStream(fileName, FileMode.Open))
                {
                    t = (TesterConfiguration)ser.Deserialize(stream);
                }
                return t;
            }
            catch (FileNotFoundException)
            {
            }
            return t;
        }
        /// <summary>
        /// XmlSerializer saves only public fields and properties and needs the parameterless
        /// constructor, so new settings must stay public to persist.
        /// </summary>
        public void FlapSerialize(string fileName)
        {
            XmlSerializer ser = new XmlSerializer(typeof(TesterConfiguration));
            StreamWriter stream = new StreamWriter(fileName);
            ser.Serialize(stream, this);
            stream.Close();

        }
        public List<Boolean> isChecked = new List<bool>();
        public Point Location = new Point(10, 10);

        // size of the whole window
        public int Height = 50;
        public int Width = 50;
    }
}
