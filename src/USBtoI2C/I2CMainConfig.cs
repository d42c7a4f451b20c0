/*
 * Holds the per-variable and per-flag settings of a chart configuration and turns each variable's
 * raw bytes into a scaled number. VariableSettings carries one variable's settings plus a
 * four-byte raw buffer that SetVariable fills. ConfigData owns the lists, and CreateIndexTable
 * builds packed tables of active entries. GetIndexByName, the count methods and the table getters
 * all read those tables, so CreateIndexTable must run again after Active flags change. GetValue
 * reinterprets the raw bytes according to the Type letter and then applies Scale and Offset.
 * CopyTo and AreVarsOrFlagsChanged copy and compare settings between two instances.
 */
using System;
using System.Collections.Generic;
using I2C_ScriptEngine;

namespace USBtoI2C
{
    public class VariableSettings
    {

        public int Number = 0;
        public bool Active = false;
        public string VariableName;
        public string Type;
        public bool Sign = false;
        public double Scale;
        public double Offset = 0.0f;
        public string Color;
        /// <summary>
        /// Raw bytes of the latest value, read by GetValue from index 0 upward.
        /// </summary>
        public byte[] byte_val = new byte[4];
        public List<int> f_indexes = new List<int>();
    }

    public class ConfigData : IVariableInfo
    {

        /// <summary>
        /// These are capacities, not counts. The fixed index arrays below hold 32 variables and 16
        /// flags, so CreateIndexTable cannot handle longer lists.
        /// </summary>
        public List<VariableSettings> VarSettings = new List<VariableSettings>(32);
        public List<FlagSettings> FlagsSettings = new List<FlagSettings>(16);
        public ChartSettings ChartSettingsStruct;

        /// <summary>
        /// indexes holds the VarSettings positions of active variables, packed from the start and
        /// padded with -1. aux_indexes is its inverse: for each VarSettings position it holds that
        /// variable's slot in indexes, or -1.
        /// </summary>
        private int[] indexes = new int[32];
        private int[] aux_indexes = new int[32];
        /// <summary>
        /// VarSettings positions of active flags, packed the same way as indexes.
        /// </summary>
        public int[] aux_flags_indexes = new int[16];

