// Stand-in for the USB bridge hardware behind PortLibrary: a simulated MiniProg3 (switchable, sensed power;
// I2C bus with slaves at 0x08 and 0x50, 256 bytes of register memory each; an SPI device) or a serial port
// with a simulated RX8 sender. State lives in the port object that Port.OpenPort returns.
using System;
using System.Collections.Generic;

namespace PortLibrary
{
    internal class SimulatedBridge : IPort
    {
        #region State

        private class I2CSlave
        {
            public readonly byte[] Memory = new byte[256];
            public byte Pointer;
        }

        private const int I2C_READ = 0x01, I2C_STOP = 0x08;
        private static readonly string[] s_voltages = { "5.0", "3.3", "2.5", "1.8" };
        private static readonly int[] s_voltages_mV = { 5000, 3300, 2500, 1800 };
        private static readonly int[] s_spiFreqs = { 6000000, 3000000, 1500000, 1000000, 750000, 375000, 187500, 93750 };
        private static readonly int[] s_mp3BaudRates = { 57600, 115200, 230769 };
        private static readonly int[] s_comBaudRates = { 9600, 19200, 38400, 57600, 115200 };

        private readonly string m_name;
        private readonly byte[] m_caps;
        private readonly bool m_isCOM;
        private readonly SortedDictionary<int, I2CSlave> m_slaves = new SortedDictionary<int, I2CSlave>();
        private readonly Dictionary<string, object> m_settings = new Dictionary<string, object>();
        private bool m_open = true;
        private bool m_powered;
        private int m_voltage_mV = 5000;
        private enum_Interfaces m_protocol;
        private byte m_spiLastByte;
        private byte m_rx8Counter;

        public SimulatedBridge(string name, byte[] caps, bool isCOM)
        {
            m_name = name;
            m_caps = caps;
            m_isCOM = isCOM;
            if ((caps[4] & (int)enum_Interfaces.I2C) != 0)
            {
                m_slaves.Add(0x08, new I2CSlave());
                m_slaves.Add(0x50, new I2CSlave());
            }
        }

        public void Close()
        {
            m_open = false;
        }

        // Common checks: port open, interface supported (and selected when a transfer needs it), target powered.
        private int Check(enum_Interfaces protocol, bool selected, bool needPower, out string errorMsg)
        {
            errorMsg = "";
            if (!m_open)
                errorMsg = "Port " + m_name + " is not open";
            else if (protocol != 0 && (m_caps[4] & (int)protocol) == 0)
                errorMsg = protocol + " is not supported by " + m_name;
            else if (selected && m_protocol != protocol)
                errorMsg = "Protocol " + protocol + " is not selected";
            else if (needPower && (m_caps[1] & 0x01) != 0 && !m_powered)
                errorMsg = "Power is off: the target device does not answer";
            return errorMsg == "" ? Port.S_OK : Port.E_FAIL;
        }

        private int Fail(string message, out string errorMsg)
        {
            errorMsg = message;
            return Port.E_FAIL;
        }

        #endregion

        #region Port, power and version

        public string GetPortName()
        {
            return m_name;
        }

        public int GetPower(out int power, out string errorMsg)
        {
            power = m_powered ? 1 : 0;
            int hr = Check(0, false, false, out errorMsg);
            if (hr >= 0 && (m_caps[1] & 0x02) == 0)
                hr = Fail("Power is not sensed by " + m_name, out errorMsg);
            return hr;
        }

        public int GetPower2(out int isPowered, out int voltage1, out int voltage2, out string errorMsg)
        {
            int hr = GetPower(out isPowered, out errorMsg);
            voltage1 = (hr >= 0 && m_powered && (m_caps[1] & 0x04) != 0) ? m_voltage_mV : 0;
            voltage2 = 0;
            return hr;
        }

        public int PowerOn(out string errorMsg)
        {
            return SwitchPower(true, out errorMsg);
        }

        public int PowerOff(out string errorMsg)
        {
            return SwitchPower(false, out errorMsg);
        }

