/*
 * Reads a register map from an XML file, keeps the entries marked Inbox or Outbox, and turns them
 * into an I2C command script and a default variable and flag configuration. ReadMBM must run
 * first: it fills g_VarsList from the file, then splits it into InboxVarList and OutboxVarList,
 * which GetInboxSize, GetOutboxSize, GetScript and LoadVarsToStruct read. The public out-list
 * getters build fresh lists from g_VarsList on each call. sbScript is shared by every GetScript
 * call and is cleared at its start.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;

namespace USBtoI2C
{
	public class MailboxImport : IMailboxImport
	{
		private string FileName = "";
		private List<VarInfo> g_VarsList = new List<VarInfo>();
		private List<VarInfo> InboxVarList = new List<VarInfo>();
		private List<VarInfo> OutboxVarList = new List<VarInfo>();
		StringBuilder sbScript = new StringBuilder();

		public int ReadMBM(string FileName, out string strError)
		{
			this.FileName = FileName;
			strError = "";
			int hr = GetVariableList(out strError);
			// The box lists are rebuilt even when loading fails: a failed load leaves g_VarsList
			// empty, so both lists come out empty, while a format error midway keeps the entries
			// read before it.
			GetInboxVars();
			GetOutboxVars();
			// A negative code from GetVariableList is passed on, and strError then holds its
			// message.
			if (!SUCCEEDED(hr))
				return hr;

			return 0;
		}

		public int GetInboxSize()
		{
			return InboxVarList.Count;
		}

		public int GetOutboxSize()
		{
			return OutboxVarList.Count;
		}
		
		/// <summary>
		/// Returns a new list holding copies of the Inbox entries in file order; the result code is
		/// always 0.
		/// </summary>
		public int GetInboxVars(out List<VarInfo> VarList)
		{
			VarList = new List<VarInfo>();
			int VarNumber = -1;
			for(int i = 0; i < g_VarsList.Count; i++)
			{
				if(g_VarsList[i].BoxType == enumBoxType.Inbox)
				{
					VarList.Add(new VarInfo());
					VarNumber++;
					VarInfo curVar = VarList[VarNumber];
					curVar.Offset = g_VarsList[i].Offset;
					curVar.BoxType = g_VarsList[i].BoxType;
					curVar.VarName = g_VarsList[i].VarName;
					curVar.VarType = g_VarsList[i].VarType;
					VarList[VarNumber] = curVar;
				}
			}
			return 0;
		}

		/// <summary>
		/// Same as GetInboxVars but for Outbox entries.
		/// </summary>
		public int GetOutboxVars(out List<VarInfo> VarList)
		{
			VarList = new List<VarInfo>();
			int VarNumber = -1;
			for(int i = 0; i < g_VarsList.Count; i++)
			{
				if(g_VarsList[i].BoxType == enumBoxType.Outbox)
				{
					VarList.Add(new VarInfo());
					VarNumber++;
					VarInfo curVar = VarList[VarNumber];
					curVar.Offset = g_VarsList[i].Offset;
					curVar.BoxType = g_VarsList[i].BoxType;
					curVar.VarName = g_VarsList[i].VarName;
					curVar.VarType = g_VarsList[i].VarType;
					VarList[VarNumber] = curVar;
				}
			}
			return 0;
		}
		
		public int GetScript(int address, out string Script)
		{
			Script = "";
			// Addresses above 127 get -1 and an empty Script. The address is written as two hex
			// digits, so 80 becomes "50".
			if (address > 127)
				return -1;
			else
			{
				sbScript.Remove(0, sbScript.Length);
				// The Inbox section and the Outbox section are separated by two line breaks.
				GenerateScript(address, InboxVarList, enumBoxType.Inbox, ref sbScript);
				sbScript.Append("\r\n");
				sbScript.Append("\r\n");
				GenerateScript(address, OutboxVarList, enumBoxType.Outbox, ref sbScript);
				Script = sbScript.ToString();
				return 0;
			}
		}
		
		/// <summary>
		/// Fills the 32 variable slots and 16 flag slots of varStruct, so VarSettings needs at
		/// least 32 entries and FlagsSettings at least 16; returns 0.
		/// </summary>
		public int LoadVarsToStruct(ref ConfigData varStruct)
		{
			VariablesPersistantData.SetVarsIniFileName(FileName);
			string Active = "";
			string VarName = "";
			enumBoxSize eBoxSize = enumBoxSize.Byte;
			string Color = "Black";
			string Prefix = "Key";
			int OutboxVarCount = OutboxVarList.Count;
			int Index = -1;
			for(int i = 1; i <= 32; i++)
			{
				VariableSettings curVarSettings = varStruct.VarSettings[i-1];
				curVarSettings.Number = i;

				// Slot i takes the (i-1)th Outbox variable while any remain; with 3 Outbox
				// variables, slots 1 to 3 are active and 4 to 32 inactive, and any Outbox
				// variables past 32 are ignored.
				if (i-1 < OutboxVarCount)
				{
					Active = "True";
					VarName = OutboxVarList[i-1].VarName;
					eBoxSize = OutboxVarList[i-1].VarType;
					Index++;
					// Color indexes run 0 to 17 and then wrap, so the 19th active slot reuses
					// index 0.
					if (Index > 17)
						Index = 0;
					Color = GlobalMethods.StringIndexToColor(Index.ToString());
				}
				else
				{
					Active = "False";
					// Prefix is never set back, so inactive slots 1 to 7 are named Key1 to Key7
					// and every inactive slot from 8 on is VarN.
					if(i > 7)
						Prefix = "Var";
					VarName = Prefix + i.ToString();
					eBoxSize = enumBoxSize.Byte;
					Color = "Black";
				}
				
				curVarSettings.Active = Convert.ToBoolean(Active);
				curVarSettings.VariableName = VarName;
				curVarSettings.Type = GetStringBoxType(eBoxSize);
				curVarSettings.Sign = false;
				curVarSettings.Scale = 1;
				curVarSettings.Offset = 0;
				curVarSettings.Color = Color;
				varStruct.VarSettings[i-1] = curVarSettings;
			}
			for(int i = 1; i <= 16; i++)
			{
				FlagSettings curFlagSettings = varStruct.FlagsSettings[i-1];
				curFlagSettings.Number = i;
				curFlagSettings.Active = false;
				curFlagSettings.VariableName = "";
				// Flag names use the zero-based index in upper-case hex, giving gf0 to gfF.
				curFlagSettings.FlagName = "gf" + Convert.ToString(i-1, 16).ToUpper();
				curFlagSettings.BitMask = "00000000";
				curFlagSettings.Inversion = false;
				varStruct.FlagsSettings[i-1] = curFlagSettings;
			}
			return 0;
		}
		
		private bool SUCCEEDED(int hr)
		{
			return (hr >= 0);
		}

		/// <summary>
		/// Byte width of a size: 1, 2 or 4, and 0 for any other value, which makes the script loops
		/// emit no data bytes.
		/// </summary>
		private int GetValSize(enumBoxSize eBoxSize)
		{
			int valSize = 0;
			if(eBoxSize == enumBoxSize.Byte)
				valSize = 1;
			else if(eBoxSize == enumBoxSize.Int)
				valSize = 2;
			else if(eBoxSize == enumBoxSize.Long)
				valSize = 4;
			else
				valSize = 0;
			return valSize;
		}

		/// <summary>
		/// Returns 0 on success, -1 if the file can't be loaded and -2 on any error while reading
		/// nodes; g_VarsList is cleared first, so no entries from an earlier file survive a
		/// failure.
		/// </summary>
		private int GetVariableList(out string strError)
		{
			strError = null;
			g_VarsList.Clear();

      XmlDocument xmlDoc = new XmlDocument();
      // A null resolver keeps the loader from fetching external resources, such as a DTD, that the
      // file refers to.
      xmlDoc.XmlResolver = null;

      try
      {
        xmlDoc.Load(FileName);
      }
      catch (Exception)
      {
        strError = "Cann't load file '" + FileName + "'!";
        return -1;
      }

      try
      {
        // Entries come from the children of the second top-level node, which is the root element
        // when the file starts with an XML declaration.
        XmlNodeList childNodes = xmlDoc.ChildNodes[1].ChildNodes;
        VarInfo Variable;
        string BoxTypeStr = "";
        for (int i = 0; i < childNodes.Count; i++)
        {
          if (childNodes[i].Name.ToUpper() != "ProductionRegMap".ToUpper())
            continue; // comments and other entries hold no register
          // Attributes are read by position: 6 is the box type, 0 the offset, 3 the name and 1 the
          // size; an entry with too few attributes throws and ends the read with -2.
          BoxTypeStr = childNodes[i].Attributes[6].Value;
          if ((BoxTypeStr == "Outbox" || BoxTypeStr == "Inbox")
            && childNodes[i].Name.ToUpper() == "ProductionRegMap".ToUpper())
          {
            g_VarsList.Add(new VarInfo());
            Variable = g_VarsList[g_VarsList.Count - 1];
            // Characters 2 and 3 of the offset attribute become the offset, so "0x1A" gives "1A";
            // the script writes this text unchanged.
            Variable.Offset = childNodes[i].Attributes[0].Value.Substring(2, 2);
            Variable.BoxType = GetBoxType(childNodes[i].Attributes[6].Value);
            Variable.VarName = childNodes[i].Attributes[3].Value;
            Variable.VarType = GetBoxSize(childNodes[i].Attributes[1].Value);
            g_VarsList[g_VarsList.Count - 1] = Variable;
          }
        }
      }
      catch (Exception)
      {
        strError = "Problems with file '" + FileName + "' format!";
        return -2;
      }

			return 0;
		}

		/// <summary>
		/// Matching ignores case, and unknown size names fall back to Byte.
		/// </summary>
		private enumBoxSize GetBoxSize(string BoxSize)
		{

			enumBoxSize eBoxSize = enumBoxSize.Byte;
			BoxSize = BoxSize.ToLower();
			if(BoxSize == "byte")
				eBoxSize = enumBoxSize.Byte;
			else if(BoxSize == "int")
				eBoxSize = enumBoxSize.Int;
			else if(BoxSize == "long")
				eBoxSize = enumBoxSize.Long;
			else
				eBoxSize = enumBoxSize.Byte;
			return eBoxSize;
		}

		/// <summary>
		/// Long is written as "long int", and anything unrecognised as "byte".
		/// </summary>
		private string GetStringBoxType(enumBoxSize BoxType)
		{

			string strBoxtype = "byte";
			if(BoxType == enumBoxSize.Byte)
				strBoxtype = "byte";
			else if(BoxType == enumBoxSize.Int)
				strBoxtype = "int";
			else if(BoxType == enumBoxSize.Long)
				strBoxtype = "long int";
			else
				strBoxtype = "byte";
			return strBoxtype;
		}
		
		/// <summary>
		/// Anything other than "outbox", in any case, counts as Inbox.
		/// </summary>
		private enumBoxType GetBoxType(string BoxType)
		{
			enumBoxType eBoxType = enumBoxType.Inbox;
			if(BoxType.ToLower() == "inbox")
				eBoxType = enumBoxType.Inbox;
			else if(BoxType.ToLower() == "outbox")
				eBoxType = enumBoxType.Outbox;
			else
				eBoxType = enumBoxType.Inbox;
			return eBoxType;
		}

		private int GetInboxVars()
		{
			int VarNumber = -1;
			InboxVarList.Clear();
			for(int i = 0; i < g_VarsList.Count; i++)
			{
				if(g_VarsList[i].BoxType == enumBoxType.Inbox)
				{
					InboxVarList.Add(new VarInfo());
					VarNumber++;
					VarInfo curVar = InboxVarList[VarNumber];
					curVar.Offset = g_VarsList[i].Offset;
					curVar.BoxType = g_VarsList[i].BoxType;
					curVar.VarName = g_VarsList[i].VarName;
					curVar.VarType = g_VarsList[i].VarType;
					InboxVarList[VarNumber] = curVar;
				}
			}
			return 0;
		}

		private int GetOutboxVars()
		{
			int VarNumber = -1;
			OutboxVarList.Clear();
			for(int i = 0; i < g_VarsList.Count; i++)
			{
				if(g_VarsList[i].BoxType == enumBoxType.Outbox)
				{
					OutboxVarList.Add(new VarInfo());
					VarNumber++;
					VarInfo curVar = OutboxVarList[VarNumber];
					curVar.Offset = g_VarsList[i].Offset;
					curVar.BoxType = g_VarsList[i].BoxType;
					curVar.VarName = g_VarsList[i].VarName;
					curVar.VarType = g_VarsList[i].VarType;
					OutboxVarList[VarNumber] = curVar;
				}
			}
			return 0;
		}

		/// <summary>
		/// Appends one section: a header line, then for each variable a comment line and a command,
		/// with blank lines only between variables, then a footer without a trailing line break.
		/// </summary>
		private void GenerateScript(int address, List<VarInfo> VarList, enumBoxType eBoxType, ref StringBuilder sbScript)
		{
			int valSize = 0;
			int startIndex = 0;
			string Address = address.ToString("X2");

			sbScript.AppendFormat(";-----------------{0} variables-------------------------------------------", eBoxType.ToString());
			sbScript.Append("\r\n");

			string strWriteCommandComment = ";Write data in \"{0}\" variable of {1} type, started from {2} offset";
			string strReadCommandComment = ";Read data from \"{0}\" variable of {1} type, started from {2} offset";
			
			for(int i = 0; i < VarList.Count; i++)
			{
				// Inbox variables get a write of "w", address, offset, then valSize placeholder
				// bytes counting up from 01, then "p"; for address 0x50, offset "1A" and an Int
				// this gives "w 50 1A 01 02 p".
				if(eBoxType != enumBoxType.Outbox)
				{
					sbScript.AppendFormat(strWriteCommandComment, VarList[i].VarName, VarList[i].VarType.ToString(), VarList[i].Offset);
					valSize = GetValSize(VarList[i].VarType);
					sbScript.Append("\r\n");
					sbScript.Append("w ");
					sbScript.Append(Address);
					sbScript.Append(" ");
					sbScript.Append(VarList[i].Offset);
					sbScript.Append(" ");
					for(int j = 0; j < valSize; j++)
					{
						sbScript.Append((j+1).ToString("X2"));
						sbScript.Append(" ");
					}
					sbScript.Append("p");
					sbScript.Append("\r\n");
				}
				// Outbox variables get a write of the offset followed by a read; for a Long named
				// T at offset 04 and address 50 this gives "w 50 04 p r 50 @3T @2T @1T @0T p".
				if(eBoxType != enumBoxType.Inbox)
				{
					sbScript.AppendFormat(strReadCommandComment, VarList[i].VarName, VarList[i].VarType.ToString(), VarList[i].Offset);
					valSize = GetValSize(VarList[i].VarType);
					sbScript.Append("\r\n");
					sbScript.Append("w ");
					sbScript.Append(Address);
					sbScript.Append(" ");
					sbScript.Append(VarList[i].Offset);
					sbScript.Append(" ");
					sbScript.Append("p");
					sbScript.Append(" ");
					sbScript.Append("r");
					sbScript.Append(" ");
					sbScript.Append(Address);
					sbScript.Append(" ");
					startIndex = valSize;
					for(int j = 0; j < valSize; j++)
					{
						if(eBoxType == enumBoxType.Inbox)
							sbScript.AppendFormat(@"x");
						else if(eBoxType == enumBoxType.Outbox)
						{
							// startIndex counts down from valSize-1 to 0, so the read bytes are
							// labelled highest index first.
							startIndex--;
							sbScript.AppendFormat(@"@{0}{1}", startIndex, VarList[i].VarName);
						}
						sbScript.Append(" ");
					}
					sbScript.Append("p");
					sbScript.Append("\r\n");
				}
				if(i != VarList.Count-1)
					sbScript.Append("\r\n");
			}
			sbScript.AppendFormat(";-----------------End of {0} variables------------------------------------", eBoxType.ToString());
		}

	}
}
