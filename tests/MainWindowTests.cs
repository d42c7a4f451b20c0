using System.Windows.Forms;
using Xunit;

namespace USBtoI2C.Tests
{
    [Collection("App")]
    public class MainWindowTests
    {
        private readonly AppFixture app;

        public MainWindowTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public void StartFillsTheBridgeListFromPortLibrary()
        {
            ListBox list = app.Ui(() => app.Get<ListBox>("listBoxBridges"));
            Assert.Contains("MiniProg3/1234", app.Ui(() => string.Join(",", ItemsOf(list))));
        }

        [Fact]
        public void SendWritesThenReadsBackTheDeviceRegisters()
        {
            app.ConnectPowered();
            app.Send("w 08 00 11 22 p\r\nw 08 00 p r 08 x x p");
            Assert.Contains("11 22", app.Output);
        }

        private static string[] ItemsOf(ListBox list)
        {
            string[] items = new string[list.Items.Count];
            for (int i = 0; i < items.Length; i++)
                items[i] = list.Items[i].ToString();
            return items;
        }
    }
}