        private int SwitchPower(bool on, out string errorMsg)
        {
            int hr = Check(0, false, false, out errorMsg);
            if (hr >= 0 && (m_caps[1] & 0x01) == 0)
                return Fail("Power is not switchable on " + m_name, out errorMsg);
            if (hr >= 0)
                m_powered = on;
            return hr;
        }

        public int SetPowerVoltage(string voltage, out string errorMsg)
        {
            int hr = Check(0, false, false, out errorMsg);
            int i = Array.IndexOf(s_voltages, voltage);
            if (hr >= 0 && (i < 0 || (m_caps[5] & (1 << i)) == 0))
                return Fail("Voltage " + voltage + " V is not supported by " + m_name, out errorMsg);
            if (hr >= 0)
                m_voltage_mV = s_voltages_mV[i];
            return hr;
        }

        public int GetProgrammerCapabilities(out object caps, out string errorMsg)
        {
            caps = m_caps.Clone();
            return Check(0, false, false, out errorMsg);
        }

        public int GetProgrammerVersion(out string version, out string errorMsg)
        {
            version = m_isCOM ? m_name + " serial port, simulated RX8 sender" : m_name.Split('/')[0] + " simulated, FW 2.10";
            return Check(0, false, false, out errorMsg);
        }

        public int GetProgrammerRevID(out int revID, out string errorMsg)
        {
            revID = m_isCOM ? 0 : 0x0A;
            return Check(0, false, false, out errorMsg);
        }

        #endregion

        #region Protocol settings

        public int SetProtocol(enum_Interfaces protocol, out string errorMsg)
        {
            int hr = Check(protocol, false, false, out errorMsg);
            if (hr >= 0 && !Enum.IsDefined(typeof(enum_Interfaces), protocol))
                return Fail("Unknown protocol " + (int)protocol, out errorMsg);
            if (hr >= 0)
                m_protocol = protocol;
            return hr;
        }

        public int SetProtocolConnector(int connector, out string errorMsg)
        {
            int hr = Check(0, false, false, out errorMsg);
            if (hr >= 0 && (m_isCOM || connector < 0 || connector > 2))
                return Fail("Connector " + connector + " is not available on " + m_name, out errorMsg);
            if (hr >= 0)
                m_settings["CONNECTOR"] = connector;
            return hr;
        }

        public int I2C_SetSpeed(enum_I2CSpeed speed, out string errorMsg)
        {
            int hr = Check(enum_Interfaces.I2C, false, false, out errorMsg);
            if (hr >= 0 && !Enum.IsDefined(typeof(enum_I2CSpeed), speed))
                return Fail("Unsupported I2C speed " + (int)speed, out errorMsg);
            if (hr >= 0)
                m_settings["I2C_SPEED"] = speed;
            return hr;
        }

        public int SPI_ConfigureBus(enum_SpiBitOrder bitOrder, enum_SpiMode mode, int freq, byte[] data, out string errorMsg)
        {
            int hr = Check(enum_Interfaces.SPI, false, false, out errorMsg);
            if (hr >= 0 && (!Enum.IsDefined(typeof(enum_SpiBitOrder), bitOrder) || !Enum.IsDefined(typeof(enum_SpiMode), mode)))
                return Fail("Invalid SPI bit order or mode", out errorMsg);
            if (hr >= 0 && Array.IndexOf(s_spiFreqs, freq) < 0)
                return Fail("Unsupported SPI frequency " + freq + " Hz", out errorMsg);
            if (hr >= 0)
            {
                m_settings["SPI_BIT_ORDER"] = bitOrder;
                m_settings["SPI_MODE"] = mode;
                m_settings["SPI_FREQ"] = freq;
                m_settings["SPI_DATA"] = data;
            }
            return hr;
        }

        public int SPI_GetSupportedFreq(out object freqs, out string errorMsg)
        {
            freqs = s_spiFreqs.Clone();
            return Check(enum_Interfaces.SPI, false, false, out errorMsg);
        }

        public int RX8_GetBaudRate(out int[] baudRates)
        {
            baudRates = (int[])(m_isCOM ? s_comBaudRates : s_mp3BaudRates).Clone();
            return Port.S_OK;
        }

