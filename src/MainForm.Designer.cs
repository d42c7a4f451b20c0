namespace USBtoI2C
{
    partial class MainForm
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openI2CBLFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openI2CMBMFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveSendDataAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveReceivedDataAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.clearMemoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.executeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendRepeatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.listToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.saveOtherToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.saveWaveformToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyWaveformToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.clearWaveformToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.flagsChartSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bProtocolConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.i2CSpeedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.IICSpeed400KToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.IICSpeed100KToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.IICSpeed50KToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.i2CBootLoaderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpContentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveAs = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveStatusWindow = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonSelectAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCopy = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonClearStatusWindow = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonClearCollectedData = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonDefineVariables = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExportCollectedData = new System.Windows.Forms.ToolStripButton();
            this.tsbFlagsChartSettings = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelPos = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelSyntax = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelBridgeNumber = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelPower = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsVoltageStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsBuilding = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsBuildPrBar = new System.Windows.Forms.ToolStripProgressBar();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageEditor = new System.Windows.Forms.TabPage();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.richTextBoxInput = new ScriptRichTextBox();
            this.inputWindowMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.insertCommandToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.insertRowAboveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertRowBelowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.cutPopupMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.copyPopupMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.pastePopupMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.clearWindowToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.selectAllToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.richTextBoxOutput = new System.Windows.Forms.RichTextBox();
            this.outputWindowtMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearWindowOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.selectAllOutToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPageChart = new System.Windows.Forms.TabPage();
            this.chart = new Chart.ChartFlag();
            this.panelCSet = new System.Windows.Forms.Panel();
            this.gbChartMode = new System.Windows.Forms.GroupBox();
            this.rbLinePlot = new System.Windows.Forms.RadioButton();
            this.rbBarGraph = new System.Windows.Forms.RadioButton();
            this.gbChartQuality = new System.Windows.Forms.GroupBox();
            this.rbNormal = new System.Windows.Forms.RadioButton();
            this.rbHight = new System.Windows.Forms.RadioButton();
            this.gbFlags = new System.Windows.Forms.GroupBox();
            this.labelFlags = new System.Windows.Forms.Label();
            this.labelFV = new System.Windows.Forms.Label();
            this.tabPageTable = new System.Windows.Forms.TabPage();
            this.dgvCollector = new System.Windows.Forms.DataGridView();
            this.tabPageFile = new System.Windows.Forms.TabPage();
            this.rtbDataCollector = new System.Windows.Forms.RichTextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonFName = new System.Windows.Forms.Button();
            this.labelFName = new System.Windows.Forms.Label();
            this.panel = new System.Windows.Forms.Panel();
            this.labelConnectedBridges = new System.Windows.Forms.Label();
            this.listBoxBridges = new System.Windows.Forms.ListBox();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.imageListButton = new System.Windows.Forms.ImageList(this.components);
            this.groupBoxPower = new System.Windows.Forms.GroupBox();
            this.radioButton5V = new System.Windows.Forms.RadioButton();
            this.radioButton33V = new System.Windows.Forms.RadioButton();
            this.radioButton25V = new System.Windows.Forms.RadioButton();
            this.radioButton18V = new System.Windows.Forms.RadioButton();
            this.buttonToggle = new System.Windows.Forms.Button();
            this.gbProtocol = new System.Windows.Forms.GroupBox();
            this.rbI2C = new System.Windows.Forms.RadioButton();
            this.rbSPI = new System.Windows.Forms.RadioButton();
            this.rbRX8 = new System.Windows.Forms.RadioButton();
            this.buttonSend = new System.Windows.Forms.Button();
            this.buttonRepeat = new System.Windows.Forms.Button();
            this.buttonList = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.buttonToFile = new System.Windows.Forms.Button();
            this.checkBoxSendAllStrings = new System.Windows.Forms.CheckBox();
            this.labelRepeatCount = new System.Windows.Forms.Label();
            this.numericUpDownRepeatCount = new TypedNumericUpDown();
            this.labelScanPeriod = new System.Windows.Forms.Label();
            this.numericUpDownScanPeriod = new TypedNumericUpDown();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.hpMainForm = new System.Windows.Forms.HelpProvider();
            this.openScriptFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.openBLfileDialog = new System.Windows.Forms.OpenFileDialog();
            this.openMBMfileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveInputScriptFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.saveOutputScriptFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.saveBurstFileNameDialog = new System.Windows.Forms.SaveFileDialog();
            this.saveWaveDialog = new System.Windows.Forms.SaveFileDialog();
            this.menuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageEditor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.inputWindowMenuStrip.SuspendLayout();
            this.outputWindowtMenuStrip.SuspendLayout();
            this.tabPageChart.SuspendLayout();
            this.panelCSet.SuspendLayout();
            this.gbChartMode.SuspendLayout();
            this.gbChartQuality.SuspendLayout();
            this.gbFlags.SuspendLayout();
            this.tabPageTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCollector)).BeginInit();
            this.tabPageFile.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel.SuspendLayout();
            this.groupBoxPower.SuspendLayout();
            this.gbProtocol.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRepeatCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScanPeriod)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editorToolStripMenuItem,
            this.executeToolStripMenuItem,
            this.chartToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.TabIndex = 0;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openFileToolStripMenuItem,
            this.openI2CBLFileToolStripMenuItem,
            this.openI2CMBMFileToolStripMenuItem,
            this.saveSendDataAsToolStripMenuItem,
            this.saveReceivedDataAsToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // openFileToolStripMenuItem
            // 
            this.openFileToolStripMenuItem.Name = "openFileToolStripMenuItem";
            this.openFileToolStripMenuItem.Text = "&Open Script...";
            this.openFileToolStripMenuItem.Click += new System.EventHandler(this.openFileToolStripMenuItem_Click);
            // 
            // openI2CBLFileToolStripMenuItem
            // 
            this.openI2CBLFileToolStripMenuItem.Name = "openI2CBLFileToolStripMenuItem";
            this.openI2CBLFileToolStripMenuItem.Text = "Open I2C &Bootloader File...";
            this.openI2CBLFileToolStripMenuItem.Click += new System.EventHandler(this.openI2CBLFileToolStripMenuItem_Click);
            // 
            // openI2CMBMFileToolStripMenuItem
            // 
            this.openI2CMBMFileToolStripMenuItem.Name = "openI2CMBMFileToolStripMenuItem";
            this.openI2CMBMFileToolStripMenuItem.Text = "Open &Mailbox Map...";
            this.openI2CMBMFileToolStripMenuItem.Click += new System.EventHandler(this.openI2CMBMFileToolStripMenuItem_Click);
            // 
            // saveSendDataAsToolStripMenuItem
            // 
            this.saveSendDataAsToolStripMenuItem.Name = "saveSendDataAsToolStripMenuItem";
            this.saveSendDataAsToolStripMenuItem.Text = "&Save Input As...";
            this.saveSendDataAsToolStripMenuItem.Click += new System.EventHandler(this.saveSendDataAsToolStripMenuItem_Click);
            // 
            // saveReceivedDataAsToolStripMenuItem
            // 
            this.saveReceivedDataAsToolStripMenuItem.Name = "saveReceivedDataAsToolStripMenuItem";
            this.saveReceivedDataAsToolStripMenuItem.Text = "Save O&utput As...";
            this.saveReceivedDataAsToolStripMenuItem.Click += new System.EventHandler(this.saveReceivedDataAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // editorToolStripMenuItem
            // 
            this.editorToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllToolStripMenuItem,
            this.toolStripSeparator2,
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.toolStripSeparator3,
            this.clearMemoToolStripMenuItem});
            this.editorToolStripMenuItem.Name = "editorToolStripMenuItem";
            this.editorToolStripMenuItem.Text = "&Edit";
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.Text = "Select &All";
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.Text = "Cu&t";
            this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Text = "&Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Text = "&Paste";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // clearMemoToolStripMenuItem
            // 
            this.clearMemoToolStripMenuItem.Name = "clearMemoToolStripMenuItem";
            this.clearMemoToolStripMenuItem.Text = "C&lear Output";
            this.clearMemoToolStripMenuItem.Click += new System.EventHandler(this.clearMemoToolStripMenuItem_Click);
            // 
            // executeToolStripMenuItem
            // 
            this.executeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sendToolStripMenuItem,
            this.sendRepeatToolStripMenuItem,
            this.toolStripSeparator7,
            this.listToolStripMenuItem,
            this.toolStripSeparator8,
            this.stopToolStripMenuItem,
            this.resetToolStripMenuItem});
            this.executeToolStripMenuItem.Name = "executeToolStripMenuItem";
            this.executeToolStripMenuItem.Text = "E&xecute";
            // 
            // sendToolStripMenuItem
            // 
            this.sendToolStripMenuItem.Name = "sendToolStripMenuItem";
            this.sendToolStripMenuItem.Text = "&Send";
            this.sendToolStripMenuItem.Click += new System.EventHandler(this.sendToolStripMenuItem_Click);
            // 
            // sendRepeatToolStripMenuItem
            // 
            this.sendRepeatToolStripMenuItem.Name = "sendRepeatToolStripMenuItem";
            this.sendRepeatToolStripMenuItem.Text = "&Repeat";
            this.sendRepeatToolStripMenuItem.Click += new System.EventHandler(this.sendRepeatToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            // 
            // listToolStripMenuItem
            // 
            this.listToolStripMenuItem.Name = "listToolStripMenuItem";
            this.listToolStripMenuItem.Text = "&List";
            this.listToolStripMenuItem.Click += new System.EventHandler(this.listToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            // 
            // stopToolStripMenuItem
            // 
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            this.stopToolStripMenuItem.Text = "S&top";
            this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
            // 
            // resetToolStripMenuItem
            // 
            this.resetToolStripMenuItem.Name = "resetToolStripMenuItem";
            this.resetToolStripMenuItem.Text = "R&eset";
            this.resetToolStripMenuItem.Click += new System.EventHandler(this.resetToolStripMenuItem_Click);
            // 
            // chartToolStripMenuItem
            // 
            this.chartToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dataSettingsToolStripMenuItem,
            this.toolStripSeparator4,
            this.saveOtherToolStripMenuItem,
            this.toolStripSeparator5,
            this.saveWaveformToolStripMenuItem,
            this.copyWaveformToolStripMenuItem,
            this.toolStripSeparator6,
            this.clearWaveformToolStripMenuItem,
            this.toolStripMenuItem4,
            this.flagsChartSettingsToolStripMenuItem});
            this.chartToolStripMenuItem.Name = "chartToolStripMenuItem";
            this.chartToolStripMenuItem.Text = "&Chart";
            // 
            // dataSettingsToolStripMenuItem
            // 
            this.dataSettingsToolStripMenuItem.Name = "dataSettingsToolStripMenuItem";
            this.dataSettingsToolStripMenuItem.Text = "&Variable Settings...";
            this.dataSettingsToolStripMenuItem.Click += new System.EventHandler(this.dataSettingsToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // saveOtherToolStripMenuItem
            // 
            this.saveOtherToolStripMenuItem.Name = "saveOtherToolStripMenuItem";
            this.saveOtherToolStripMenuItem.Text = "&Export...";
            this.saveOtherToolStripMenuItem.Click += new System.EventHandler(this.saveOtherToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // saveWaveformToolStripMenuItem
            // 
            this.saveWaveformToolStripMenuItem.Name = "saveWaveformToolStripMenuItem";
            this.saveWaveformToolStripMenuItem.Text = "&Save Waveform...";
            this.saveWaveformToolStripMenuItem.Click += new System.EventHandler(this.saveWaveformToolStripMenuItem_Click);
            // 
            // copyWaveformToolStripMenuItem
            // 
            this.copyWaveformToolStripMenuItem.Name = "copyWaveformToolStripMenuItem";
            this.copyWaveformToolStripMenuItem.Text = "&Copy Waveform";
            this.copyWaveformToolStripMenuItem.Click += new System.EventHandler(this.copyWaveformToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            // 
            // clearWaveformToolStripMenuItem
            // 
            this.clearWaveformToolStripMenuItem.Name = "clearWaveformToolStripMenuItem";
            this.clearWaveformToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Del";
            this.clearWaveformToolStripMenuItem.Text = "C&lear Waveform";
            this.clearWaveformToolStripMenuItem.Click += new System.EventHandler(this.clearWaveformToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            // 
            // flagsChartSettingsToolStripMenuItem
            // 
            this.flagsChartSettingsToolStripMenuItem.Name = "flagsChartSettingsToolStripMenuItem";
            this.flagsChartSettingsToolStripMenuItem.Text = "&Flags Chart Settings...";
            this.flagsChartSettingsToolStripMenuItem.Click += new System.EventHandler(this.flagsChartSettingsToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bProtocolConfig,
            this.i2CSpeedToolStripMenuItem,
            this.toolStripMenuItem3,
            this.i2CBootLoaderToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // bProtocolConfig
            // 
            this.bProtocolConfig.Name = "bProtocolConfig";
            this.bProtocolConfig.Text = "&Protocol Configuration...";
            this.bProtocolConfig.Click += new System.EventHandler(this.bProtocolConfig_Click);
            // 
            // i2CSpeedToolStripMenuItem
            // 
            this.i2CSpeedToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.IICSpeed400KToolStripMenuItem,
            this.IICSpeed100KToolStripMenuItem,
            this.IICSpeed50KToolStripMenuItem});
            this.i2CSpeedToolStripMenuItem.Name = "i2CSpeedToolStripMenuItem";
            this.i2CSpeedToolStripMenuItem.Text = "I2C &Speed";
            // 
            // IICSpeed400KToolStripMenuItem
            // 
            this.IICSpeed400KToolStripMenuItem.Name = "IICSpeed400KToolStripMenuItem";
            this.IICSpeed400KToolStripMenuItem.Text = "400 kHz";
            this.IICSpeed400KToolStripMenuItem.Click += new System.EventHandler(this.IICSpeed400KToolStripMenuItem_Click);
            // 
            // IICSpeed100KToolStripMenuItem
            // 
            this.IICSpeed100KToolStripMenuItem.Name = "IICSpeed100KToolStripMenuItem";
            this.IICSpeed100KToolStripMenuItem.Text = "100 kHz";
            this.IICSpeed100KToolStripMenuItem.Click += new System.EventHandler(this.IICSpeed100KToolStripMenuItem_Click);
            // 
            // IICSpeed50KToolStripMenuItem
            // 
            this.IICSpeed50KToolStripMenuItem.Name = "IICSpeed50KToolStripMenuItem";
            this.IICSpeed50KToolStripMenuItem.Text = "50 kHz";
            this.IICSpeed50KToolStripMenuItem.Click += new System.EventHandler(this.IICSpeed50KToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            // 
            // i2CBootLoaderToolStripMenuItem
            // 
            this.i2CBootLoaderToolStripMenuItem.Name = "i2CBootLoaderToolStripMenuItem";
            this.i2CBootLoaderToolStripMenuItem.Text = "I2C &Bootloader...";
            this.i2CBootLoaderToolStripMenuItem.Click += new System.EventHandler(this.i2CBootLoaderToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpContentsToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // helpContentsToolStripMenuItem
            // 
            this.helpContentsToolStripMenuItem.Name = "helpContentsToolStripMenuItem";
            this.helpContentsToolStripMenuItem.Text = "&Contents";
            this.helpContentsToolStripMenuItem.Click += new System.EventHandler(this.helpContentsToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Text = "&About...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonOpen,
            this.toolStripButtonSaveAs,
            this.toolStripButtonSaveStatusWindow,
            this.toolStripSeparator10,
            this.toolStripButtonSelectAll,
            this.toolStripButtonCopy,
            this.toolStripButtonPaste,
            this.toolStripSeparator11,
            this.toolStripButtonClearStatusWindow,
            this.toolStripButtonClearCollectedData,
            this.toolStripSeparator12,
            this.toolStripButtonDefineVariables,
            this.toolStripButtonExportCollectedData,
            this.tsbFlagsChartSettings});
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.TabIndex = 1;
            // 
            // toolStripButtonOpen
            // 
            this.toolStripButtonOpen.Name = "toolStripButtonOpen";
            this.toolStripButtonOpen.Text = "Open";
            this.toolStripButtonOpen.ToolTipText = "Open script";
            this.toolStripButtonOpen.Click += new System.EventHandler(this.toolStripButtonOpen_Click);
            // 
            // toolStripButtonSaveAs
            // 
            this.toolStripButtonSaveAs.Name = "toolStripButtonSaveAs";
            this.toolStripButtonSaveAs.Text = "Save";
            this.toolStripButtonSaveAs.ToolTipText = "Save input as";
            this.toolStripButtonSaveAs.Click += new System.EventHandler(this.toolStripButtonSaveAs_Click);
            // 
            // toolStripButtonSaveStatusWindow
            // 
            this.toolStripButtonSaveStatusWindow.Name = "toolStripButtonSaveStatusWindow";
            this.toolStripButtonSaveStatusWindow.Text = "Save Output";
            this.toolStripButtonSaveStatusWindow.ToolTipText = "Save output as";
            this.toolStripButtonSaveStatusWindow.Click += new System.EventHandler(this.toolStripButtonSaveStatusWindow_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            // 
            // toolStripButtonSelectAll
            // 
            this.toolStripButtonSelectAll.Name = "toolStripButtonSelectAll";
            this.toolStripButtonSelectAll.Text = "Select All";
            this.toolStripButtonSelectAll.Click += new System.EventHandler(this.toolStripButtonSelectAll_Click);
            // 
            // toolStripButtonCopy
            // 
            this.toolStripButtonCopy.Name = "toolStripButtonCopy";
            this.toolStripButtonCopy.Text = "Copy";
            this.toolStripButtonCopy.Click += new System.EventHandler(this.toolStripButtonCopy_Click);
            // 
            // toolStripButtonPaste
            // 
            this.toolStripButtonPaste.Name = "toolStripButtonPaste";
            this.toolStripButtonPaste.Text = "Paste";
            this.toolStripButtonPaste.Click += new System.EventHandler(this.toolStripButtonPaste_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            // 
            // toolStripButtonClearStatusWindow
            // 
            this.toolStripButtonClearStatusWindow.Name = "toolStripButtonClearStatusWindow";
            this.toolStripButtonClearStatusWindow.Text = "Clear Output";
            this.toolStripButtonClearStatusWindow.Click += new System.EventHandler(this.toolStripButtonClearStatusWindow_Click);
            // 
            // toolStripButtonClearCollectedData
            // 
            this.toolStripButtonClearCollectedData.Name = "toolStripButtonClearCollectedData";
            this.toolStripButtonClearCollectedData.Text = "Clear Data";
            this.toolStripButtonClearCollectedData.ToolTipText = "Clear table and chart (Ctrl+Del)";
            this.toolStripButtonClearCollectedData.Click += new System.EventHandler(this.toolStripButtonClearCollectedData_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            // 
            // toolStripButtonDefineVariables
            // 
            this.toolStripButtonDefineVariables.Name = "toolStripButtonDefineVariables";
            this.toolStripButtonDefineVariables.Text = "Variables";
            this.toolStripButtonDefineVariables.ToolTipText = "Variable settings";
            this.toolStripButtonDefineVariables.Click += new System.EventHandler(this.toolStripButtonDefineVariables_Click);
            // 
            // toolStripButtonExportCollectedData
            // 
            this.toolStripButtonExportCollectedData.Name = "toolStripButtonExportCollectedData";
            this.toolStripButtonExportCollectedData.Text = "Export";
            this.toolStripButtonExportCollectedData.ToolTipText = "Export collected data";
            this.toolStripButtonExportCollectedData.Click += new System.EventHandler(this.toolStripButtonExportCollectedData_Click);
            // 
            // tsbFlagsChartSettings
            // 
            this.tsbFlagsChartSettings.Name = "tsbFlagsChartSettings";
            this.tsbFlagsChartSettings.Text = "Flags";
            this.tsbFlagsChartSettings.ToolTipText = "Flags chart settings";
            this.tsbFlagsChartSettings.Click += new System.EventHandler(this.tsbFlagsChartSettings_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelPos,
            this.toolStripStatusLabelSyntax,
            this.toolStripStatusLabelInfo,
            this.toolStripStatusLabelBridgeNumber,
            this.toolStripStatusLabelPower,
            this.tsVoltageStatus,
            this.tsBuilding,
            this.tsBuildPrBar});
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.TabIndex = 3;
            // 
            // toolStripStatusLabelPos
            // 
            this.toolStripStatusLabelPos.AutoSize = false;
            this.toolStripStatusLabelPos.Name = "toolStripStatusLabelPos";
            this.toolStripStatusLabelPos.Size = new System.Drawing.Size(60, 17);
            this.toolStripStatusLabelPos.Text = "1 : 1";
            // 
            // toolStripStatusLabelSyntax
            // 
            this.toolStripStatusLabelSyntax.AutoSize = false;
            this.toolStripStatusLabelSyntax.Name = "toolStripStatusLabelSyntax";
            this.toolStripStatusLabelSyntax.Size = new System.Drawing.Size(240, 17);
            this.toolStripStatusLabelSyntax.Text = "  Syntax : OK";
            this.toolStripStatusLabelSyntax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabelInfo
            // 
            this.toolStripStatusLabelInfo.Name = "toolStripStatusLabelInfo";
            this.toolStripStatusLabelInfo.Spring = true;
            this.toolStripStatusLabelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabelBridgeNumber
            // 
            this.toolStripStatusLabelBridgeNumber.AutoSize = false;
            this.toolStripStatusLabelBridgeNumber.Name = "toolStripStatusLabelBridgeNumber";
            this.toolStripStatusLabelBridgeNumber.Size = new System.Drawing.Size(120, 17);
            // 
            // toolStripStatusLabelPower
            // 
            this.toolStripStatusLabelPower.AutoSize = false;
            this.toolStripStatusLabelPower.Name = "toolStripStatusLabelPower";
            this.toolStripStatusLabelPower.Size = new System.Drawing.Size(120, 17);
            // 
            // tsVoltageStatus
            // 
            this.tsVoltageStatus.Name = "tsVoltageStatus";
            // 
            // tsBuilding
            // 
            this.tsBuilding.Name = "tsBuilding";
            // 
            // tsBuildPrBar
            // 
            this.tsBuildPrBar.Name = "tsBuildPrBar";
            this.tsBuildPrBar.Size = new System.Drawing.Size(100, 16);
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 206F));
            this.tableLayoutPanel.Controls.Add(this.tabControl, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.panel, 1, 0);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.TabIndex = 2;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageEditor);
            this.tabControl.Controls.Add(this.tabPageChart);
            this.tabControl.Controls.Add(this.tabPageTable);
            this.tabControl.Controls.Add(this.tabPageFile);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Name = "tabControl";
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPageEditor
            // 
            this.tabPageEditor.Controls.Add(this.splitContainer);
            this.tabPageEditor.Name = "tabPageEditor";
            this.tabPageEditor.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageEditor.Text = "Editor";
            this.tabPageEditor.UseVisualStyleBackColor = true;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer.Panel1.Controls.Add(this.richTextBoxInput);
            this.splitContainer.Panel2.Controls.Add(this.richTextBoxOutput);
            this.splitContainer.Size = new System.Drawing.Size(680, 500);
            this.splitContainer.SplitterDistance = 240;
            this.splitContainer.TabIndex = 0;
            // 
            // richTextBoxInput
            // 
            this.richTextBoxInput.AcceptsTab = true;
            this.richTextBoxInput.ContextMenuStrip = this.inputWindowMenuStrip;
            this.richTextBoxInput.DetectUrls = false;
            this.richTextBoxInput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxInput.HideSelection = false;
            this.richTextBoxInput.Name = "richTextBoxInput";
            this.richTextBoxInput.TabIndex = 0;
            this.richTextBoxInput.WordWrap = false;
            this.richTextBoxInput.Click += new System.EventHandler(this.richTextBoxInput_Click);
            this.richTextBoxInput.TextChanged += new System.EventHandler(this.richTextBoxInput_TextChanged);
            this.richTextBoxInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.richTextBoxInput_KeyDown);
            this.richTextBoxInput.KeyUp += new System.Windows.Forms.KeyEventHandler(this.richTextBoxInput_KeyUp);
            this.richTextBoxInput.MouseClick += new System.Windows.Forms.MouseEventHandler(this.richTextBoxInput_MouseClick);
            this.richTextBoxInput.MouseDown += new System.Windows.Forms.MouseEventHandler(this.richTextBoxInput_MouseDown);
            // 
            // inputWindowMenuStrip
            // 
            this.inputWindowMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertCommandToolStripMenu,
            this.insertRowAboveToolStripMenuItem,
            this.insertRowBelowToolStripMenuItem,
            this.toolStripMenuItem5,
            this.cutPopupMenu,
            this.copyPopupMenu,
            this.pastePopupMenu,
            this.toolStripMenuItem6,
            this.clearWindowToolStripMenu,
            this.toolStripMenuItem1,
            this.selectAllToolStripMenu});
            this.inputWindowMenuStrip.Name = "inputWindowMenuStrip";
            // 
            // insertCommandToolStripMenu
            // 
            this.insertCommandToolStripMenu.Name = "insertCommandToolStripMenu";
            this.insertCommandToolStripMenu.Text = "Insert &Command";
            this.insertCommandToolStripMenu.Click += new System.EventHandler(this.insertCommandToolStripMenu_Click);
            // 
            // insertRowAboveToolStripMenuItem
            // 
            this.insertRowAboveToolStripMenuItem.Name = "insertRowAboveToolStripMenuItem";
            this.insertRowAboveToolStripMenuItem.Text = "Insert Row &Above";
            this.insertRowAboveToolStripMenuItem.Click += new System.EventHandler(this.insertRowAboveToolStripMenuItem_Click);
            // 
            // insertRowBelowToolStripMenuItem
            // 
            this.insertRowBelowToolStripMenuItem.Name = "insertRowBelowToolStripMenuItem";
            this.insertRowBelowToolStripMenuItem.Text = "Insert Row &Below";
            this.insertRowBelowToolStripMenuItem.Click += new System.EventHandler(this.insertRowBelowToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            // 
            // cutPopupMenu
            // 
            this.cutPopupMenu.Name = "cutPopupMenu";
            this.cutPopupMenu.Text = "Cu&t";
            this.cutPopupMenu.Click += new System.EventHandler(this.cutPopupMenu_Click);
            // 
            // copyPopupMenu
            // 
            this.copyPopupMenu.Name = "copyPopupMenu";
            this.copyPopupMenu.Text = "&Copy";
            this.copyPopupMenu.Click += new System.EventHandler(this.copyPopupMenu_Click);
            // 
            // pastePopupMenu
            // 
            this.pastePopupMenu.Name = "pastePopupMenu";
            this.pastePopupMenu.Text = "&Paste";
            this.pastePopupMenu.Click += new System.EventHandler(this.pastePopupMenu_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            // 
            // clearWindowToolStripMenu
            // 
            this.clearWindowToolStripMenu.Name = "clearWindowToolStripMenu";
            this.clearWindowToolStripMenu.Text = "C&lear Window";
            this.clearWindowToolStripMenu.Click += new System.EventHandler(this.clearWindowToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // selectAllToolStripMenu
            // 
            this.selectAllToolStripMenu.Name = "selectAllToolStripMenu";
            this.selectAllToolStripMenu.Text = "Select &All";
            this.selectAllToolStripMenu.Click += new System.EventHandler(this.selectAllToolStripMenu_Click);
            // 
            // richTextBoxOutput
            // 
            this.richTextBoxOutput.BackColor = System.Drawing.SystemColors.Window;
            this.richTextBoxOutput.ContextMenuStrip = this.outputWindowtMenuStrip;
            this.richTextBoxOutput.DetectUrls = false;
            this.richTextBoxOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxOutput.HideSelection = false;
            this.richTextBoxOutput.Name = "richTextBoxOutput";
            this.richTextBoxOutput.ReadOnly = true;
            this.richTextBoxOutput.TabIndex = 1;
            this.richTextBoxOutput.WordWrap = false;
            this.richTextBoxOutput.MouseDown += new System.Windows.Forms.MouseEventHandler(this.richTextBoxOutput_MouseDown);
            // 
            // outputWindowtMenuStrip
            // 
            this.outputWindowtMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearWindowOutToolStripMenuItem,
            this.toolStripMenuItem2,
            this.selectAllOutToolStripMenu});
            this.outputWindowtMenuStrip.Name = "outputWindowtMenuStrip";
            // 
            // clearWindowOutToolStripMenuItem
            // 
            this.clearWindowOutToolStripMenuItem.Name = "clearWindowOutToolStripMenuItem";
            this.clearWindowOutToolStripMenuItem.Text = "C&lear Window";
            this.clearWindowOutToolStripMenuItem.Click += new System.EventHandler(this.clearWindowOutToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            // 
            // selectAllOutToolStripMenu
            // 
            this.selectAllOutToolStripMenu.Name = "selectAllOutToolStripMenu";
            this.selectAllOutToolStripMenu.Text = "Select &All";
            this.selectAllOutToolStripMenu.Click += new System.EventHandler(this.selectAllOutToolStripMenu_Click);
            // 
            // tabPageChart
            // 
            this.tabPageChart.Controls.Add(this.chart);
            this.tabPageChart.Controls.Add(this.panelCSet);
            this.tabPageChart.Name = "tabPageChart";
            this.tabPageChart.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageChart.Text = "Chart";
            this.tabPageChart.UseVisualStyleBackColor = true;
            // 
            // chart
            // 
            this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart.Name = "chart";
            this.chart.TabIndex = 0;
            // 
            // panelCSet
            // 
            this.panelCSet.Controls.Add(this.gbChartMode);
            this.panelCSet.Controls.Add(this.gbChartQuality);
            this.panelCSet.Controls.Add(this.gbFlags);
            this.panelCSet.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelCSet.Name = "panelCSet";
            this.panelCSet.Size = new System.Drawing.Size(680, 62);
            this.panelCSet.TabIndex = 1;
            // 
            // gbChartMode
            // 
            this.gbChartMode.Controls.Add(this.rbLinePlot);
            this.gbChartMode.Controls.Add(this.rbBarGraph);
            this.gbChartMode.Location = new System.Drawing.Point(0, 0);
            this.gbChartMode.Name = "gbChartMode";
            this.gbChartMode.Size = new System.Drawing.Size(110, 60);
            this.gbChartMode.TabIndex = 0;
            this.gbChartMode.TabStop = false;
            this.gbChartMode.Text = "Chart Mode";
            // 
            // rbLinePlot
            // 
            this.rbLinePlot.AutoSize = true;
            this.rbLinePlot.Checked = true;
            this.rbLinePlot.Location = new System.Drawing.Point(8, 16);
            this.rbLinePlot.Name = "rbLinePlot";
            this.rbLinePlot.Size = new System.Drawing.Size(70, 17);
            this.rbLinePlot.TabIndex = 0;
            this.rbLinePlot.TabStop = true;
            this.rbLinePlot.Text = "Line plot";
            this.rbLinePlot.UseVisualStyleBackColor = true;
            this.rbLinePlot.CheckedChanged += new System.EventHandler(this.rbLinePlot_CheckedChanged);
            // 
            // rbBarGraph
            // 
            this.rbBarGraph.AutoSize = true;
            this.rbBarGraph.Location = new System.Drawing.Point(8, 37);
            this.rbBarGraph.Name = "rbBarGraph";
            this.rbBarGraph.Size = new System.Drawing.Size(74, 17);
            this.rbBarGraph.TabIndex = 1;
            this.rbBarGraph.Text = "Bar graph";
            this.rbBarGraph.UseVisualStyleBackColor = true;
            this.rbBarGraph.CheckedChanged += new System.EventHandler(this.rbBarGraph_CheckedChanged);
            // 
            // gbChartQuality
            // 
            this.gbChartQuality.Controls.Add(this.rbNormal);
            this.gbChartQuality.Controls.Add(this.rbHight);
            this.gbChartQuality.Location = new System.Drawing.Point(116, 0);
            this.gbChartQuality.Name = "gbChartQuality";
            this.gbChartQuality.Size = new System.Drawing.Size(110, 60);
            this.gbChartQuality.TabIndex = 1;
            this.gbChartQuality.TabStop = false;
            this.gbChartQuality.Text = "Quality";
            // 
            // rbNormal
            // 
            this.rbNormal.AutoSize = true;
            this.rbNormal.Checked = true;
            this.rbNormal.Location = new System.Drawing.Point(8, 16);
            this.rbNormal.Name = "rbNormal";
            this.rbNormal.Size = new System.Drawing.Size(58, 17);
            this.rbNormal.TabIndex = 0;
            this.rbNormal.TabStop = true;
            this.rbNormal.Text = "Normal";
            this.rbNormal.UseVisualStyleBackColor = true;
            this.rbNormal.CheckedChanged += new System.EventHandler(this.rbNormal_CheckedChanged);
            // 
            // rbHight
            // 
            this.rbHight.AutoSize = true;
            this.rbHight.Location = new System.Drawing.Point(8, 37);
            this.rbHight.Name = "rbHight";
            this.rbHight.Size = new System.Drawing.Size(47, 17);
            this.rbHight.TabIndex = 1;
            this.rbHight.Text = "High";
            this.rbHight.UseVisualStyleBackColor = true;
            this.rbHight.CheckedChanged += new System.EventHandler(this.rbHight_CheckedChanged);
            // 
            // gbFlags
            // 
            this.gbFlags.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbFlags.Controls.Add(this.labelFlags);
            this.gbFlags.Controls.Add(this.labelFV);
            this.gbFlags.Location = new System.Drawing.Point(232, 0);
            this.gbFlags.Name = "gbFlags";
            this.gbFlags.Size = new System.Drawing.Size(448, 60);
            this.gbFlags.TabIndex = 2;
            this.gbFlags.TabStop = false;
            this.gbFlags.Text = "Flags";
            // 
            // labelFlags
            // 
            this.labelFlags.AutoSize = true;
            this.labelFlags.Font = new System.Drawing.Font("Courier New", 9F);
            this.labelFlags.Location = new System.Drawing.Point(8, 17);
            this.labelFlags.Name = "labelFlags";
            // 
            // labelFV
            // 
            this.labelFV.AutoSize = true;
            this.labelFV.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Bold);
            this.labelFV.Location = new System.Drawing.Point(8, 37);
            this.labelFV.Name = "labelFV";
            // 
            // tabPageTable
            // 
            this.tabPageTable.Controls.Add(this.dgvCollector);
            this.tabPageTable.Name = "tabPageTable";
            this.tabPageTable.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTable.Text = "Table";
            this.tabPageTable.UseVisualStyleBackColor = true;
            // 
            // dgvCollector
            // 
            this.dgvCollector.AllowUserToAddRows = false;
            this.dgvCollector.AllowUserToDeleteRows = false;
            this.dgvCollector.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvCollector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCollector.Name = "dgvCollector";
            this.dgvCollector.ReadOnly = true;
            this.dgvCollector.RowHeadersVisible = false;
            this.dgvCollector.TabIndex = 0;
            this.dgvCollector.SelectionChanged += new System.EventHandler(this.dgvCollector_SelectionChanged);
            // 
            // tabPageFile
            // 
            this.tabPageFile.Controls.Add(this.rtbDataCollector);
            this.tabPageFile.Controls.Add(this.panel1);
            this.tabPageFile.Name = "tabPageFile";
            this.tabPageFile.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageFile.Text = "File";
            this.tabPageFile.UseVisualStyleBackColor = true;
            // 
            // rtbDataCollector
            // 
            this.rtbDataCollector.BackColor = System.Drawing.SystemColors.Window;
            this.rtbDataCollector.ContextMenuStrip = this.outputWindowtMenuStrip;
            this.rtbDataCollector.DetectUrls = false;
            this.rtbDataCollector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbDataCollector.Font = new System.Drawing.Font("Courier New", 9F);
            this.rtbDataCollector.HideSelection = false;
            this.rtbDataCollector.Name = "rtbDataCollector";
            this.rtbDataCollector.ReadOnly = true;
            this.rtbDataCollector.TabIndex = 1;
            this.rtbDataCollector.WordWrap = false;
            this.rtbDataCollector.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rtbDataCollector_MouseDown);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonFName);
            this.panel1.Controls.Add(this.labelFName);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(680, 30);
            this.panel1.TabIndex = 0;
            // 
            // buttonFName
            // 
            this.buttonFName.Location = new System.Drawing.Point(0, 3);
            this.buttonFName.Name = "buttonFName";
            this.buttonFName.Size = new System.Drawing.Size(90, 23);
            this.buttonFName.TabIndex = 0;
            this.buttonFName.Text = "File Name...";
            this.buttonFName.UseVisualStyleBackColor = true;
            this.buttonFName.Click += new System.EventHandler(this.buttonFName_Click);
            // 
            // labelFName
            // 
            this.labelFName.AutoSize = true;
            this.labelFName.Location = new System.Drawing.Point(96, 8);
            this.labelFName.Name = "labelFName";
            // 
            // panel
            // 
            this.panel.Controls.Add(this.labelConnectedBridges);
            this.panel.Controls.Add(this.listBoxBridges);
            this.panel.Controls.Add(this.buttonConnect);
            this.panel.Controls.Add(this.groupBoxPower);
            this.panel.Controls.Add(this.gbProtocol);
            this.panel.Controls.Add(this.buttonSend);
            this.panel.Controls.Add(this.buttonRepeat);
            this.panel.Controls.Add(this.buttonList);
            this.panel.Controls.Add(this.buttonStop);
            this.panel.Controls.Add(this.buttonReset);
            this.panel.Controls.Add(this.buttonToFile);
            this.panel.Controls.Add(this.checkBoxSendAllStrings);
            this.panel.Controls.Add(this.labelRepeatCount);
            this.panel.Controls.Add(this.numericUpDownRepeatCount);
            this.panel.Controls.Add(this.labelScanPeriod);
            this.panel.Controls.Add(this.numericUpDownScanPeriod);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Name = "panel";
            this.panel.TabIndex = 1;
            // 
            // labelConnectedBridges
            // 
            this.labelConnectedBridges.AutoSize = true;
            this.labelConnectedBridges.Location = new System.Drawing.Point(3, 4);
            this.labelConnectedBridges.Name = "labelConnectedBridges";
            this.labelConnectedBridges.Text = "Connected I2C/SPI/RX8 Ports:";
            // 
            // listBoxBridges
            // 
            this.listBoxBridges.IntegralHeight = false;
            this.listBoxBridges.Location = new System.Drawing.Point(3, 22);
            this.listBoxBridges.Name = "listBoxBridges";
            this.listBoxBridges.Size = new System.Drawing.Size(194, 82);
            this.listBoxBridges.TabIndex = 0;
            this.listBoxBridges.Click += new System.EventHandler(this.listBoxBridges_Click);
            // 
            // buttonConnect
            // 
            this.buttonConnect.Location = new System.Drawing.Point(3, 108);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(194, 25);
            this.buttonConnect.TabIndex = 1;
            this.buttonConnect.Text = "Connect / Disconnect";
            this.toolTip.SetToolTip(this.buttonConnect, "Connect");
            this.buttonConnect.UseVisualStyleBackColor = true;
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            // 
            // groupBoxPower
            // 
            this.groupBoxPower.Controls.Add(this.radioButton5V);
            this.groupBoxPower.Controls.Add(this.radioButton33V);
            this.groupBoxPower.Controls.Add(this.radioButton25V);
            this.groupBoxPower.Controls.Add(this.radioButton18V);
            this.groupBoxPower.Controls.Add(this.buttonToggle);
            this.groupBoxPower.Location = new System.Drawing.Point(3, 138);
            this.groupBoxPower.Name = "groupBoxPower";
            this.groupBoxPower.Size = new System.Drawing.Size(194, 66);
            this.groupBoxPower.TabIndex = 2;
            this.groupBoxPower.TabStop = false;
            this.groupBoxPower.Text = "Power";
            // 
            // radioButton5V
            // 
            this.radioButton5V.AutoSize = true;
            this.radioButton5V.Location = new System.Drawing.Point(8, 18);
            this.radioButton5V.Name = "radioButton5V";
            this.radioButton5V.Size = new System.Drawing.Size(52, 17);
            this.radioButton5V.TabIndex = 0;
            this.radioButton5V.Text = "5.0 V";
            this.radioButton5V.UseVisualStyleBackColor = true;
            this.radioButton5V.CheckedChanged += new System.EventHandler(this.radioButton5V_CheckedChanged);
            // 
            // radioButton33V
            // 
            this.radioButton33V.AutoSize = true;
            this.radioButton33V.Location = new System.Drawing.Point(66, 18);
            this.radioButton33V.Name = "radioButton33V";
            this.radioButton33V.Size = new System.Drawing.Size(52, 17);
            this.radioButton33V.TabIndex = 1;
            this.radioButton33V.Text = "3.3 V";
            this.radioButton33V.UseVisualStyleBackColor = true;
            this.radioButton33V.CheckedChanged += new System.EventHandler(this.radioButton33V_CheckedChanged);
            // 
            // radioButton25V
            // 
            this.radioButton25V.AutoSize = true;
            this.radioButton25V.Location = new System.Drawing.Point(8, 42);
            this.radioButton25V.Name = "radioButton25V";
            this.radioButton25V.Size = new System.Drawing.Size(52, 17);
            this.radioButton25V.TabIndex = 2;
            this.radioButton25V.Text = "2.5 V";
            this.radioButton25V.UseVisualStyleBackColor = true;
            this.radioButton25V.CheckedChanged += new System.EventHandler(this.radioButton25V_CheckedChanged);
            // 
            // radioButton18V
            // 
            this.radioButton18V.AutoSize = true;
            this.radioButton18V.Location = new System.Drawing.Point(66, 42);
            this.radioButton18V.Name = "radioButton18V";
            this.radioButton18V.Size = new System.Drawing.Size(52, 17);
            this.radioButton18V.TabIndex = 3;
            this.radioButton18V.Text = "1.8 V";
            this.radioButton18V.UseVisualStyleBackColor = true;
            this.radioButton18V.CheckedChanged += new System.EventHandler(this.radioButton18V_CheckedChanged);
            // 
            // buttonToggle
            // 
            this.buttonToggle.Location = new System.Drawing.Point(126, 16);
            this.buttonToggle.Name = "buttonToggle";
            this.buttonToggle.Size = new System.Drawing.Size(60, 44);
            this.buttonToggle.TabIndex = 4;
            this.buttonToggle.Text = "Toggle Power";
            this.buttonToggle.UseVisualStyleBackColor = true;
            this.buttonToggle.Click += new System.EventHandler(this.buttonToggle_Click);
            // 
            // gbProtocol
            // 
            this.gbProtocol.Controls.Add(this.rbI2C);
            this.gbProtocol.Controls.Add(this.rbSPI);
            this.gbProtocol.Controls.Add(this.rbRX8);
            this.gbProtocol.Location = new System.Drawing.Point(3, 208);
            this.gbProtocol.Name = "gbProtocol";
            this.gbProtocol.Size = new System.Drawing.Size(194, 42);
            this.gbProtocol.TabIndex = 3;
            this.gbProtocol.TabStop = false;
            this.gbProtocol.Text = "Protocol";
            // 
            // rbI2C
            // 
            this.rbI2C.AutoSize = true;
            this.rbI2C.Checked = true;
            this.rbI2C.Location = new System.Drawing.Point(8, 17);
            this.rbI2C.Name = "rbI2C";
            this.rbI2C.Size = new System.Drawing.Size(42, 17);
            this.rbI2C.TabIndex = 0;
            this.rbI2C.TabStop = true;
            this.rbI2C.Text = "I2C";
            this.rbI2C.UseVisualStyleBackColor = true;
            this.rbI2C.CheckedChanged += new System.EventHandler(this.rbI2C_CheckedChanged);
            // 
            // rbSPI
            // 
            this.rbSPI.AutoSize = true;
            this.rbSPI.Location = new System.Drawing.Point(70, 17);
            this.rbSPI.Name = "rbSPI";
            this.rbSPI.Size = new System.Drawing.Size(42, 17);
            this.rbSPI.TabIndex = 1;
            this.rbSPI.Text = "SPI";
            this.rbSPI.UseVisualStyleBackColor = true;
            this.rbSPI.CheckedChanged += new System.EventHandler(this.rbSPI_CheckedChanged);
            // 
            // rbRX8
            // 
            this.rbRX8.AutoSize = true;
            this.rbRX8.Location = new System.Drawing.Point(132, 17);
            this.rbRX8.Name = "rbRX8";
            this.rbRX8.Size = new System.Drawing.Size(47, 17);
            this.rbRX8.TabIndex = 2;
            this.rbRX8.Text = "RX8";
            this.rbRX8.UseVisualStyleBackColor = true;
            this.rbRX8.CheckedChanged += new System.EventHandler(this.rbRX8_CheckedChanged);
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(3, 258);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(94, 25);
            this.buttonSend.TabIndex = 4;
            this.buttonSend.Text = "Send";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // buttonRepeat
            // 
            this.buttonRepeat.Location = new System.Drawing.Point(103, 258);
            this.buttonRepeat.Name = "buttonRepeat";
            this.buttonRepeat.Size = new System.Drawing.Size(94, 25);
            this.buttonRepeat.TabIndex = 5;
            this.buttonRepeat.Text = "Repeat";
            this.buttonRepeat.UseVisualStyleBackColor = true;
            this.buttonRepeat.Click += new System.EventHandler(this.buttonRepeat_Click);
            // 
            // buttonList
            // 
            this.buttonList.Location = new System.Drawing.Point(3, 288);
            this.buttonList.Name = "buttonList";
            this.buttonList.Size = new System.Drawing.Size(94, 25);
            this.buttonList.TabIndex = 6;
            this.buttonList.Text = "List";
            this.buttonList.UseVisualStyleBackColor = true;
            this.buttonList.Click += new System.EventHandler(this.buttonList_Click);
            // 
            // buttonStop
            // 
            this.buttonStop.Location = new System.Drawing.Point(103, 288);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(94, 25);
            this.buttonStop.TabIndex = 7;
            this.buttonStop.Text = "Stop";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // buttonReset
            // 
            this.buttonReset.Location = new System.Drawing.Point(3, 318);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(94, 25);
            this.buttonReset.TabIndex = 8;
            this.buttonReset.Text = "Reset";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // buttonToFile
            // 
            this.buttonToFile.Location = new System.Drawing.Point(103, 318);
            this.buttonToFile.Name = "buttonToFile";
            this.buttonToFile.Size = new System.Drawing.Size(94, 25);
            this.buttonToFile.TabIndex = 9;
            this.buttonToFile.Text = "To File";
            this.buttonToFile.UseVisualStyleBackColor = true;
            this.buttonToFile.Click += new System.EventHandler(this.buttonToFile_Click);
            // 
            // checkBoxSendAllStrings
            // 
            this.checkBoxSendAllStrings.AutoSize = true;
            this.checkBoxSendAllStrings.Location = new System.Drawing.Point(5, 350);
            this.checkBoxSendAllStrings.Name = "checkBoxSendAllStrings";
            this.checkBoxSendAllStrings.Size = new System.Drawing.Size(92, 17);
            this.checkBoxSendAllStrings.TabIndex = 10;
            this.checkBoxSendAllStrings.Text = "Send all lines";
            this.checkBoxSendAllStrings.UseVisualStyleBackColor = true;
            // 
            // labelRepeatCount
            // 
            this.labelRepeatCount.AutoSize = true;
            this.labelRepeatCount.Location = new System.Drawing.Point(3, 378);
            this.labelRepeatCount.Name = "labelRepeatCount";
            this.labelRepeatCount.Text = "Repeat count (0 = until Stop):";
            // 
            // numericUpDownRepeatCount
            // 
            this.numericUpDownRepeatCount.Location = new System.Drawing.Point(3, 394);
            this.numericUpDownRepeatCount.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numericUpDownRepeatCount.Name = "numericUpDownRepeatCount";
            this.numericUpDownRepeatCount.Size = new System.Drawing.Size(194, 20);
            this.numericUpDownRepeatCount.TabIndex = 11;
            // 
            // labelScanPeriod
            // 
            this.labelScanPeriod.AutoSize = true;
            this.labelScanPeriod.Location = new System.Drawing.Point(3, 420);
            this.labelScanPeriod.Name = "labelScanPeriod";
            this.labelScanPeriod.Text = "Scan period, ms:";
            // 
            // numericUpDownScanPeriod
            // 
            this.numericUpDownScanPeriod.Location = new System.Drawing.Point(3, 436);
            this.numericUpDownScanPeriod.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numericUpDownScanPeriod.Name = "numericUpDownScanPeriod";
            this.numericUpDownScanPeriod.Size = new System.Drawing.Size(194, 20);
            this.numericUpDownScanPeriod.TabIndex = 12;
            // 
            // openScriptFileDialog
            // 
            this.openScriptFileDialog.Filter = "I2C script files (*.iic)|*.iic|Text files (*.txt)|*.txt|All files (*.*)|*.*";
            // 
            // openBLfileDialog
            // 
            this.openBLfileDialog.Filter = "I2C bootloader files (*.dld;*.iic)|*.dld;*.iic|All files (*.*)|*.*";
            // 
            // openMBMfileDialog
            // 
            this.openMBMfileDialog.Filter = "Mailbox map files (*.mbm)|*.mbm|All files (*.*)|*.*";
            // 
            // saveInputScriptFileDialog
            // 
            this.saveInputScriptFileDialog.DefaultExt = "iic";
            this.saveInputScriptFileDialog.Filter = "I2C script files (*.iic)|*.iic|Text files (*.txt)|*.txt|All files (*.*)|*.*";
            // 
            // saveOutputScriptFileDialog
            // 
            this.saveOutputScriptFileDialog.DefaultExt = "txt";
            this.saveOutputScriptFileDialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
            // 
            // saveBurstFileNameDialog
            // 
            this.saveBurstFileNameDialog.DefaultExt = "txt";
            this.saveBurstFileNameDialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
            // 
            // saveWaveDialog
            // 
            this.saveWaveDialog.DefaultExt = "bmp";
            this.saveWaveDialog.Filter = "Bitmap (*.bmp)|*.bmp|Enhanced metafile (*.emf)|*.emf|Enhanced metafile plus (*.emf)|*.emf";
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip;
            this.MinimumSize = new System.Drawing.Size(640, 560);
            this.Name = "MainForm";
            this.Text = "Bridge Control Panel";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPageEditor.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.inputWindowMenuStrip.ResumeLayout(false);
            this.outputWindowtMenuStrip.ResumeLayout(false);
            this.tabPageChart.ResumeLayout(false);
            this.panelCSet.ResumeLayout(false);
            this.gbChartMode.ResumeLayout(false);
            this.gbChartMode.PerformLayout();
            this.gbChartQuality.ResumeLayout(false);
            this.gbChartQuality.PerformLayout();
            this.gbFlags.ResumeLayout(false);
            this.gbFlags.PerformLayout();
            this.tabPageTable.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCollector)).EndInit();
            this.tabPageFile.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.groupBoxPower.ResumeLayout(false);
            this.groupBoxPower.PerformLayout();
            this.gbProtocol.ResumeLayout(false);
            this.gbProtocol.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRepeatCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScanPeriod)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStripMenuItem i2CSpeedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem IICSpeed400KToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem IICSpeed100KToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem IICSpeed50KToolStripMenuItem;
    }
}