        /// <summary>
        /// -1 marks an empty slot in every index table.
        /// </summary>
        private void InitArray(int[] arr)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = -1;
            }
        }

        public bool GetFlagValue(int index)
        {
            return FlagsSettings[index].fValue;
        }

        /// <summary>
        /// Copying the element, changing it and storing it back keeps the change when FlagSettings
        /// is a value type, because the list indexer returns a copy.
        /// </summary>
        public void SetFlagValue(int index, bool value)
        {
            FlagSettings fs = FlagsSettings[index];
            fs.fValue = value;
            FlagsSettings[index] = fs;
        }

        /// <summary>
        /// Refills the three arrays in place, so arrays already handed out by the getters show the
        /// new contents. Example: Active values F,T,F,T give indexes 1,3,-1,... and aux_indexes
        /// -1,0,-1,1,-1,...
        /// </summary>
        public void CreateIndexTable()
        {
            int i = 0;
            InitArray(indexes);
            for (int j = 0; j < VarSettings.Count; j++)
            {
                if (VarSettings[j].Active)
                {
                    indexes[i] = j;
                    i++;
                }
                else
                {
                    indexes[j] = -1;
                }
            }
            InitArray(aux_indexes);
            // Stops at the first -1, because active entries are packed at the front.
            for (int j = 0; j < indexes.Length; j++)
            {
                if (indexes[j] != -1)
                    aux_indexes[indexes[j]] = j;
                else break;
            }
            //flags indexes
            i = 0;
            InitArray(aux_flags_indexes);
            for (int j = 0; j < FlagsSettings.Count; j++)
            {
                if (FlagsSettings[j].Active)
                {
                    aux_flags_indexes[i] = j;
                    i++;
                }
            }
        }

        /// <summary>
        /// This getter and the two other table getters hand out the internal array itself, so any
        /// writes by the caller change this object's tables.
        /// </summary>
        public void GetAuxIndexTable(ref int[] arr)
        {
            arr = aux_indexes;
        }

        /// <summary>
        /// Searches only active variables and returns the VarSettings position, not the slot in
        /// indexes. Returns -1 when no active variable has that name.
        /// </summary>
        public int GetIndexByName(string name)
        {
            int[] arr = null;
            GetIndexTable(ref arr);
            int i = 0;
            string var = "";
            while ((i != 32) && (arr[i] != -1))
            {
                var = VarSettings[arr[i]].VariableName;
                if (var == name)
                    return arr[i];
                i++;
            }
            //not found
            return -1;
        }

        /// <summary>
        /// subIndex picks byte 0..3 of the raw buffer. GetValue reads byte 0, bytes 0..1 or bytes
        /// 0..3, depending on the type.
        /// </summary>
        public void SetVariable(int index, int subIndex, byte byteValue)
        {
            VarSettings[index].byte_val[subIndex] = byteValue; ;
        }

        /// <summary>
        /// Counts the packed entries before the first -1; the result is only current after
        /// CreateIndexTable has run.
        /// </summary>
        public int GetActiveVarsCount()
        {
            int i = 0;
            while ((i != 32) && (indexes[i] != -1))
            {
                i++;
            }
            return i;
        }

        public int GetActiveFlagsCount()
        {
            int i = 0;
            while ((i != 16) && (aux_flags_indexes[i] != -1))
            {
                i++;
            }
            return i;
        }

        private byte GetByte(byte[] val_arr)
        {
            return val_arr[0];

        }

        /// <summary>
        /// Reads the raw byte as signed: 0xFF gives -1.
        /// </summary>
        unsafe private sbyte GetSByte(byte[] val_arr)
        {
            sbyte res = 0;
            byte* r_ptr = (byte*)&res;
            *r_ptr = val_arr[0];

            return res;
        }

        /// <summary>
        /// This and the wider readers below copy byte_val into the result's memory in order. On a
        /// little-endian machine byte_val[0] is therefore the low-order byte: {0x34, 0x12} gives
        /// 0x1234.
        /// </summary>
        unsafe private short GetInt(byte[] val_arr)
        {
            short res = 0;
            byte* r_ptr = (byte*)&res;
            *r_ptr = val_arr[0];
            *(r_ptr + 1) = val_arr[1];

            return res;
        }

        unsafe private ushort GetUInt(byte[] val_arr)
        {
            ushort res = 0;
            byte* r_ptr = (byte*)&res;
            *r_ptr = val_arr[0];
            *(r_ptr + 1) = val_arr[1];

            return res;
        }

        unsafe private int GetLongInt(byte[] val_arr)
        {
            int res = 0;
            byte* r_ptr = (byte*)&res;
            *r_ptr = val_arr[0];
            *(r_ptr + 1) = val_arr[1];
            *(r_ptr + 2) = val_arr[2];
            *(r_ptr + 3) = val_arr[3];

            return res;
        }

        unsafe private uint GetULongInt(byte[] val_arr)
        {
            uint res = 0;
            byte* r_ptr = (byte*)&res;
            *r_ptr = val_arr[0];
            *(r_ptr + 1) = val_arr[1];
            *(r_ptr + 2) = val_arr[2];
            *(r_ptr + 3) = val_arr[3];

            return res;
        }

        /// <summary>
        /// The four bytes are taken as an IEEE single-precision bit pattern, with no integer
        /// conversion.
        /// </summary>
        unsafe private float GetFloat(byte[] val_arr)
        {
            float res = 0;
            byte* r_ptr = (byte*)&res;
            *r_ptr = val_arr[0];
            *(r_ptr + 1) = val_arr[1];
            *(r_ptr + 2) = val_arr[2];
            *(r_ptr + 3) = val_arr[3];

            return res;
        }

        /// <summary>
        /// The first letter of Type picks the raw format: b for one byte, i for two, l for four,
        /// and f for a four-byte float. Sign picks the signed reading for all but f. Any other
        /// letter leaves the raw value at 0, so the result is just Offset; an empty Type throws.
        /// </summary>
        public double GetValue(int index)
        {
            string type = VarSettings[index].Type;
            bool sign = VarSettings[index].Sign;
            byte[] b_val = VarSettings[index].byte_val;
            double offset = VarSettings[index].Offset;
            double scale = VarSettings[index].Scale;
            double val_d = 0;
            switch (type[0])
            {
                case 'b':
                    if (sign)
                        val_d
                        = GetSByte(b_val);
                    else
                        val_d = GetByte(b_val);
                    break;
                case 'i':
                    if (sign)
                        val_d = GetInt(b_val);
                    else
                        val_d = GetUInt(b_val);
                    break;
                case 'l':
                    if (sign)
                        val_d = GetLongInt(b_val);
                    else
                        val_d = GetULongInt(b_val);
                    break;
                case 'f':
                    val_d = GetFloat(b_val);
                    break;
            }
            // Example: Type 'i', Sign true and bytes {0xFE, 0xFF} read as -2 on little-endian.
            // With Scale 0.5 and Offset 10 the result is 9.
            val_d = val_d * scale + offset;
            return val_d;
        }



        /// <summary>
        ///  IVariableInfo implementation
        /// </summary>

        public enumAxisXUnits GetAxisXType()
        {
            return ChartSettingsStruct.AxisX_Type;
        }

        /// <summary>
        /// Only active variables are zeroed; inactive ones keep their last raw bytes.
        /// </summary>
        public void ClearArrByteValues()
        {
            for (int i = 0; i < VarSettings.Count; i++)
            {
                if (VarSettings[i].Active)
                    VarSettings[i].byte_val[3] = VarSettings[i].byte_val[2] = VarSettings[i].byte_val[1] = VarSettings[i].byte_val[0] = 0;
            }
        }

        public void GetIndexTable(ref int[] arr)
        {
            arr = indexes;
        }

        public void GetFlagsIndexTable(ref int[] arr)
        {
            arr = aux_flags_indexes;
        }


        /// <summary>
        /// The outputs are set to defaults first, so they stay assigned when the result is false
        /// because index is past the end of the list.
        /// </summary>
        public bool GetVarInfo(int index, out int Number, out bool Active, out string VariableName, out string Type, out bool Sign, out double Scale, out double Offset, out string Color)
        {
            Number = 0;                 // индекс переменной
            Active = false;             // переменная активна
            VariableName = "";       // Имя
            Type = "";                  //  метод
            Sign = false;               // со знаком
            Scale = 0.0;                // Коэффициент усиления
            Offset = 0.0;               //  смещение по вертикали
            Color = "";               // Цвет на графике
            if (index >= VarSettings.Count)
                return false;
            Number = VarSettings[index].Number;                 // индекс переменной
            Active = VarSettings[index].Active;             // переменная активна
            VariableName = VarSettings[index].VariableName;       // Имя
            Type = VarSettings[index].Type;                  //  метод
            Sign = VarSettings[index].Sign;               // со знаком
            Scale = VarSettings[index].Scale;                // Коэффициент усиления
            Offset = VarSettings[index].Offset;               //  смещение по вертикали
            Color = VarSettings[index].Color;               // Цвет на графике
            return true;
        }

        public bool GetVarName(int index, out string VariableName)
        {
            VariableName = "";
            if (index >= VarSettings.Count)
                return false;
            VariableName = VarSettings[index].VariableName;
            return true;
        }

        public bool GetVarType(int index, out string type)
        {
            type = "";
            if (index >= VarSettings.Count)
                return false;
            type = VarSettings[index].Type;
            return true;
        }

        /// <summary>
        /// Overwrites dest element by element, so dest must already hold at least as many variables
        /// and flags as this instance. Raw bytes, f_indexes and flag values (fValue) are not
        /// copied.
        /// </summary>
        public void CopyTo(ref ConfigData dest)
        {
            dest.ChartSettingsStruct.Packet = ChartSettingsStruct.Packet;
            dest.ChartSettingsStruct.Scroll = ChartSettingsStruct.Scroll;
            dest.ChartSettingsStruct.AxisX_Type = ChartSettingsStruct.AxisX_Type;
            dest.ChartSettingsStruct.AutoRangeAxisY = ChartSettingsStruct.AutoRangeAxisY;
            dest.ChartSettingsStruct.AxisYMin = ChartSettingsStruct.AxisYMin;
            dest.ChartSettingsStruct.AxisYMax = ChartSettingsStruct.AxisYMax;
            dest.ChartSettingsStruct.Amplitude = ChartSettingsStruct.Amplitude;
            dest.ChartSettingsStruct.Thickness = ChartSettingsStruct.Thickness;
            dest.ChartSettingsStruct.ShowFlags = ChartSettingsStruct.ShowFlags;
            //
            for (int i = 0; i < VarSettings.Count; i++)
            {
                // VariableSettings is a class, so vs is the very object held in dest, and storing
                // it back leaves the list's references unchanged.
                VariableSettings vs = dest.VarSettings[i];
                vs.Number = VarSettings[i].Number;
                vs.Active = VarSettings[i].Active;
                vs.VariableName = VarSettings[i].VariableName;
                vs.Type = VarSettings[i].Type;
                vs.Sign = VarSettings[i].Sign;
                vs.Scale = VarSettings[i].Scale;
                vs.Offset = VarSettings[i].Offset;
                vs.Color = VarSettings[i].Color;
                dest.VarSettings[i] = vs;
            }
            for (int i = 0; i < FlagsSettings.Count; i++)
            {
                FlagSettings fs = dest.FlagsSettings[i];
                fs.Number = FlagsSettings[i].Number;
                fs.Active = FlagsSettings[i].Active;
                fs.VariableName = FlagsSettings[i].VariableName;
                fs.FlagName = FlagsSettings[i].FlagName;
                fs.BitMask = FlagsSettings[i].BitMask;
                fs.Inversion = FlagsSettings[i].Inversion;
                fs.Visible = FlagsSettings[i].Visible;
                fs.Position = FlagsSettings[i].Position;
                fs.Color = FlagsSettings[i].Color;
                dest.FlagsSettings[i] = fs;
            }
        }

        /// <summary>
        /// Walks dest's lists, comparing each element with the same position here, and returns true
        /// at the first difference. Visible, Position and Color of flags are not compared, so a
        /// change to only those reports false. Scale and Offset are compared for exact equality.
        /// </summary>
        public bool AreVarsOrFlagsChanged(ref ConfigData dest)
        {
            bool flag = false;
            //check variable settings
            for (int i = 0; i < dest.VarSettings.Count; i++)
            {
                if ((dest.VarSettings[i].Number != VarSettings[i].Number) ||
                    (dest.VarSettings[i].Active != VarSettings[i].Active) ||
                    (dest.VarSettings[i].VariableName != VarSettings[i].VariableName) ||
                    (dest.VarSettings[i].Type != VarSettings[i].Type) ||
                    (dest.VarSettings[i].Sign != VarSettings[i].Sign) ||
                    (dest.VarSettings[i].Scale != VarSettings[i].Scale) ||
                    (dest.VarSettings[i].Offset != VarSettings[i].Offset) ||
                    (dest.VarSettings[i].Color != VarSettings[i].Color))
                {
                    flag = true;
                    break;
                }
            }
            if (flag)
                return flag;
            //check flags settings
            for (int i = 0; i < dest.FlagsSettings.Count; i++)
            {
                if ((dest.FlagsSettings[i].Number != FlagsSettings[i].Number) ||
                    (dest.FlagsSettings[i].Active != FlagsSettings[i].Active) ||
                    (dest.FlagsSettings[i].VariableName != FlagsSettings[i].VariableName) ||
                    (dest.FlagsSettings[i].FlagName != FlagsSettings[i].FlagName) ||
                    (dest.FlagsSettings[i].BitMask != FlagsSettings[i].BitMask) ||
                    (dest.FlagsSettings[i].Inversion != FlagsSettings[i].Inversion))
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }
    }
}
