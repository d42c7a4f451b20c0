// Stand-in for PortLibrary, the bridge driver layer of the PSoC Programmer COM object: the port list,
// the open port and its interface. The bridges behind it are simulated in SimulatedBridge.cs.
using System;
using System.Collections.Generic;

namespace PortLibrary
{
    #region Types

    public delegate void DeviceChangedHandler(string progID);

    // Bit values of capability byte [4]
    public enum enum_Interfaces
    {
        I2C = 0x04, INTERFACE_I2C = I2C,
        SPI = 0x10, INTERFACE_SPI = SPI,
        RX8 = 0x20, INTERFACE_RX8 = RX8
    }

    // Bit values of capability byte [5]; Applied and Voltages_30V have no capability bit
    public enum enum_Voltages
    {
        Applied = 0,
        V5000 = 0x01, VOLTAGE_U5_0 = V5000, Voltages_50V = V5000, Voltages_5V = V5000,
        V3300 = 0x02, VOLTAGE_U3_3 = V3300, Voltages_33V = V3300,
        V2500 = 0x04, VOLTAGE_U2_5 = V2500,
        V1800 = 0x08, VOLTAGE_U1_8 = V1800,
        Voltages_30V = 0x10
    }

    // Values in kHz
    public enum enum_I2CSpeed
    {
        I2C_CLOCK_50KHZ = 50, I2C_50_KHZ = I2C_CLOCK_50KHZ, I2C_50kHz = I2C_CLOCK_50KHZ,
        I2C_CLOCK_100KHZ = 100, I2C_100_KHZ = I2C_CLOCK_100KHZ, I2C_100kHz = I2C_CLOCK_100KHZ,
        ST_100KHZ = I2C_CLOCK_100KHZ, I2CSpeed_100KHz = I2C_CLOCK_100KHZ,
        I2C_CLOCK_400KHZ = 400, I2C_400_KHZ = I2C_CLOCK_400KHZ, I2C_400kHz = I2C_CLOCK_400KHZ,
        I2CSpeed_400KHz = I2C_CLOCK_400KHZ,
        I2C_CLOCK_1MHZ = 1000, I2C_1000_KHZ = I2C_CLOCK_1MHZ, I2CSpeed_1MHz = I2C_CLOCK_1MHZ
    }

    public enum enum_SpiBitOrder { MSB = 0, BITORDER_MSB = MSB, LSB = 1 }

    public enum enum_SpiMode { MODE_00 = 0, SPI_MODE_0 = MODE_00, MODE_01 = 1, MODE_02 = 2, MODE_03 = 3 }

    public enum SPIInterface : byte { SPI_INTERFACE_V1 = 0, SPI_INTERFACE_V2 = 1 }

    public enum TTBridgeI2CPins { TTBRIDGE_ORIGINAL_I2C = 0, TTBRIDGE_ISSP_PROGRAM_PINS = 1, TTBRIDGE_SPU_PINS = 2 }

    public enum DVKProg1I2CPins { DVKPROG1_I2C = 0, DVKPROG1_ISSP = 1, DVKPROG1_SPI = 2 }

    #endregion

    #region IPort

