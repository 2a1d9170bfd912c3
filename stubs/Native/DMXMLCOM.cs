// Stand-in for the device's native DMXMLCOM.dll (its configuration manager), compiled into the app: each applied
// document must be well-formed XML and is kept, in order, as a numbered file under <phone root>/Provisioned/;
// resetting the device ends the app.
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Phone.Shell;

namespace U2M7720
{
    internal class CProvisonXML : IProvisonXML
    {
        private const long ErrorInvalidData = 0x8007000D;
        private static readonly object s_lock = new object();

        public long DMProvisionXML(StringBuilder strXML, long nLen)
        {
            return Apply(strXML.ToString(0, (int)Math.Min(nLen, strXML.Length)));
        }

        /// <summary>How many documents the device has applied.</summary>
        public long DMTest(out long nLen)
        {
            string folder = Path.Combine(PhoneShell.Root, "Provisioned");
            nLen = Directory.Exists(folder) ? Directory.GetFiles(folder).Length : 0;
            return 0;
        }

        public long DMResetDevice()
        {
            PhoneShell.Exit("the device restarts");
            return 0;
        }

        /// <summary>Applies each non-empty document in turn; the result is the first failure's code, or 0.</summary>
        public long MultipleDMProvisionXML(int nLen1, string strXML1, int nLen2, string strXML2, int nLen3, string strXML3, int nLen4, string strXML4, int nLen5, string strXML5)
        {
            long result = 0;
            foreach (string xml in new[] { strXML1, strXML2, strXML3, strXML4, strXML5 })
            {
                if (!string.IsNullOrEmpty(xml))
                {
                    long applied = Apply(xml);
                    result = result == 0 ? applied : result;
                }
            }
            return result;
        }

        private static long Apply(string xml)
        {
            try
            {
                XDocument.Parse(xml);
            }
            catch (XmlException)
            {
                return ErrorInvalidData;
            }
            lock (s_lock)
            {
                string folder = Path.Combine(PhoneShell.Root, "Provisioned");
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, (Directory.GetFiles(folder).Length + 1).ToString("D3") + ".provxml"), xml);
            }
            return 0;
        }
    }
}
