/*
 * Two plain data holders: one keeps a script command's info with lists of byte arrays and
 * timestamps, the other a DataTable named "ColData" and an object list.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;

using RemoteTester;

namespace USBtoI2C
{
    public class ToFileMode
    {
        public I2C_ScriptEngine.CmdInfo cmdInfo;
        public List<byte[]> data = new List<byte[]>();
        public List<uint> timeStamp = new List<uint>();
    }
    
    public class CollectedData
    {
        public DataTable dt = new DataTable("ColData");
        public List<object> dtX = new List<object>();
    }
}