        public int RX8_SetParams(Dictionary<string, object> parameters, out string errorMsg)
        {
            int hr = Check(enum_Interfaces.RX8, false, false, out errorMsg);
            int[] baudRates;
            RX8_GetBaudRate(out baudRates);
            foreach (KeyValuePair<string, object> p in parameters)
            {
                if (hr < 0)
                    break;
                int value;
                bool ok = int.TryParse(Convert.ToString(p.Value), out value);
                switch (p.Key)
                {
                    case "DATA_BITS": ok &= value >= 5 && value <= 8; break;
                    case "STOP_BITS": ok &= value >= 0 && value <= 2; break;
                    case "PARITY": ok &= value >= 0 && value <= 4; break;
                    case "BITS_PER_SEC": ok &= Array.IndexOf(baudRates, value) >= 0; break;
                    default: ok = false; break;
                }
                if (!ok)
                    hr = Fail("Invalid RX8 parameter " + p.Key + " = " + p.Value, out errorMsg);
            }
            if (hr >= 0)
            {
                foreach (KeyValuePair<string, object> p in parameters)
                    m_settings["RX8_" + p.Key] = p.Value;
            }
            return hr;
        }

        #endregion

        #region Transfers

        public int I2C_GetDeviceList(out object devices, out string errorMsg)
        {
            List<byte> present = new List<byte>();
            int hr = Check(enum_Interfaces.I2C, true, false, out errorMsg);
            if (hr >= 0 && m_powered)
            {
                foreach (int address in m_slaves.Keys)
                    present.Add((byte)address);
            }
            devices = present.ToArray();
            return hr;
        }

        public int I2C_ResetBus(out string errorMsg)
        {
            int hr = Check(enum_Interfaces.I2C, true, false, out errorMsg);
            if (hr >= 0)
            {
                foreach (I2CSlave slave in m_slaves.Values)
                    slave.Pointer = 0;
            }
            return hr;
        }

        public int I2C_DataTransfer(int address, int mode, int length, object dataIn, out object dataOut, out string errorMsg)
        {
            dataOut = null;
            bool release = (mode == I2C_STOP && length == 0 && dataIn == null);
            int hr = Check(enum_Interfaces.I2C, true, !release, out errorMsg);
            if (hr < 0 || release)
                return hr;
            I2CSlave slave;
            m_slaves.TryGetValue(address, out slave);
            byte[] result;
            if ((mode & I2C_READ) != 0)
            {
                result = new byte[1 + Math.Max(length, 0)];
                for (int i = 1; i < result.Length; i++)
                    result[i] = (slave != null) ? slave.Memory[slave.Pointer++] : (byte)0xFF;
            }
            else
            {
                byte[] data = dataIn as byte[] ?? new byte[0];
                result = new byte[1 + data.Length];
                for (int i = 0; i < data.Length && slave != null; i++)
                {
                    if (i == 0)
                        slave.Pointer = data[0];
                    else
                        slave.Memory[slave.Pointer++] = data[i];
                    result[i + 1] = 1;
                }
            }
            result[0] = (byte)((slave != null) ? 1 : 0);
            dataOut = result;
            return hr;
        }

        // The SPI device answers each byte with the previous byte it received.
        public int SPI_DataTransfer(object dataIn, out object dataOut, out string errorMsg)
        {
            byte[] data = dataIn as byte[] ?? new byte[0];
            byte[] result = new byte[data.Length];
            int hr = Check(enum_Interfaces.SPI, true, true, out errorMsg);
            for (int i = 0; i < data.Length && hr >= 0; i++)
            {
                result[i] = m_spiLastByte;
                m_spiLastByte = data[i];
            }
            dataOut = (hr >= 0) ? result : null;
            return hr;
        }

        // The simulated sender on the RX8 line streams an incrementing counter byte.
        public int RX8_ReadData(int length, out object dataOut, out string errorMsg)
        {
            byte[] result = new byte[Math.Max(length, 0)];
            int hr = Check(enum_Interfaces.RX8, true, true, out errorMsg);
            for (int i = 0; i < result.Length && hr >= 0; i++)
                result[i] = m_rx8Counter++;
            dataOut = (hr >= 0) ? result : null;
            return hr;
        }

        #endregion
    }
}