    // All members return an HRESULT-like int: >= 0 success, < 0 failure with the text in the last out string.
    public interface IPort
    {
        string GetPortName();
        int GetPower(out int power, out string errorMsg);
        int GetPower2(out int isPowered, out int voltage1, out int voltage2, out string errorMsg);
        int PowerOn(out string errorMsg);
        int PowerOff(out string errorMsg);
        int SetPowerVoltage(string voltage, out string errorMsg);
        int GetProgrammerCapabilities(out object caps, out string errorMsg);
        int GetProgrammerVersion(out string version, out string errorMsg);
        int GetProgrammerRevID(out int revID, out string errorMsg);
        int SetProtocol(enum_Interfaces protocol, out string errorMsg);
        int SetProtocolConnector(int connector, out string errorMsg);
        int I2C_SetSpeed(enum_I2CSpeed speed, out string errorMsg);
        int I2C_GetDeviceList(out object devices, out string errorMsg);
        int I2C_ResetBus(out string errorMsg);
        // mode bits: 0x01 read (else write), 0x02 start, 0x04 restart, 0x08 stop; mode 8, length 0, data null: release the bus.
        // dataOut = byte[1 + n]: [0] address ACK (1/0), then the ACK of each written byte or the bytes read.
        int I2C_DataTransfer(int address, int mode, int length, object dataIn, out object dataOut, out string errorMsg);
        int SPI_ConfigureBus(enum_SpiBitOrder bitOrder, enum_SpiMode mode, int freq, byte[] data, out string errorMsg);
        int SPI_GetSupportedFreq(out object freqs, out string errorMsg);
        // Full duplex: dataOut[i] is the device's answer to dataIn[i]
        int SPI_DataTransfer(object dataIn, out object dataOut, out string errorMsg);
        int RX8_GetBaudRate(out int[] baudRates);
        int RX8_SetParams(Dictionary<string, object> parameters, out string errorMsg);
        int RX8_ReadData(int length, out object dataOut, out string errorMsg);
    }

    #endregion

    #region Port

    public static class Port
    {
        internal const int S_OK = 0;
        internal const int E_FAIL = unchecked((int)0x80004005);

        // caps: [1] bit0 power switchable, bit1 sensed, bit2 voltage readable; [4] interfaces; [5] voltages
        private static readonly string[] s_portNames = { "MiniProg3/1234", "COM3" };
        private static readonly byte[][] s_portCaps =
        {
            new byte[] { 0, 0x07, 0, 0, 0x14, 0x0F },
            new byte[] { 0, 0x00, 0, 0, 0x20, 0x00 }
        };
        private static SimulatedBridge s_openPort;

#pragma warning disable 67 // no hot-plug in the simulation
        public static event DeviceChangedHandler DeviceAttached;
        public static event DeviceChangedHandler DeviceRemoved;
#pragma warning restore 67

        public static int Initialize(out string errorMsg)
        {
            errorMsg = "";
            return S_OK;
        }

        public static int Finalize(out string errorMsg)
        {
            IPort port = s_openPort;
            return ClosePort(ref port, out errorMsg);
        }

        public static int GetPorts(out object ports, out string errorMsg)
        {
            ports = s_portNames.Clone();
            errorMsg = "";
            return S_OK;
        }

        public static int GetProgrammerCapsByName(string portName, out object caps, out string errorMsg)
        {
            int i = Array.IndexOf(s_portNames, portName);
            caps = (i < 0) ? null : s_portCaps[i].Clone();
            errorMsg = (i < 0) ? "Port \"" + portName + "\" not found" : "";
            return (i < 0) ? E_FAIL : S_OK;
        }

        // One port is open at a time: opening another closes the current one; reopening it returns the same object.
        public static int OpenPort(string portName, out IPort port, out bool fCriticalError, out string errorMsg)
        {
            fCriticalError = false;
            errorMsg = "";
            if (s_openPort != null && s_openPort.GetPortName() == portName)
            {
                port = s_openPort;
                return S_OK;
            }
            port = s_openPort;
            ClosePort(ref port, out errorMsg);
            int i = Array.IndexOf(s_portNames, portName);
            if (i < 0)
            {
                errorMsg = "Port \"" + portName + "\" not found";
                return E_FAIL;
            }
            s_openPort = new SimulatedBridge(portName, s_portCaps[i], IsCOMPort(portName));
            port = s_openPort;
            return S_OK;
        }

        public static int ClosePort(ref IPort port, out string errorMsg)
        {
            errorMsg = "";
            if (port == s_openPort)
                s_openPort = null;
            (port as SimulatedBridge)?.Close();
            port = null;
            return S_OK;
        }

        public static bool IsPortOpen()
        {
            return s_openPort != null;
        }

        public static bool IsCOMPort(string portName)
        {
            return portName != null && portName.StartsWith("COM", StringComparison.OrdinalIgnoreCase);
        }
    }

    #endregion
}
