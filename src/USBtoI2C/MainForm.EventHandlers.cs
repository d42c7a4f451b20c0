/*
 * Keeps the main window in step with the connection, busy, protocol and text-edit state held in
 * guiStatusNow, and routes button, menu, keyboard and mouse events to the act* action methods.
 * UpdateControls is the central sync point. It refreshes the voltage readout on every call, then
 * recomputes enabled, visible and tooltip state only when IsGuiStatusChanged reports a change, and
 * ends by copying guiStatusNow into guiStatusPrev. The two status-bar labels are owner-painted
 * from the same state through DrawStatusBarButton. Device arrival and removal callbacks are
 * marshalled onto the UI thread before the device list is changed.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using Chart;
using PortLibrary;
using System.IO;
using System.Xml.Serialization;
using USBtoI2C.Properties;

namespace USBtoI2C
{
    /// <summary>
    /// Главная форма
    /// </summary>
    public partial class MainForm : System.Windows.Forms.Form, IActions, IVarSettings, II2CBootloader, IExportDialog, ICache, IMessageFilter, IData
    {
        /// <summary>
        /// Синхронизация главной формы с состоянием программы
        /// </summary>
        private void UpdateControls()
        {
            // Index into the connect button's image list: 0 when the port is connected and 1 for
            // any other connection state.
            int iImageIndex = -1;

            // получим текст всплывающей подсказки
            string sTip = "";
            const string scD = "Disconnect";
            const string scC = "Connect";

            // The voltage readout is refreshed before the change check, so measured voltages
            // update even when nothing else differs from the previous snapshot.
            UpdateStatusPowerVoltage(guiStatusNow.Voltage1, guiStatusNow.Voltage2);

            // The rest of the method is skipped when the state matches the guiStatusPrev snapshot.
            // That snapshot is refreshed only at the very end, so an early return leaves it
            // unchanged and the next real change is still detected.
            if (!IsGuiStatusChanged())
                return;

            // иконка индикатора подключения
            if (guiStatusNow.Connection == Connection.CONNECTED) iImageIndex = 0;
            else iImageIndex = 1;
            buttonConnect.ImageIndex = iImageIndex;

            // The tooltip names the action a click will perform, so a connected port shows the
            // disconnect text and any other state shows the connect text.
            if (guiStatusNow.Connection == Connection.CONNECTED) sTip = scD;
            else sTip = scC;
            toolTip.SetToolTip(buttonConnect, sTip);

            // разрешение управляющих элементов
            bool Enabled = (guiStatusNow.Connection == Connection.CONNECTED) && (guiStatusNow.Busy == Busy.IDLE);
            // Repeat needs an open connection and no running operation, while Stop below needs the
            // busy state. At most one of the two is enabled at a time, and both are disabled when
            // not connected.
            buttonRepeat.Enabled = Enabled;
            sendRepeatToolStripMenuItem.Enabled = Enabled;

            Enabled = (guiStatusNow.Connection == Connection.CONNECTED) && (guiStatusNow.Busy == Busy.BUSY);
            buttonStop.Enabled = Enabled;
            stopToolStripMenuItem.Enabled = Enabled;

            // Reset depends only on connection and protocol, not on Busy, so it stays available
            // while an I2C or SPI operation is running.
            Enabled = (guiStatusNow.Connection == Connection.CONNECTED) && ((guiStatusNow.protocol == enum_Interfaces.I2C)
                    || (guiStatusNow.protocol == enum_Interfaces.SPI));

            buttonReset.Enabled = Enabled;
            resetToolStripMenuItem.Enabled = Enabled;

            // The bus scan is offered only for I2C, and only while connected and idle.
            Enabled = (guiStatusNow.Busy == Busy.IDLE) && (guiStatusNow.Connection == Connection.CONNECTED)
                && (guiStatusNow.protocol == enum_Interfaces.I2C);
            buttonList.Enabled = Enabled;
            listToolStripMenuItem.Enabled = Enabled;

            // Send and the send-all, repeat-count and scan-period controls below share one gate:
            // connected, idle and protocol I2C or SPI. Selecting RX8 disables all of them.
            Enabled = (guiStatusNow.Busy == Busy.IDLE) && (guiStatusNow.Connection == Connection.CONNECTED) && ((guiStatusNow.protocol == enum_Interfaces.I2C)
                || (guiStatusNow.protocol == enum_Interfaces.SPI));
            buttonSend.Enabled = Enabled;
            sendToolStripMenuItem.Enabled = Enabled;
            // Sending a file needs only an idle connection, whatever the protocol. Choosing the
            // file name needs only the idle state, so it also works while disconnected.
            buttonToFile.Enabled = (guiStatusNow.Busy == Busy.IDLE) && (guiStatusNow.Connection == Connection.CONNECTED);
            buttonFName.Enabled = guiStatusNow.Busy == Busy.IDLE;
            checkBoxSendAllStrings.Enabled = (guiStatusNow.Busy == Busy.IDLE) && (guiStatusNow.Connection == Connection.CONNECTED)
                && ((guiStatusNow.protocol == enum_Interfaces.I2C) || (guiStatusNow.protocol == enum_Interfaces.SPI));

            numericUpDownRepeatCount.Enabled = (guiStatusNow.Busy == Busy.IDLE) && (guiStatusNow.Connection == Connection.CONNECTED)
                && ((guiStatusNow.protocol == enum_Interfaces.I2C) || (guiStatusNow.protocol == enum_Interfaces.SPI));

            numericUpDownScanPeriod.Enabled = (guiStatusNow.Busy == Busy.IDLE) && (guiStatusNow.Connection == Connection.CONNECTED)
                && ((guiStatusNow.protocol == enum_Interfaces.I2C) || (guiStatusNow.protocol == enum_Interfaces.SPI));

            labelRepeatCount.Enabled = (guiStatusNow.Busy == Busy.IDLE) && (guiStatusNow.Connection == Connection.CONNECTED)
                && ((guiStatusNow.protocol == enum_Interfaces.I2C) || (guiStatusNow.protocol == enum_Interfaces.SPI));

            labelScanPeriod.Enabled = (guiStatusNow.Busy == Busy.IDLE) && (guiStatusNow.Connection == Connection.CONNECTED)
                && ((guiStatusNow.protocol == enum_Interfaces.I2C) || (guiStatusNow.protocol == enum_Interfaces.SPI));
            // Switching bridges and connecting or disconnecting are blocked only while busy;
            // connection state does not matter for them.
            listBoxBridges.Enabled = guiStatusNow.Busy == Busy.IDLE;
            buttonConnect.Enabled = guiStatusNow.Busy == Busy.IDLE;
            // Power toggle also requires bit 0 of programmerCaps[1] to be set. The single & still
            // yields the same result as && here.
            buttonToggle.Enabled = (guiStatusNow.Busy == Busy.IDLE) & ((programmerCaps[1] & 1) != 0) && (guiStatusNow.Connection == Connection.CONNECTED);
            groupBoxPower.Enabled = (guiStatusNow.Connection == Connection.CONNECTED) && (guiStatusNow.Busy == Busy.IDLE);
            gbProtocol.Enabled = (guiStatusNow.Connection == Connection.CONNECTED) && (guiStatusNow.Busy == Busy.IDLE);
            // Voltage buttons are gated here only by the capability mask in programmerCaps[5],
            // tested against each enum_Voltages flag. For example, a mask holding only the V5000
            // and V3300 bits enables just the 5 V and 3.3 V buttons.
            radioButton5V.Enabled = ((programmerCaps[5] & (int)enum_Voltages.V5000) != 0);
            radioButton33V.Enabled = ((programmerCaps[5] & (int)enum_Voltages.V3300) != 0);
            radioButton25V.Enabled = ((programmerCaps[5] & (int)enum_Voltages.V2500) != 0);
            radioButton18V.Enabled = ((programmerCaps[5] & (int)enum_Voltages.V1800) != 0);
            // Protocol buttons are gated the same way, by testing programmerCaps[4] against each
            // enum_Interfaces flag.
            rbI2C.Enabled = ((programmerCaps[4] & (int)enum_Interfaces.I2C) != 0);
            rbSPI.Enabled = ((programmerCaps[4] & (int)enum_Interfaces.SPI) != 0);
            rbRX8.Enabled = ((programmerCaps[4] & (int)enum_Interfaces.RX8) != 0);
            // Because protocol holds a single value, at most one protocol tab of the configuration
            // dialog is enabled, and none is enabled while disconnected.
            ProtocolConfigForm.EnableSPITab((guiStatusNow.Connection == Connection.CONNECTED) && (guiStatusNow.protocol == enum_Interfaces.SPI));
            ProtocolConfigForm.EnableI2CTab((guiStatusNow.Connection == Connection.CONNECTED) && (guiStatusNow.protocol == enum_Interfaces.I2C));
            ProtocolConfigForm.EnableRX8Tab((guiStatusNow.Connection == Connection.CONNECTED) && (guiStatusNow.protocol == enum_Interfaces.RX8));

            // Serial framing options (data bits, parity, stop bit) are editable only for RX8 over
            // a port that PortLibrary.Port.IsCOMPort accepts.
            Enabled = (guiStatusNow.Connection == Connection.CONNECTED) && (guiStatusNow.protocol == enum_Interfaces.RX8) && PortLibrary.Port.IsCOMPort(guiStatusNow.PortName);
            ProtocolConfigForm.EnableDataBits(Enabled);
            ProtocolConfigForm.EnableParityType(Enabled);
            ProtocolConfigForm.EnableStopBit(Enabled);
            // The connector and pin panels depend only on the port-name prefix checks, not on the
            // connection state.
            ProtocolConfigForm.VisibleMP3Connector(IsMiniProg3());
            ProtocolConfigForm.VisibleTTBridgePins(IsTTBridge());
            ProtocolConfigForm.VisibleDVKProg1Pins(IsDVKProg1());
            // Clock-speed option 3 is enabled for the three prefix-matched programmer families and
            // for the case IsKitProg1MHz detects. That check calls GetProgrammerRevID on m_port
            // each time UpdateControls gets this far.
            ProtocolConfigForm.EnableClockSpeed(3, IsMiniProg3() || IsTTBridge() || IsDVKProg1() || IsKitProg1MHz());

            // When the connection is lost, the protocol and bootloader dialogs are closed if open.
            // The Created test avoids calling Close on a form whose window has not been created.
            if ((guiStatusNow.Connection != Connection.CONNECTED) && ProtocolConfigForm.Created)
                ProtocolConfigForm.Close();

            if ((guiStatusNow.Connection != Connection.CONNECTED) && I2CBootLoaderForm.Created)
                I2CBootLoaderForm.Close();

            // The file open, save and export items below depend only on Busy, so they stay usable
            // while disconnected.
            openI2CBLFileToolStripMenuItem.Enabled = guiStatusNow.Busy == Busy.IDLE;
            openFileToolStripMenuItem.Enabled = guiStatusNow.Busy == Busy.IDLE;
            openI2CMBMFileToolStripMenuItem.Enabled = guiStatusNow.Busy == Busy.IDLE;
            toolStripButtonOpen.Enabled = guiStatusNow.Busy == Busy.IDLE;

            saveSendDataAsToolStripMenuItem.Enabled = guiStatusNow.Busy == Busy.IDLE;
            toolStripButtonSaveAs.Enabled = guiStatusNow.Busy == Busy.IDLE;

            saveReceivedDataAsToolStripMenuItem.Enabled = guiStatusNow.Busy == Busy.IDLE;
            toolStripButtonSaveStatusWindow.Enabled = guiStatusNow.Busy == Busy.IDLE;

            // Variable definitions can be edited only while idle and while the chart window state
            // is CLOSED.
            dataSettingsToolStripMenuItem.Enabled = (guiStatusNow.Busy == Busy.IDLE) && (guiStatusNow.flChartWinState == WinState.CLOSED);
            toolStripButtonDefineVariables.Enabled = (guiStatusNow.Busy == Busy.IDLE) && (guiStatusNow.flChartWinState == WinState.CLOSED);

            toolStripButtonExportCollectedData.Enabled = guiStatusNow.Busy == Busy.IDLE;
            saveOtherToolStripMenuItem.Enabled = guiStatusNow.Busy == Busy.IDLE;

            saveWaveformToolStripMenuItem.Enabled = guiStatusNow.Busy == Busy.IDLE;

            copyWaveformToolStripMenuItem.Enabled = guiStatusNow.Busy == Busy.IDLE;

            // The bootloader entry follows the same gate as the bus scan: idle, connected and I2C.
            i2CBootLoaderToolStripMenuItem.Enabled = (guiStatusNow.Busy == Busy.IDLE) && (guiStatusNow.Connection == Connection.CONNECTED)
                && (guiStatusNow.protocol == enum_Interfaces.I2C);

            bProtocolConfig.Enabled = (guiStatusNow.Busy == Busy.IDLE) && (guiStatusNow.Connection == Connection.CONNECTED);

            // Invalidate makes both owner-drawn status labels repaint through their Paint
            // handlers, so they show the new connection and power state.
            toolStripStatusLabelBridgeNumber.Invalidate();
            toolStripStatusLabelPower.Invalidate();

            // TextEdit is a flag set, and each (flags & X) == X test checks one bit. Cut needs a
            // selection in an editable box while idle; the non-short-circuit & evaluates every
            // operand but gives the same result as &&.
            Enabled = (guiStatusNow.TextEdit & TextEdit.SELECTED) == TextEdit.SELECTED & (guiStatusNow.TextEdit & TextEdit.TEXT_EDITABLE) == TextEdit.TEXT_EDITABLE & (guiStatusNow.Busy == Busy.IDLE);
            cutToolStripMenuItem.Enabled = Enabled;
            cutPopupMenu.Enabled = Enabled;

            // Copy needs only a selection, not an editable box, so read-only text can still be
            // copied.
            Enabled = (guiStatusNow.TextEdit & TextEdit.SELECTED) == TextEdit.SELECTED & guiStatusNow.Busy == Busy.IDLE;
            copyToolStripMenuItem.Enabled = Enabled;
            toolStripButtonCopy.Enabled = Enabled;
            copyPopupMenu.Enabled = Enabled;

            // Paste needs the BUFFER_NOT_EMPTY flag and an editable box, as well as the idle
            // state.
            Enabled = (guiStatusNow.TextEdit & TextEdit.BUFFER_NOT_EMPTY) == TextEdit.BUFFER_NOT_EMPTY & (guiStatusNow.TextEdit & TextEdit.TEXT_EDITABLE) == TextEdit.TEXT_EDITABLE & guiStatusNow.Busy == Busy.IDLE;
            toolStripButtonPaste.Enabled = Enabled;
            pasteToolStripMenuItem.Enabled = Enabled;
            pastePopupMenu.Enabled = Enabled;

            Enabled = (guiStatusNow.TextEdit & TextEdit.TEXT_NOT_EMPTY) == TextEdit.TEXT_NOT_EMPTY & guiStatusNow.Busy == Busy.IDLE;

            selectAllToolStripMenuItem.Enabled = Enabled;
            toolStripButtonSelectAll.Enabled = Enabled;
            selectAllToolStripMenu.Enabled = Enabled;
            selectAllOutToolStripMenu.Enabled = Enabled;

            // Clear follows the visible tab. Tab 0 needs text in the status window and tab 3 needs
            // text in the file window; any other tab disables it. && binds tighter than ||, so
            // each tab test pairs with its own flag.
            Enabled = ((guiStatusNow.TextEdit & TextEdit.TEXT_NOT_EMPTY_STATUS_WINDOW) == TextEdit.TEXT_NOT_EMPTY_STATUS_WINDOW) && (tabControl.SelectedIndex == 0)
                || ((guiStatusNow.TextEdit & TextEdit.TEXT_NOT_EMPTY_FILE_WINDOW) == TextEdit.TEXT_NOT_EMPTY_FILE_WINDOW) && (tabControl.SelectedIndex == 3);
            clearMemoToolStripMenuItem.Enabled = Enabled;
            toolStripButtonClearStatusWindow.Enabled = Enabled;

            insertCommandToolStripMenu.Enabled = guiStatusNow.Busy == Busy.IDLE;

            clearWindowToolStripMenu.Enabled = (guiStatusNow.TextEdit & TextEdit.TEXT_NOT_EMPTY) == TextEdit.TEXT_NOT_EMPTY & guiStatusNow.Busy == Busy.IDLE;

            // Unlike the context-menu clear item above, this one ignores Busy and stays usable
            // during a running operation.
            clearWindowOutToolStripMenuItem.Enabled = (guiStatusNow.TextEdit & TextEdit.TEXT_NOT_EMPTY) == TextEdit.TEXT_NOT_EMPTY;

            // The input box becomes read-only while busy, which stops edits to the commands while
            // an operation runs.
            richTextBoxInput.ReadOnly = guiStatusNow.Busy == Busy.BUSY;

            // обновим образ состояния GUI
            guiStatusNow.CopyTo(ref guiStatusPrev);
        }

        /// <summary>
        /// The programmer family is identified by the prefix of the selected port name.
        /// StartsWith(string) compares culture-sensitively and case-sensitively.
        /// </summary>
        private bool IsTTBridge()
        {
            return guiStatusNow.PortName.StartsWith("TrueTouchBridge");
        }

        private bool IsDVKProg1()
        {
            return guiStatusNow.PortName.StartsWith("DVKProg1");
        }
        /// <summary>
        /// Returns true only when the port name has the matching prefix, m_port exists, the
        /// revision query succeeds and the returned revision is not 0x1F. A missing port or a
        /// failed query gives false.
        /// </summary>
        private bool IsKitProg1MHz()
        {
            int ver;
            string revName;

            if (guiStatusNow.PortName.StartsWith("KitProg")) // This is KitProg
            {
                if (m_port != null)
                {
                    if (SUCCEEDED(m_port.GetProgrammerRevID(out ver, out revName))) // If we can read KitProg version
                    {
                        if (ver != 0x1F) // This is KitProg1 (not KitProg2 or KitProg3) 
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same prefix test as the other family checks, for ports whose names begin with the bridge
        /// prefix.
        /// </summary>
        private bool IsI2CBridge()
        {
            return guiStatusNow.PortName.StartsWith("Bridge");
        }

        private bool IsMiniProg3()
        {
            return guiStatusNow.PortName.StartsWith("MiniProg3");
        }

        /// <summary>
        ///    Получаем прямоугольник, который нужно перерисовать
        /// </summary>
        /// <param name="sender">Отправитель события</param>
        /// <param name="clipRect">прямоугольник из события</param>
        /// <returns>прямоугольник отсчитывается от нулевых координат окна</returns>
        private Rectangle GetRepaintRectangleOfSB(object sender, Rectangle clipRect)
        {
            Rectangle r;
            // The whole label area starting at the origin is used instead of the clip rectangle,
            // so the button is always repainted in full. If sender is not a ToolStripStatusLabel,
            // the as-cast yields null, the Size access throws, and the event's clip rectangle is
            // used instead.
            try
            {
                int w = (sender as ToolStripStatusLabel).Size.Width;
                int h = (sender as ToolStripStatusLabel).Size.Height;
                r = new Rectangle(0, 0, w, h);
            }
            catch
            {
                r = clipRect;
            }
            return r;
        }

        /// <summary>
        ///   отрисовка кнопки в строке состояния
        /// </summary>
        /// <param name="g">Graphic объект</param>
        /// <param name="r">Прямоугольник для отрисовки</param>
        /// <param name="c">цвет кнопки</param>
        /// <param name="f">фонт текста на кнопке</param>
        /// <param name="text">текст на кнопке</param>
        private void DrawStatusBarButton(Graphics g, Rectangle r, Color c, Font f, string text)
        {
            // The fill runs from (0,0) to r's right and bottom edges, which covers the whole label
            // when r comes from GetRepaintRectangleOfSB.
            SolidBrush brush = new SolidBrush(c);
            g.FillRectangle(brush, 0, 0, r.Right, r.Bottom);
            brush.Dispose();

            // The text is centred both horizontally and vertically inside r, in black whatever the
            // background colour. Each brush, pen and StringFormat is disposed right after use.
            SolidBrush blackBrush = new SolidBrush(Color.Black);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            g.DrawString(text, f, blackBrush, r, sf);
            blackBrush.Dispose();
            sf.Dispose();

            // Draws a bevel: colorTL on the top and left edges, and colorRB on the bottom and
            // right edges one pixel inside r, so the frame stays within the label.
            Pen p = new Pen(colorTL);
            g.DrawLine(p, 0, 0, r.Right, 0);
            g.DrawLine(p, 0, 0, 0, r.Bottom);
            p.Dispose();
            p = new Pen(colorRB);
            g.DrawLine(p, r.Right - 1, r.Bottom - 1, 0, r.Bottom - 1);
            g.DrawLine(p, r.Right - 1, r.Bottom - 1, r.Right - 1, 0);
            p.Dispose();
        }

        /// <summary>
        ///   отображение состояния подключения в кнопке статус бара
        /// </summary>
        protected void toolStripStatusLabelBridgeNumber_Paint(object sender, PaintEventArgs e)
        {
            Color bcolor;
            string s;
            // Only CONNECTED is drawn green; every other connection state is drawn red as not
            // connected.
            if (guiStatusNow.Connection == Connection.CONNECTED)
            {
                bcolor = Color.Lime;
                s = "Connected";
            }
            else
            {
                bcolor = Color.Red;
                s = "Not Connected";
            }
            Rectangle r = GetRepaintRectangleOfSB(sender, e.ClipRectangle);
            DrawStatusBarButton(e.Graphics, r, bcolor, toolStripStatusLabelBridgeNumber.Font, s);
        }

        /// <summary>
        ///   отображение состояния питания в кнопке статус бара
        /// </summary>
        protected void toolStripStatusLabelPower_Paint(object sender, PaintEventArgs e)
        {
            Color bcolor;
            string s;
            // There are three outcomes: POWERED is drawn green, DISABLE is drawn white with a dash
            // placeholder, and any other power state is drawn red.
            if (guiStatusNow.Power == Power.POWERED)
            {
                bcolor = Color.Lime;
                s = "Powered";
            }
            else if (guiStatusNow.Power == Power.DISABLE)
            {
                bcolor = Color.White;
                s = "----------------";
            }
            else
            {
                bcolor = Color.Red;
                s = "Not Powered";
            }
            Rectangle r = GetRepaintRectangleOfSB(sender, e.ClipRectangle);
            DrawStatusBarButton(e.Graphics, r, bcolor, toolStripStatusLabelPower.Font, s);
        }

        /// <summary>
        /// The handlers from here on mostly forward to act* methods. Paired menu items and toolbar
        /// buttons call the same method, so both entry points behave the same.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actAbout();
        }

        private void toolStripButtonDefineVariables_Click(object sender, System.EventArgs e)
        {
            actDataSettings();
        }

        private void dataSettingsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actDataSettings();
        }

        private void toolStripButtonExportCollectedData_Click(object sender, System.EventArgs e)
        {
            actShowExportDialog();
        }

        private void saveOtherToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actShowExportDialog();
        }

        private void buttonToggle_Click(object sender, System.EventArgs e)
        {
            actTogglePower();
        }


        /// <summary>
        /// TextChanged also fires for text set from code, so Process runs for every keystroke,
        /// paste and programmatic change. The caret position and error display are refreshed after
        /// it.
        /// </summary>
        private void richTextBoxInput_TextChanged(object sender, System.EventArgs e)
        {
            Process();
            UpdateCaretPos();
            ShowError();
        }

        /// <summary>
        /// Запуск циклической отсылки команд
        /// </summary>
        private void buttonRepeat_Click(object sender, System.EventArgs e)
        {
            actRepeat();
        }

        /// <summary>
        /// Остановка циклической отсылки команд
        /// </summary>
        private void buttonStop_Click(object sender, System.EventArgs e)
        {
            actStop();
        }

        /// <summary>
        /// Отправка команд
        /// </summary>
        private void buttonSend_Click(object sender, System.EventArgs e)
        {
            actSend();
        }

        /// <summary>
        ///  Делегат для появления нового программатора в списке
        /// </summary>
        /// <param name="progID">id программатора</param>
        private void OnProgrammerConnected(string progID)
        {
            // The callback may arrive on a thread other than the UI thread. Invoke runs the list
            // update on the thread that owns the form and blocks until it completes, because
            // WinForms controls must be changed only from that thread.
            if (InvokeRequired)
            {
                DelegateProgID d = new DelegateProgID(actAddDeviceToList);
                this.Invoke(d, new object[1] { progID });
            }
            else
                actAddDeviceToList(progID);
        }
        /// <summary>
        /// Делегат удаления программатора из списка
        /// </summary>
        /// <param name="progID">id программатора</param>
        private void OnProgrammerDisconnected(string progID)
        {
            // Uses the same marshalling as the arrival path, and calls the list update directly
            // when already on the UI thread.
            if (InvokeRequired)
            {
                DelegateProgID d = new DelegateProgID(actRemoveDeviceFromList);
                this.Invoke(d, new object[1] { progID });
            }
            else
                actRemoveDeviceFromList(progID);
        }

        /// <summary>
        /// Обработчик события нажатия на кнопку подключения
        /// </summary>
        private void buttonConnect_Click(object sender, System.EventArgs e)
        {
            // Acts as a toggle. NOT_CONNECTED opens the port name cached in cache.m_sPort, and any
            // other connection state closes the port.
            if (guiStatusNow.Connection == Connection.NOT_CONNECTED)
                actSetActivePort(cache.m_sPort);
            else
                actClosePort();
        }

        /// <summary>
        /// Обработчик события нажатия на кнопку очистки окна сообщений
        /// </summary>
        private void toolStripButtonClearStatusWindow_Click(object sender, System.EventArgs e)
        {
            actClearStatusWindows();
        }

        /// <summary>
        /// Обработчик события нажатия на кнопку сброса слейв-устройства
        /// </summary>
        private void buttonReset_Click(object sender, System.EventArgs e)
        {
            actReset();
        }

        /// <summary>
        /// Обработчик события нажатия кнопки для посылки данных из файла в UART без обработки
        /// </summary>
        private void buttonToFile_Click(object sender, System.EventArgs e)
        {
            actToFile();
        }

        /// <summary>
        /// Обработчик события нажатия на кнопку сканирования шины I2C
        /// </summary>
        private void buttonList_Click(object sender, System.EventArgs e)
        {
            // The bus scan starts only if the user answers Yes to the warning prompt; any other
            // answer does nothing.
            if (ShowWarningPrompt() == System.Windows.Forms.DialogResult.Yes) actList();
        }

        /// <summary>
        /// Обработчик события отпускания нажатой клавиши для поля ввода команд
        /// </summary>
        private void richTextBoxInput_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            UpdateCaretPos();
            // Arrow keys move the caret without changing text, so TextChanged does not fire.
            // ShowError is called here to refresh the error display after the caret moves.
            if ((e.KeyData == System.Windows.Forms.Keys.Down) || (e.KeyData == System.Windows.Forms.Keys.Up)
            || (e.KeyData == System.Windows.Forms.Keys.Left) || (e.KeyData == System.Windows.Forms.Keys.Right))
            {
                ShowError();
            }
        }

        private void richTextBoxInput_Click(object sender, EventArgs e)
        {
            UpdateCaretPos();
        }

        private void sendToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actSend();
        }

        private void sendRepeatToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actRepeat();
        }

        private void listToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // The menu path uses the same Yes-only confirmation as the scan button.
            if (ShowWarningPrompt() == System.Windows.Forms.DialogResult.Yes) actList();
        }

        private void stopToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actStop();
        }

        private void resetToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actReset();
        }

        private void clearWindowOutToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actClearMemo();
        }

        private void clearMemoToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actClearStatusWindows();
        }

        private void insertCommandToolStripMenu_Click(object sender, System.EventArgs e)
        {
            actInsertCommand();
        }

        private void insertRowAboveToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actInsertRowAbove();
        }

        private void insertRowBelowToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actInsertRowBelow();
        }

        private void cutPopupMenu_Click(object sender, System.EventArgs e)
        {
            actCut();
        }

        private void copyPopupMenu_Click(object sender, System.EventArgs e)
        {
            actCopy();
        }

        private void pastePopupMenu_Click(object sender, System.EventArgs e)
        {
            actPaste();
        }

        private void clearWindowToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actClearMemo();
        }

        private void selectAllOutToolStripMenu_Click(object sender, System.EventArgs e)
        {
            actSelectAll();
        }

        private void selectAllToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actSelectAll();
        }

        private void selectAllToolStripMenu_Click(object sender, System.EventArgs e)
        {
            actSelectAll();
        }

        private void cutToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actCut();
        }

        private void copyToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actCopy();
        }

        private void pasteToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actPaste();
        }

        private void toolStripButtonPaste_Click(object sender, System.EventArgs e)
        {
            actPaste();
        }

        private void toolStripButtonCopy_Click(object sender, System.EventArgs e)
        {
            actCopy();
        }

        private void toolStripButtonSelectAll_Click(object sender, System.EventArgs e)
        {
            actSelectAll();
        }

        /// <summary>
        /// Обработчик события выбора напряжения питания
        /// </summary>
        private void radioButton5V_CheckedChanged(object sender, System.EventArgs e)
        {
            // CheckedChanged fires both for the button being cleared and for the one being set.
            // The Checked test acts only on the newly selected voltage, so each switch makes one
            // actSetVoltageSource call.
            if (radioButton5V.Checked) actSetVoltageSource(PortLibrary.enum_Voltages.V5000);
        }

        /// <summary>
        /// Обработчик события выбора напряжения питания
        /// </summary>
        private void radioButton33V_CheckedChanged(object sender, System.EventArgs e)
        {
            if (radioButton33V.Checked) actSetVoltageSource(PortLibrary.enum_Voltages.V3300);
        }

        /// <summary>
        /// Обработчик события выбора напряжения питания
        /// </summary>
        private void radioButton25V_CheckedChanged(object sender, System.EventArgs e)
        {
            if (radioButton25V.Checked) actSetVoltageSource(PortLibrary.enum_Voltages.V2500);
        }

        /// <summary>
        /// Обработчик события выбора напряжения питания
        /// </summary>
        private void radioButton18V_CheckedChanged(object sender, System.EventArgs e)
        {
            if (radioButton18V.Checked) actSetVoltageSource(PortLibrary.enum_Voltages.V1800);
        }

        /// <summary>
        /// Each I2C speed menu item maps directly to one enum_I2CSpeed value.
        /// </summary>
        private void IICSpeed400KToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actSetI2CSpeed(PortLibrary.enum_I2CSpeed.I2C_400kHz);
        }

        private void IICSpeed100KToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actSetI2CSpeed(PortLibrary.enum_I2CSpeed.I2C_100kHz);
        }

        private void IICSpeed50KToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actSetI2CSpeed(PortLibrary.enum_I2CSpeed.I2C_50kHz);
        }

        /// <summary>
        /// Обработчик выбора номера программатора из списка
        /// </summary>
        private void listBoxBridges_Click(object sender, System.EventArgs e)
        {
            string sPortName;
            // SelectedIndex is -1 when the click leaves no item selected. An empty port name is
            // then passed on to actSetActivePort.
            int index = listBoxBridges.SelectedIndex;
            if (index == -1)
                sPortName = "";
            else
                sPortName = (string)listBoxBridges.Items[index];

            actSetActivePort(sPortName);
        }

        private void toolStripButtonOpen_Click(object sender, System.EventArgs e)
        {
            actOpenFile();
        }

        private void openFileToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actOpenFile();
        }

        private void openI2CBLFileToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actOpenBLFile();
        }

        private void saveSendDataAsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actSaveSendDataAs();
        }

        private void toolStripButtonSaveAs_Click(object sender, System.EventArgs e)
        {
            actSaveSendDataAs();
        }

        private void toolStripButtonSaveStatusWindow_Click(object sender, System.EventArgs e)
        {
            actSaveReceiveDataAs();
        }

        private void saveReceivedDataAsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actSaveReceiveDataAs();
        }

        private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actExit();
        }

        private void richTextBoxInput_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only the right button is handled here; it moves keyboard focus to the input box.
            switch (e.Button)
            {
                case MouseButtons.Right:
                    richTextBoxInput.Focus();
                    break;
            }
        }

        private void richTextBoxOutput_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:
                    richTextBoxOutput.Focus();
                    break;
            }
        }

        private void rtbDataCollector_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:
                    rtbDataCollector.Focus();
                    break;
            }
        }

        private void clearWaveformToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actClearWaveForm();
        }

        private void toolStripButtonClearCollectedData_Click(object sender, System.EventArgs e)
        {
            actClearWaveForm();
        }

        private void dgvCollector_SelectionChanged(object sender, System.EventArgs e)
        {
            // The selection is cleared on every change, so the grid never keeps a visible
            // selection.
            dgvCollector.ClearSelection();
        }

        private void helpContentsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actHelp();
        }

        private void buttonFName_Click(object sender, System.EventArgs e)
        {
            // Passes null rather than a preset name to actFileName.
            actFileName(null);
        }

        private void copyWaveformToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            actCopyWaveForm();
        }

        private void saveWaveformToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // FileName is cleared so the dialog opens without the previous name. The extension is
            // compared upper-cased, so "plot.emf" matches ".EMF"; any other extension saves
            // nothing.
            saveWaveDialog.FileName = "";
            if (saveWaveDialog.ShowDialog() == DialogResult.OK)
            {
                int w, h;
                GetChartSize(out w, out h);

                string fname = saveWaveDialog.FileName;
                Bitmap bmp;
                switch (Path.GetExtension(fname).ToUpper())
                {
                    case ".BMP":
                        // The bitmap is rendered at the size reported by GetChartSize, then saved
                        // and disposed.
                        chart.DrawToBitmap(w, h, out bmp);
                        bmp.Save(fname, System.Drawing.Imaging.ImageFormat.Bmp);
                        bmp.Dispose();
                        break;
                    case ".EMF":
                        // For an .emf name the dialog's 1-based FilterIndex picks the format: 2
                        // writes EmfOnly and 3 writes EmfPlusDual, which holds both EMF+ and plain
                        // EMF records. Any other filter index with an .emf name writes nothing.
                        if (saveWaveDialog.FilterIndex == 2)
                            theExportDialog.SaveEmfToFile(fname, System.Drawing.Imaging.EmfType.EmfOnly, w, h);

                        if (saveWaveDialog.FilterIndex == 3)
                            theExportDialog.SaveEmfToFile(fname, System.Drawing.Imaging.EmfType.EmfPlusDual, w, h);
                        break;
                }
            }
        }



        private void i2CBootLoaderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actBootloader();
        }


        private void richTextBoxInput_KeyDown(object sender, KeyEventArgs e)
        {
            // The flag is cleared on every key press and set again only for the delete keys below,
            // so it reflects just the latest key.
            Check_DEL_BACKSPACE = false;
            //Ctrl + V
            if (e.KeyData == (Keys.Control | Keys.V) || e.KeyData == (Keys.Shift | Keys.Insert))
            {
                // Runs in KeyDown, before the box handles the paste keys. When the clipboard holds
                // text, SetText writes it back as plain text only, replacing any other formats.
                // The paste that follows then inserts it without rich formatting.
                if (!Clipboard.ContainsText())
                    Clipboard.Clear();

                string str = Clipboard.GetText();

                //Получили текст из ClipBoarda
                if (str != "")
                    Clipboard.SetText(str);

                Check_DEL_BACKSPACE = false;
                EmptyRTB = true;
            }

            //Del or backspace
            if (e.KeyData == Keys.Delete || e.KeyData == Keys.Back || e.KeyData == (Keys.Shift | Keys.Delete))
                Check_DEL_BACKSPACE = true;

            //Ctrl+Enter
            if (e.KeyData == (Keys.Control | Keys.Return))
            {
                // Ctrl+Enter is not suppressed, so the box inserts its line break. The colour and
                // font are set first, so the text typed after it appears as black bold 12-point
                // Courier New.
                Check_CTRL_ENTER = true;
                richTextBoxInput.SelectionColor = Color.Black;
                richTextBoxInput.SelectionFont = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            }
            //Return без перевода строки в поле ввода
            else if (e.KeyCode == Keys.Return)
            {
                // Any other Enter (KeyCode ignores modifiers, so Shift+Enter also lands here)
                // never inserts a newline because SuppressKeyPress drops the character. The
                // commands are sent only when a port is open and no operation is busy.
                e.SuppressKeyPress = true;
                if (PortLibrary.Port.IsPortOpen() && guiStatusNow.Busy != Busy.BUSY)
                {
                    // The status text is set before and after actSend, so it reads "ok" only once
                    // actSend has returned.
                    logSystem.UpdateStatusStripInfo("wait...");
                    actSend();
                    logSystem.UpdateStatusStripInfo("ok");
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Обработчик события выбора высокого качества выводимых данных
        /// </summary>
        private void rbHight_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires when this button is cleared, so actHighQuality runs on
            // both check and uncheck; the same holds for the normal-quality handler below.
            actHighQuality();
        }

        /// <summary>
        /// Обработчик события выбора нормального качества выводимых данных
        /// </summary>
        private void rbNormal_CheckedChanged(object sender, EventArgs e)
        {
            actNormalQuality();
        }

        private void ScriptEngine_ExecutedLine(int totalCount, int lineNumber, bool fCancel)
        {
            if (lineNumber == 0)
                // enable "build running" output
                BuildRunningShow(true);
            // refresh progress bar
            tsBuildPrBar.Minimum = 0;
            // Minimum and Maximum are set before Value so that Value is checked against the
            // current range. For example, totalCount 10 and lineNumber 4 show the bar at 4 of 10.
            tsBuildPrBar.Maximum = totalCount;
            tsBuildPrBar.Value = lineNumber;
            // DoEvents processes pending window messages so the bar can repaint before control
            // returns, and it may run other UI event handlers at this point. The indicator is
            // hidden once the last line is reached or when the total is 0.
            Application.DoEvents();
            // disable "build running" output
            if ((tsBuildPrBar.Value == totalCount) || (tsBuildPrBar.Maximum == 0))
                BuildRunningShow(false);
        }


        private void richTextBoxInput_MouseClick(object sender, MouseEventArgs e)
        {
            ShowError();
        }

        private void openI2CMBMFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actOpenMBMFile();
        }

        /// <summary>
        /// Обработчик выбора установки видимости флагов
        /// </summary>
        private void flagsChartSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actShowFlagsChartSettings();
        }


        /// <summary>
        /// Обработчик выбора установки видимости флагов
        /// </summary>
        private void tsbFlagsChartSettings_Click(object sender, EventArgs e)
        {
            actShowFlagsChartSettings();
        }

        private void bProtocolConfig_Click(object sender, EventArgs e)
        {
            actProtocolConfigDialog();
        }

        private void rbI2C_CheckedChanged(object sender, EventArgs e)
        {
            // The protocol is switched only while the port is open. The Checked test stops the
            // button that is being cleared from issuing a call; the SPI and RX8 handlers below
            // work the same way.
            if (rbI2C.Checked && IsPortOpened()) actSetProtocol(enum_Interfaces.I2C);
        }

        private void rbSPI_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSPI.Checked && IsPortOpened()) actSetProtocol(enum_Interfaces.SPI);
        }

        private void rbRX8_CheckedChanged(object sender, EventArgs e)
        {
            if (rbRX8.Checked && IsPortOpened()) actSetProtocol(enum_Interfaces.RX8);
        }

        /// <summary>
        /// Moves keyboard focus to the main control of the selected tab: 0 the input box, 1 the
        /// chart, 2 the data grid, 3 the collector text box. Any other index leaves focus
        /// unchanged.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ReSharper disable once PatternIsPossible
            if (tabControl.SelectedIndex == 0)
                richTextBoxInput.Focus();
            // ReSharper disable once PatternIsPossible
            else if (tabControl.SelectedIndex == 1)
                chart.Focus();
            // ReSharper disable once PatternIsPossible
            else if (tabControl.SelectedIndex == 2)
                dgvCollector.Focus();
            // ReSharper disable once PatternIsPossible
            else if (tabControl.SelectedIndex == 3)
                rtbDataCollector.Focus();
        }

        private void rbLinePlot_CheckedChanged(object sender, EventArgs e)
        {
            actLinePlot();
        }

        private void rbBarGraph_CheckedChanged(object sender, EventArgs e)
        {
            actBarGraph();
        }

        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Delete clears the waveform, and Handled marks the key as processed. A
            // form-level KeyDown receives keys from child controls only when the form's KeyPreview
            // is on.
            if (e.KeyData == (Keys.Control | Keys.Delete))
            {
                //Ctrl + Delete
                e.Handled = true;
                actClearWaveForm();
            }
        }

        /// <summary>
        /// Reads the rich edit control's scroll offset by sending EM_GETSCROLLPOS with a pointer to
        /// a POINT on the stack. Unsafe code is needed to take its address, and the pointer is used
        /// only during the SendMessage call, which returns after the control has filled it.
        /// </summary>
        private unsafe Win32.POINT GetScrollPos()
        {
            Win32.POINT point = new Win32.POINT();
            IntPtr ptr = new IntPtr(&point);
            Win32.SendMessage(richTextBoxInput.Handle, Win32.EM_GETSCROLLPOS, 0, ptr);
            return point;
        }

        /// <summary>
        /// Sends EM_SETSCROLLPOS with a pointer to the by-value copy of point on this method's
        /// stack, so a position read earlier by GetScrollPos can be restored.
        /// </summary>
        private unsafe void SetScrollPos(Win32.POINT point)
        {
            IntPtr ptr = new IntPtr(&point);
            Win32.SendMessage(richTextBoxInput.Handle, Win32.EM_SETSCROLLPOS, 0, ptr);
        }

        /// <summary>
        /// Copies the input box's selection start and length into the caller's variables through
        /// ref, so the caller can reselect the same range later.
        /// </summary>
        private void StoreCurrent(ref int CurrentSelectionStart, ref int CurrentSelectionLength)
        {
            CurrentSelectionStart = richTextBoxInput.SelectionStart;
            CurrentSelectionLength = richTextBoxInput.SelectionLength;
        }
    }
}
