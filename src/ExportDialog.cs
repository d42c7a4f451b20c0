/*
 * Exports a chart either as a picture or as its collected data. A picture can be a bitmap or an
 * enhanced metafile. Data can be delimited text, XML, an HTML table or a spreadsheet workbook.
 * Each export can be copied to the clipboard, saved to a file picked in a save dialog, or written
 * into the user's folder and handed to an e-mail helper. The Copy, Save and Send buttons, and the
 * public methods of the same purpose, dispatch first on the selected top tab and then on the
 * selected format. Before use, SetGVarStruct must come before InitSeriesData, and SetChart before
 * SetWidthHeight, since those methods read the stored objects. Export settings are read from the
 * controls into two shared parameter objects each time an export runs.
 */
#region Using Directives
using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Chart;
using RemoteTester;
using I2C_ScriptEngine;
using System.Xml;
using Point = System.Drawing.Point;
#endregion

namespace USBtoI2C
{
    #region class ExportDialog
    /// <summary>
    /// The public Set methods let code drive the same controls a user would, so their change
    /// handlers fire as if clicked; each setter returns 0 unconditionally.
    /// </summary>
    public class ExportDialog : System.Windows.Forms.Form ,IExportDialog
    {
        /// <summary>
        /// Converts a rendered chart bitmap to the chosen colour depth or to grey scale; its
        /// palettes are loaded once in the constructor from an XML resource string.
        /// </summary>
        BitmapConverter bmpConverter;
        TabControl tabControlExportDialog;
        TabPage tabPagePicture;
        TabPage tabPageNative;
        TabPage tabPageData;
        GroupBox groupBoxFormat;
        ListBox listBoxFormat;
        TabControl tabControl1;
        TabPage tabPageSize;
        Button buttonCopy;
        Button buttonSave;
        Button buttonSend;
        Button buttonClose;
        CheckBox checkBoxRatio;
        Label labelHeight;
        Label labelWidth;
        NumericUpDown numericUpDownHeight;
        NumericUpDown numericUpDownWidth;
        CheckBox checkBoxFileSize;
        CheckBox checkBoxIncSerData;
        ComboBox comboBoxFormat;
        Label label2;
        Label labelSize;
        GroupBox groupBoxDataFormat;
        ComboBox comboBoxSeries;
        Label labelSeries;
        RadioButton radioButtonExcel;
        RadioButton radioButtonHTMLTable;
        RadioButton radioButtonXML;
        RadioButton radioButtonText;
        GroupBox groupBoxInclude;
        CheckBox checkBoxPointColors;
        CheckBox checkBoxHeader;
        CheckBox checkBoxPointLabels;
        CheckBox checkBoxPointIndex;
        Label labelDelimiter;
        ComboBox comboBoxDelimiter;
        TextBox textBox2;
        TextBox textBox1;
        Label labelTextQuotes;
        TabPage tabPageOptions;
        CheckBox checkBoxEnhanced;
        CheckBox checkBoxMonochrome;
        ComboBox comboBoxColor;
        Label labelColors;
        SaveFileDialog saveExportDialog;
        private System.Windows.Forms.HelpProvider hpExportDialog;
        private System.ComponentModel.IContainer components = null;

        #region Picture parameters subclass
        //attributes
        public class PictureParams
        {
            /// <summary>
            /// Pixel size of the output, copied from the Width and Height spinners each time
            /// GetPictureParams runs.
            /// </summary>
            public int width;
            public int height;
            /// <summary>
            /// Target colour depth; Canonical matches no case in SaveToBitmap, so the chart
            /// rendering is returned unconverted.
            /// </summary>
            public PixelFormat pixelFormat;
            /// <summary>
            /// When set, SaveToBitmap returns an 8-bit grey-scale bitmap and pixelFormat is
            /// ignored.
            /// </summary>
            public bool fMonochrome;
            /// <summary>
            /// Selects EmfPlusDual instead of EmfOnly in SaveToMetafile.
            /// </summary>
            public bool fEnhanced;
        }
        #endregion
        /// <summary>
        /// Data-export settings collected by GetSaveDataParams and passed to every data writer.
        /// </summary>
        public class SaveParams
        {
            /// <summary>
            /// Adds a leading row-number column (and an "Index" header cell) in text output only.
            /// </summary>
            public bool pointIndex;
            public bool Header;
            public String DelimiterName;
            /// <summary>
            /// (char)0 means no delimiter was given, which happens when Custom is chosen with an
            /// empty box.
            /// </summary>
            public char Delimiter;
            /// <summary>
            /// (char)0 means no quote; SaveText then wraps header names in nothing.
            /// </summary>
            public char Quote;
            /// <summary>
            /// Variable indexes into VarSettings: one entry when a single series is chosen,
            /// otherwise one per series name in comboBoxSeries, in list order.
            /// </summary>
            public int[] indexes;
        }
        /// <summary>
        /// Set by SetChart and read by SetWidthHeight and every picture export.
        /// </summary>
        private ChartFlag chart;
        /// <summary>
        /// Source of the collected data table for all data exports.
        /// </summary>
        private Log logSystem;
        /// <summary>
        /// Supplies variable names and colours, the index and column tables, and the X-axis type
        /// used by the data writers.
        /// </summary>
        private ConfigData g_VarStruct;


        #region Constructors
        /// <summary>
        /// The default selections are made only after InitializeComponent, because the combo boxes
        /// have no items until it runs.
        /// </summary>
        public ExportDialog()

        {
            InitializeComponent();
            comboBoxColor.SelectedIndex = 0;
            comboBoxDelimiter.SelectedIndex = 0;
            bmpConverter = new BitmapConverter();
            // The palette XML is embedded in the assembly resources and parsed once per dialog
            // instance.
            string palettesXml = USBtoI2C.Properties.Resources.paletters;
            bmpConverter.LoadAllXMLPaletters(palettesXml);
            InitHelpTable();
        }

        #region Windows designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal, not during finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout: creates, places and wires every control. Only Picture and Data are
        /// added to the top tab control, so their indexes are 0 and 1, which GetTabMode,
        /// SetPicture, SetData and the Copy-button rule depend on.
        /// </summary>
        private void InitializeComponent()
        {
            tabControlExportDialog = new TabControl();
            tabPagePicture = new TabPage();
            tabControl1 = new TabControl();
            tabPageOptions = new TabPage();
            checkBoxEnhanced = new CheckBox();
            checkBoxMonochrome = new CheckBox();
            comboBoxColor = new ComboBox();
            labelColors = new Label();
            tabPageSize = new TabPage();
            numericUpDownHeight = new TypedNumericUpDown();
            numericUpDownWidth = new TypedNumericUpDown();
            checkBoxRatio = new CheckBox();
            labelHeight = new Label();
            labelWidth = new Label();
            groupBoxFormat = new GroupBox();
            listBoxFormat = new ListBox();
            tabPageData = new TabPage();
            labelTextQuotes = new Label();
            textBox2 = new TextBox();
            textBox1 = new TextBox();
            comboBoxDelimiter = new ComboBox();
            labelDelimiter = new Label();
            groupBoxInclude = new GroupBox();
            checkBoxPointColors = new CheckBox();
            checkBoxHeader = new CheckBox();
            checkBoxPointLabels = new CheckBox();
            checkBoxPointIndex = new CheckBox();
            groupBoxDataFormat = new GroupBox();
            radioButtonExcel = new RadioButton();
            radioButtonHTMLTable = new RadioButton();
            radioButtonXML = new RadioButton();
            radioButtonText = new RadioButton();
            comboBoxSeries = new ComboBox();
            labelSeries = new Label();
            tabPageNative = new TabPage();
            labelSize = new Label();
            comboBoxFormat = new ComboBox();
            label2 = new Label();
            checkBoxFileSize = new CheckBox();
            checkBoxIncSerData = new CheckBox();
            buttonCopy = new Button();
            buttonSave = new Button();
            buttonSend = new Button();
            buttonClose = new Button();
            saveExportDialog = new SaveFileDialog();
            hpExportDialog = new System.Windows.Forms.HelpProvider();
            tabControlExportDialog.SuspendLayout();
            tabPagePicture.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPageOptions.SuspendLayout();
            tabPageSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(numericUpDownHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(numericUpDownWidth)).BeginInit();
            groupBoxFormat.SuspendLayout();
            tabPageData.SuspendLayout();
            groupBoxInclude.SuspendLayout();
            groupBoxDataFormat.SuspendLayout();
            tabPageNative.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlExportDialog
            // 
            tabControlExportDialog.Controls.Add(tabPagePicture);
            tabControlExportDialog.Controls.Add(tabPageData);
            tabControlExportDialog.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            tabControlExportDialog.Location = new Point(1, 1);
            tabControlExportDialog.Name = "tabControlExportDialog";
            tabControlExportDialog.SelectedIndex = 0;
            tabControlExportDialog.Size = new Size(380, 202);
            tabControlExportDialog.TabIndex = 0;
            tabControlExportDialog.SelectedIndexChanged += new EventHandler(tabControlExportDialog_SelectedIndexChanged);
            tabControlExportDialog.KeyDown += new KeyEventHandler(tabControlExportDialog_KeyDown);
            // 
            // tabPagePicture
            // 
            tabPagePicture.Controls.Add(tabControl1);
            tabPagePicture.Controls.Add(groupBoxFormat);
            tabPagePicture.Location = new Point(4, 22);
            tabPagePicture.Name = "tabPagePicture";
            tabPagePicture.Padding = new Padding(3);
            tabPagePicture.Size = new Size(372, 176);
            tabPagePicture.TabIndex = 0;
            tabPagePicture.Text = "Picture";
            tabPagePicture.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPageOptions);
            tabControl1.Controls.Add(tabPageSize);
            tabControl1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            tabControl1.Location = new Point(150, 6);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(219, 168);
            tabControl1.TabIndex = 1;
            // 
            // tabPageOptions
            // 
            tabPageOptions.Controls.Add(checkBoxEnhanced);
            tabPageOptions.Controls.Add(checkBoxMonochrome);
            tabPageOptions.Controls.Add(comboBoxColor);
            tabPageOptions.Controls.Add(labelColors);
            tabPageOptions.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            tabPageOptions.Location = new Point(4, 22);
            tabPageOptions.Name = "tabPageOptions";
            tabPageOptions.Padding = new Padding(3);
            tabPageOptions.Size = new Size(211, 142);
            tabPageOptions.TabIndex = 0;
            tabPageOptions.Text = "Options";
            tabPageOptions.UseVisualStyleBackColor = true;
            // 
            // checkBoxEnhanced
            // 
            checkBoxEnhanced.AutoSize = true;
            checkBoxEnhanced.Checked = true;
            checkBoxEnhanced.CheckState = CheckState.Checked;
            checkBoxEnhanced.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            checkBoxEnhanced.Location = new Point(20, 26);
            checkBoxEnhanced.Name = "checkBoxEnhanced";
            checkBoxEnhanced.Size = new Size(84, 17);
            checkBoxEnhanced.TabIndex = 3;
            checkBoxEnhanced.Text = "&Enhanced +";
            checkBoxEnhanced.UseVisualStyleBackColor = true;
            checkBoxEnhanced.Visible = false;
            // 
            // checkBoxMonochrome
            // 
            checkBoxMonochrome.AutoSize = true;
            checkBoxMonochrome.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            checkBoxMonochrome.Location = new Point(78, 49);
            checkBoxMonochrome.Name = "checkBoxMonochrome";
            checkBoxMonochrome.Size = new Size(88, 17);
            checkBoxMonochrome.TabIndex = 2;
            checkBoxMonochrome.Text = "&Monochrome";
            checkBoxMonochrome.UseVisualStyleBackColor = true;
            checkBoxMonochrome.CheckedChanged += new EventHandler(checkBoxMonochrome_CheckedChanged);
            // 
            // comboBoxColor
            // 
            comboBoxColor.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxColor.DropDownWidth = 90;
            comboBoxColor.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            comboBoxColor.FormattingEnabled = true;
            comboBoxColor.ItemHeight = 13;
            comboBoxColor.Items.AddRange(new object[] {
            "Default",
            "2 (1 bit)",
            "16 (4 bit)",
            "256 (8 bit)",
            "32768 (15 bit)",
            "65536 (16 bit)",
            "16M (24 bit)",
            "16M (32 bit)"});
            comboBoxColor.Location = new Point(78, 16);
            comboBoxColor.Name = "comboBoxColor";
            comboBoxColor.Size = new Size(90, 21);
            comboBoxColor.TabIndex = 1;
            // 
            // labelColors
            // 
            labelColors.AutoSize = true;
            labelColors.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            labelColors.Location = new Point(32, 21);
            labelColors.Name = "labelColors";
            labelColors.Size = new Size(39, 13);
            labelColors.TabIndex = 0;
            labelColors.Text = "&Colors:";
            // 
            // tabPageSize
            // 
            tabPageSize.Controls.Add(numericUpDownHeight);
            tabPageSize.Controls.Add(numericUpDownWidth);
            tabPageSize.Controls.Add(checkBoxRatio);
            tabPageSize.Controls.Add(labelHeight);
            tabPageSize.Controls.Add(labelWidth);
            tabPageSize.Location = new Point(4, 22);
            tabPageSize.Name = "tabPageSize";
            tabPageSize.Padding = new Padding(3);
            tabPageSize.Size = new Size(211, 142);
            tabPageSize.TabIndex = 1;
            tabPageSize.Text = "Size";
            tabPageSize.UseVisualStyleBackColor = true;
            // 
            // numericUpDownHeight
            // 
            numericUpDownHeight.Location = new Point(64, 39);
            numericUpDownHeight.Maximum = new decimal(new int[] {
            1316134911,
            2328,
            0,
            0});
            numericUpDownHeight.Name = "numericUpDownHeight";
            numericUpDownHeight.Size = new Size(54, 20);
            numericUpDownHeight.TabIndex = 3;
            numericUpDownHeight.TextChanged += new EventHandler(numericUpDownHeight_TextChanged);
            // 
            // numericUpDownWidth
            // 
            numericUpDownWidth.Location = new Point(64, 12);
            numericUpDownWidth.Maximum = new decimal(new int[] {
            1316134911,
            2328,
            0,
            0});
            numericUpDownWidth.Name = "numericUpDownWidth";
            numericUpDownWidth.Size = new Size(54, 20);
            numericUpDownWidth.TabIndex = 2;
            numericUpDownWidth.TextChanged += new EventHandler(numericUpDownWidth_TextChanged);
            // 
            // checkBoxRatio
            // 
            checkBoxRatio.AutoSize = true;
            checkBoxRatio.Location = new Point(23, 74);
            checkBoxRatio.Name = "checkBoxRatio";
            checkBoxRatio.Size = new Size(109, 17);
            checkBoxRatio.TabIndex = 4;
            checkBoxRatio.Text = "&Keep aspect ratio";
            checkBoxRatio.UseVisualStyleBackColor = true;
            checkBoxRatio.CheckedChanged += new EventHandler(checkBoxRatio_CheckedChanged);
            // 
            // labelHeight
            // 
            labelHeight.AutoSize = true;
            labelHeight.Location = new Point(20, 43);
            labelHeight.Name = "labelHeight";
            labelHeight.Size = new Size(41, 13);
            labelHeight.TabIndex = 6;
            labelHeight.Text = "&Height:";
            labelHeight.Enter += new EventHandler(labelHeight_Enter);
            // 
            // labelWidth
            // 
            labelWidth.AutoSize = true;
            labelWidth.Location = new Point(23, 16);
            labelWidth.Name = "labelWidth";
            labelWidth.Size = new Size(38, 13);
            labelWidth.TabIndex = 5;
            labelWidth.Text = "&Width:";
            labelWidth.Enter += new EventHandler(labelWidth_Enter);
            // 
            // groupBoxFormat
            // 
            groupBoxFormat.Controls.Add(listBoxFormat);
            groupBoxFormat.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            groupBoxFormat.Location = new Point(4, 1);
            groupBoxFormat.Name = "groupBoxFormat";
            groupBoxFormat.Size = new Size(140, 172);
            groupBoxFormat.TabIndex = 0;
            groupBoxFormat.TabStop = false;
            groupBoxFormat.Text = "Format";
            // 
            // listBoxFormat
            // 
            listBoxFormat.BorderStyle = BorderStyle.None;
            listBoxFormat.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            listBoxFormat.FormattingEnabled = true;
            listBoxFormat.Items.AddRange(new object[] {
            "as Bitmap",
            "as Metafile"});
            listBoxFormat.Location = new Point(2, 14);
            listBoxFormat.Name = "listBoxFormat";
            listBoxFormat.Size = new Size(136, 156);
            listBoxFormat.TabIndex = 1;
            listBoxFormat.SelectedIndexChanged += new EventHandler(listBoxFormat_SelectedIndexChanged);
            // 
            // tabPageData
            // 
            tabPageData.Controls.Add(labelTextQuotes);
            tabPageData.Controls.Add(textBox2);
            tabPageData.Controls.Add(textBox1);
            tabPageData.Controls.Add(comboBoxDelimiter);
            tabPageData.Controls.Add(labelDelimiter);
            tabPageData.Controls.Add(groupBoxInclude);
            tabPageData.Controls.Add(groupBoxDataFormat);
            tabPageData.Controls.Add(comboBoxSeries);
            tabPageData.Controls.Add(labelSeries);
            tabPageData.Location = new Point(4, 22);
            tabPageData.Name = "tabPageData";
            tabPageData.Size = new Size(372, 176);
            tabPageData.TabIndex = 2;
            tabPageData.Text = "Data";
            tabPageData.UseVisualStyleBackColor = true;
            // 
            // labelTextQuotes
            // 
            labelTextQuotes.AutoSize = true;
            labelTextQuotes.Location = new Point(203, 156);
            labelTextQuotes.Name = "labelTextQuotes";
            labelTextQuotes.Size = new Size(68, 13);
            labelTextQuotes.TabIndex = 8;
            labelTextQuotes.Text = "Text &Quotes:";
            // 
            // textBox2
            // 
            textBox2.Location = new Point(277, 153);
            textBox2.MaxLength = 1;
            textBox2.Name = "textBox2";
            textBox2.Size = new Size(49, 20);
            textBox2.TabIndex = 6;
            // 
            // textBox1
            // 
            textBox1.Location = new Point(277, 127);
            textBox1.MaxLength = 1;
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(49, 20);
            textBox1.TabIndex = 5;
            // 
            // comboBoxDelimiter
            // 
            comboBoxDelimiter.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxDelimiter.FormattingEnabled = true;
            comboBoxDelimiter.Items.AddRange(new object[] {
            "Space",
            "Tab",
            "Comma",
            "Colon",
            "Custom"});
            comboBoxDelimiter.Location = new Point(166, 126);
            comboBoxDelimiter.Name = "comboBoxDelimiter";
            comboBoxDelimiter.Size = new Size(105, 21);
            comboBoxDelimiter.TabIndex = 4;
            comboBoxDelimiter.SelectedIndexChanged += new EventHandler(comboBoxDelimiter_SelectedIndexChanged);
            // 
            // labelDelimiter
            // 
            labelDelimiter.AutoSize = true;
            labelDelimiter.Location = new Point(163, 110);
            labelDelimiter.Name = "labelDelimiter";
            labelDelimiter.Size = new Size(50, 13);
            labelDelimiter.TabIndex = 4;
            labelDelimiter.Text = "&Delimiter:";
            // 
            // groupBoxInclude
            // 
            groupBoxInclude.Controls.Add(checkBoxPointColors);
            groupBoxInclude.Controls.Add(checkBoxHeader);
            groupBoxInclude.Controls.Add(checkBoxPointLabels);
            groupBoxInclude.Controls.Add(checkBoxPointIndex);
            groupBoxInclude.Location = new Point(166, 11);
            groupBoxInclude.Name = "groupBoxInclude";
            groupBoxInclude.Size = new Size(160, 96);
            groupBoxInclude.TabIndex = 3;
            groupBoxInclude.TabStop = false;
            groupBoxInclude.Text = "&Include:";
            // 
            // checkBoxPointColors
            // 
            checkBoxPointColors.AutoSize = true;
            checkBoxPointColors.Enabled = false;
            checkBoxPointColors.Location = new Point(6, 76);
            checkBoxPointColors.Name = "checkBoxPointColors";
            checkBoxPointColors.Size = new Size(82, 17);
            checkBoxPointColors.TabIndex = 3;
            checkBoxPointColors.Text = "Point &Colors";
            checkBoxPointColors.UseVisualStyleBackColor = true;
            // 
            // checkBoxHeader
            // 
            checkBoxHeader.AutoSize = true;
            checkBoxHeader.Location = new Point(6, 56);
            checkBoxHeader.Name = "checkBoxHeader";
            checkBoxHeader.Size = new Size(61, 17);
            checkBoxHeader.TabIndex = 2;
            checkBoxHeader.Text = "&Header";
            checkBoxHeader.UseVisualStyleBackColor = true;
            // 
            // checkBoxPointLabels
            // 
            checkBoxPointLabels.AutoSize = true;
            checkBoxPointLabels.Enabled = false;
            checkBoxPointLabels.Location = new Point(6, 36);
            checkBoxPointLabels.Name = "checkBoxPointLabels";
            checkBoxPointLabels.Size = new Size(84, 17);
            checkBoxPointLabels.TabIndex = 1;
            checkBoxPointLabels.Text = "Point &Labels";
            checkBoxPointLabels.UseVisualStyleBackColor = true;
            // 
            // checkBoxPointIndex
            // 
            checkBoxPointIndex.AutoSize = true;
            checkBoxPointIndex.Location = new Point(6, 16);
            checkBoxPointIndex.Name = "checkBoxPointIndex";
            checkBoxPointIndex.Size = new Size(79, 17);
            checkBoxPointIndex.TabIndex = 0;
            checkBoxPointIndex.Text = "&Point Index";
            checkBoxPointIndex.UseVisualStyleBackColor = true;
            // 
            // groupBoxDataFormat
            // 
            groupBoxDataFormat.Controls.Add(radioButtonExcel);
            groupBoxDataFormat.Controls.Add(radioButtonHTMLTable);
            groupBoxDataFormat.Controls.Add(radioButtonXML);
            groupBoxDataFormat.Controls.Add(radioButtonText);
            groupBoxDataFormat.Location = new Point(10, 38);
            groupBoxDataFormat.Name = "groupBoxDataFormat";
            groupBoxDataFormat.Size = new Size(143, 92);
            groupBoxDataFormat.TabIndex = 2;
            groupBoxDataFormat.TabStop = false;
            groupBoxDataFormat.Text = "&Format:";
            // 
            // radioButtonExcel
            // 
            radioButtonExcel.AutoSize = true;
            radioButtonExcel.Location = new Point(5, 71);
            radioButtonExcel.Name = "radioButtonExcel";
            radioButtonExcel.Size = new Size(51, 17);
            radioButtonExcel.TabIndex = 3;
            radioButtonExcel.Text = "Excel";
            radioButtonExcel.UseVisualStyleBackColor = true;
            radioButtonExcel.CheckedChanged += new EventHandler(radioButtonExcel_CheckedChanged);
            // 
            // radioButtonHTMLTable
            // 
            radioButtonHTMLTable.AutoSize = true;
            radioButtonHTMLTable.Location = new Point(5, 52);
            radioButtonHTMLTable.Name = "radioButtonHTMLTable";
            radioButtonHTMLTable.Size = new Size(85, 17);
            radioButtonHTMLTable.TabIndex = 2;
            radioButtonHTMLTable.Text = "HTML Table";
            radioButtonHTMLTable.UseVisualStyleBackColor = true;
            radioButtonHTMLTable.CheckedChanged += new EventHandler(radioButtonHTMLTable_CheckedChanged);
            // 
            // radioButtonXML
            // 
            radioButtonXML.AutoSize = true;
            radioButtonXML.Location = new Point(5, 33);
            radioButtonXML.Name = "radioButtonXML";
            radioButtonXML.Size = new Size(47, 17);
            radioButtonXML.TabIndex = 1;
            radioButtonXML.Text = "XML";
            radioButtonXML.UseVisualStyleBackColor = true;
            radioButtonXML.CheckedChanged += new EventHandler(radioButtonXML_CheckedChanged);
            // 
            // radioButtonText
            // 
            radioButtonText.AutoSize = true;
            radioButtonText.Checked = true;
            radioButtonText.Location = new Point(5, 14);
            radioButtonText.Name = "radioButtonText";
            radioButtonText.Size = new Size(46, 17);
            radioButtonText.TabIndex = 0;
            radioButtonText.TabStop = true;
            radioButtonText.Text = "Text";
            radioButtonText.UseVisualStyleBackColor = true;
            radioButtonText.CheckedChanged += new EventHandler(radioButtonText_CheckedChanged);
            // 
            // comboBoxSeries
            // 
            comboBoxSeries.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSeries.FormattingEnabled = true;
            comboBoxSeries.Items.AddRange(new object[] {
            "(all)"});
            comboBoxSeries.Location = new Point(52, 11);
            comboBoxSeries.Name = "comboBoxSeries";
            comboBoxSeries.Size = new Size(101, 21);
            comboBoxSeries.TabIndex = 1;
            // 
            // labelSeries
            // 
            labelSeries.AutoSize = true;
            labelSeries.Location = new Point(7, 15);
            labelSeries.Name = "labelSeries";
            labelSeries.Size = new Size(39, 13);
            labelSeries.TabIndex = 0;
            labelSeries.Text = "Se&ries:";
            // 
            // tabPageNative
            // 
            tabPageNative.Controls.Add(labelSize);
            tabPageNative.Controls.Add(comboBoxFormat);
            tabPageNative.Controls.Add(label2);
            tabPageNative.Controls.Add(checkBoxFileSize);
            tabPageNative.Controls.Add(checkBoxIncSerData);
            tabPageNative.Location = new Point(4, 22);
            tabPageNative.Name = "tabPageNative";
            tabPageNative.Padding = new Padding(3);
            tabPageNative.Size = new Size(372, 176);
            tabPageNative.TabIndex = 1;
            tabPageNative.Text = "Native";
            tabPageNative.UseVisualStyleBackColor = true;
            // 
            // labelSize
            // 
            labelSize.AutoSize = true;
            labelSize.Location = new Point(118, 46);
            labelSize.Name = "labelSize";
            labelSize.Size = new Size(13, 13);
            labelSize.TabIndex = 4;
            labelSize.Text = "?";
            // 
            // comboBoxFormat
            // 
            comboBoxFormat.FormattingEnabled = true;
            comboBoxFormat.Items.AddRange(new object[] {
            "Binary",
            "Text"});
            comboBoxFormat.Location = new Point(17, 91);
            comboBoxFormat.Name = "comboBoxFormat";
            comboBoxFormat.Size = new Size(117, 21);
            comboBoxFormat.TabIndex = 3;
            comboBoxFormat.Text = "Binary";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(14, 75);
            label2.Name = "label2";
            label2.Size = new Size(42, 13);
            label2.TabIndex = 2;
            label2.Text = "Format:";
            // 
            // checkBoxFileSize
            // 
            checkBoxFileSize.AutoSize = true;
            checkBoxFileSize.Location = new Point(17, 42);
            checkBoxFileSize.Name = "checkBoxFileSize";
            checkBoxFileSize.Size = new Size(66, 17);
            checkBoxFileSize.TabIndex = 1;
            checkBoxFileSize.Text = "File size:";
            checkBoxFileSize.UseVisualStyleBackColor = true;
            // 
            // checkBoxIncSerData
            // 
            checkBoxIncSerData.AutoSize = true;
            checkBoxIncSerData.Location = new Point(17, 17);
            checkBoxIncSerData.Name = "checkBoxIncSerData";
            checkBoxIncSerData.Size = new Size(117, 17);
            checkBoxIncSerData.TabIndex = 0;
            checkBoxIncSerData.Text = "Include Series data";
            checkBoxIncSerData.UseVisualStyleBackColor = true;
            // 
            // buttonCopy
            // 
            buttonCopy.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            buttonCopy.Location = new Point(5, 210);
            buttonCopy.Name = "buttonCopy";
            buttonCopy.Size = new Size(70, 23);
            buttonCopy.TabIndex = 1;
            buttonCopy.Text = "&Copy";
            buttonCopy.UseVisualStyleBackColor = true;
            buttonCopy.Click += new EventHandler(buttonCopy_Click);
            // 
            // buttonSave
            // 
            buttonSave.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            buttonSave.Location = new Point(88, 210);
            buttonSave.Name = "buttonSave";
            buttonSave.Size = new Size(70, 23);
            buttonSave.TabIndex = 2;
            buttonSave.Text = "&Save...";
            buttonSave.UseVisualStyleBackColor = true;
            buttonSave.Click += new EventHandler(buttonSave_Click);
            // 
            // buttonSend
            // 
            buttonSend.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            buttonSend.Location = new Point(171, 210);
            buttonSend.Name = "buttonSend";
            buttonSend.Size = new Size(70, 23);
            buttonSend.TabIndex = 3;
            buttonSend.Text = "S&end...";
            buttonSend.UseVisualStyleBackColor = true;
            buttonSend.Click += new EventHandler(buttonSend_Click);
            // 
            // buttonClose
            // 
            buttonClose.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            buttonClose.Location = new Point(297, 210);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(70, 23);
            buttonClose.TabIndex = 4;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += new EventHandler(buttonClose_Click);
            // 
            // saveExportDialog
            // 
            saveExportDialog.Title = "Save As...";
            // 
            // ExportDialog
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(370, 233);
            this.Controls.Add(buttonClose);
            this.Controls.Add(buttonSend);
            this.Controls.Add(buttonSave);
            this.Controls.Add(buttonCopy);
            this.Controls.Add(tabControlExportDialog);
            this.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            this.MaximumSize = new Size(386, 271);
            MinimizeBox = false;
            this.MinimumSize = new Size(386, 271);
            this.Name = "ExportDialog";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            this.Text = "Export Collected Data";
            Load += new EventHandler(ExportDialog_Load);
            tabControlExportDialog.ResumeLayout(false);
            tabPagePicture.ResumeLayout(false);
            tabControl1.ResumeLayout(false);
            tabPageOptions.ResumeLayout(false);
            tabPageOptions.PerformLayout();
            tabPageSize.ResumeLayout(false);
            tabPageSize.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(numericUpDownHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(numericUpDownWidth)).EndInit();
            groupBoxFormat.ResumeLayout(false);
            tabPageData.ResumeLayout(false);
            tabPageData.PerformLayout();
            groupBoxInclude.ResumeLayout(false);
            groupBoxInclude.PerformLayout();
            groupBoxDataFormat.ResumeLayout(false);
            groupBoxDataFormat.PerformLayout();
            tabPageNative.ResumeLayout(false);
            tabPageNative.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        #endregion

    #region Methods
        #region Interface command methods

        #region Control events
        /// <summary>
        /// Bitmap (index 0) shows the colour-depth options and hides Enhanced+. Metafile (index 1)
        /// does the reverse. No selection (-1) changes nothing.
        /// </summary>
        private void listBoxFormat_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (listBoxFormat.SelectedIndex == 0)
            {
                labelColors.Visible = true;
                comboBoxColor.Visible = true;
                checkBoxMonochrome.Visible = true;
                checkBoxEnhanced.Visible = false;
            }
            if (listBoxFormat.SelectedIndex == 1)
            {
                labelColors.Visible = false;
                comboBoxColor.Visible = false;
                checkBoxMonochrome.Visible = false;
                checkBoxEnhanced.Visible = true;
            }
        }

        /// <summary>
        /// Button clicks go through the public interface methods, so clicks and calls from code
        /// share one path.
        /// </summary>
        private void buttonCopy_Click(object sender, System.EventArgs e)
        {
            Copy();
        }

        private void buttonSave_Click(object sender, System.EventArgs e)
        {
            Save();
        }

        private void buttonSend_Click(object sender, System.EventArgs e)
        {
            SendMail();
        }

        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            CloseExportDialog();
        }

        /// <summary>
        /// With Keep aspect ratio checked, height is derived as width / ration; e.g. width 600 with
        /// ration 1.5 gives height 400. The height handler is unhooked while its value is set, so
        /// the change does not run ProcessHeight and rewrite the width in turn.
        /// </summary>
        private void ProcessWidth()
        {
            if (checkBoxRatio.Checked)
            {
                numericUpDownHeight.TextChanged -= new EventHandler(this.numericUpDownHeight_TextChanged);
                // The int cast truncates, e.g. width 601 / 1.5 = 400.67 becomes 400.
                numericUpDownHeight.Value = (int)((double)numericUpDownWidth.Value / ration);
                numericUpDownHeight.TextChanged += new EventHandler(this.numericUpDownHeight_TextChanged);
            }
        }

        /// <summary>
        /// Mirror of ProcessWidth: width = height * ration, e.g. 400 * 1.5 = 600. The width handler
        /// is unhooked for the same feedback reason.
        /// </summary>
        private void ProcessHeight()
        {
            if (checkBoxRatio.Checked)
            {
                numericUpDownWidth.TextChanged -= new EventHandler(this.numericUpDownWidth_TextChanged);
                numericUpDownWidth.Value = (int)((double)numericUpDownHeight.Value * ration);
                numericUpDownWidth.TextChanged += new EventHandler(this.numericUpDownWidth_TextChanged);
            }
        }

        private void numericUpDownWidth_TextChanged(object sender, System.EventArgs e)
        {
            ProcessWidth();
        }

        private void numericUpDownHeight_TextChanged(object sender, System.EventArgs e)
        {
            ProcessHeight();
        }

        /// <summary>
        /// The ratio comes from the chart's own size, not from the arguments; e.g. a 900x600 chart
        /// gives 1.5. It is assigned after both spinners are set, so it governs only later edits.
        /// NumericUpDown throws ArgumentOutOfRangeException when a value lies outside its range,
        /// e.g. a negative size, because Minimum stays at its default of 0.
        /// </summary>
        public void SetWidthHeight(int width, int height)
        {
            numericUpDownWidth.Value = width;
            numericUpDownHeight.Value = height;
            ration = Convert.ToDouble(this.chart.Width) / Convert.ToDouble(this.chart.Height);
        }

        /// <summary>
        /// Falls back to Bitmap when neither SetBitmap nor SetMetafile chose a format; this also
        /// raises listBoxFormat_SelectedIndexChanged, so the bitmap options become visible. The
        /// custom delimiter box is then synced with the delimiter list.
        /// </summary>
        private void ExportDialog_Load(object sender, System.EventArgs e)
        {
            if (listBoxFormat.SelectedIndex == -1) listBoxFormat.SelectedIndex = 0;
            DelimiterView();
        }

        /// <summary>
        /// Checking the box immediately re-derives the height from the current width. Unchecking
        /// also calls ProcessWidth, which then does nothing.
        /// </summary>
        private void checkBoxRatio_CheckedChanged(object sender, System.EventArgs e)
        {
            ProcessWidth();
        }

        /// <summary>
        /// Monochrome output ignores the colour depth, so the depth list is greyed out while the
        /// box is checked.
        /// </summary>
        private void checkBoxMonochrome_CheckedChanged(object sender, System.EventArgs e)
        {
            if (checkBoxMonochrome.Checked) comboBoxColor.Enabled = false;
            else comboBoxColor.Enabled = true;
        }

        /// <summary>
        /// Text is the only format that uses delimiter, quote, index and header options.
        /// EnableDelimiter turns them all on, and DelimiterView then narrows the custom box to the
        /// Custom entry, so this order matters.
        /// </summary>
        private void radioButtonText_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableDelimiter();
            buttonCopy.Enabled = true;
            DelimiterView();
        }

        /// <summary>
        /// XML output ignores delimiter, quote, index and header settings, so those controls are
        /// disabled.
        /// </summary>
        private void radioButtonXML_CheckedChanged(object sender, System.EventArgs e)
        {
            DisableDelimiter();
            buttonCopy.Enabled = true;
        }

        /// <summary>
        /// HTML output, like XML, ignores the text-only options.
        /// </summary>
        private void radioButtonHTMLTable_CheckedChanged(object sender, System.EventArgs e)
        {
            DisableDelimiter();
            buttonCopy.Enabled = true;
        }

        /// <summary>
        /// CopyData has no spreadsheet case, so Copy is disabled while the spreadsheet format is
        /// chosen.
        /// </summary>
        private void radioButtonExcel_CheckedChanged(object sender, System.EventArgs e)
        {
            DisableDelimiter();
            buttonCopy.Enabled = false;
        }

        /// <summary>
        /// The custom character box is enabled only for the last list entry, Custom; with five
        /// entries that is index 4.
        /// </summary>
        private void DelimiterView()
        {
            if (comboBoxDelimiter.SelectedIndex == (comboBoxDelimiter.Items.Count - 1)) textBox1.Enabled = true;
            else textBox1.Enabled = false;
        }

        private void comboBoxDelimiter_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            DelimiterView();
        }

        /// <summary>
        /// Copy is unavailable only on the Data tab (index 1) with the spreadsheet format;
        /// switching back to Picture enables it again.
        /// </summary>
        private void tabControlExportDialog_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (((tabControlExportDialog.SelectedIndex == 1) && (radioButtonExcel.Checked))) buttonCopy.Enabled = false;
            else buttonCopy.Enabled = true;
        }

        /// <summary>
        /// Alt+Q, Alt+W and Alt+H move focus straight to the quote, width and height fields named
        /// by the label mnemonics. Escape closes the dialog. Each recognised key is marked handled
        /// so it gets no further default processing.
        /// </summary>
        private void tabControlExportDialog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyData == (Keys.Q | Keys.Alt))
            {
                e.Handled = true;
                textBox2.Focus();
            }
            if (e.KeyData == (Keys.W | Keys.Alt))
            {
                e.Handled = true;
                numericUpDownWidth.Focus();
            }
            if (e.KeyData == (Keys.H | Keys.Alt))
            {
                e.Handled = true;
                numericUpDownHeight.Focus();
            }

            if (e.KeyData == Keys.Escape)
            {
                e.Handled = true;
                CloseExportDialog();
            }
        }
        #endregion

        #region Write and Read property methods
        /// <summary>
        /// Setting SelectedIndex raises listBoxFormat_SelectedIndexChanged, so the visible option
        /// controls follow.
        /// </summary>
        public int SetBitmap()
        {
            listBoxFormat.SelectedIndex = 0;
            return 0;
        }

        public int SetMetafile()
        {
            listBoxFormat.SelectedIndex = 1;
            return 0;
        }

        /// <summary>
        /// Changing the tab raises tabControlExportDialog_SelectedIndexChanged, which updates the
        /// Copy button.
        /// </summary>
        public int SetData()
        {
            tabControlExportDialog.SelectedIndex = 1;
            return 0;
        }

        public int SetPicture()
        {
            tabControlExportDialog.SelectedIndex = 0;
            return 0;
        }

        /// <summary>
        /// Maps each enumBits value to its row in the colour list, in the same order
        /// GetPictureParams reads back; any other value selects Default (0).
        /// </summary>
        public int SetColor(enumBits bits)
        {
            switch (bits)
            {
                case enumBits.Canonical: comboBoxColor.SelectedIndex = 0; break;
                case enumBits.Format1bppIndexed: comboBoxColor.SelectedIndex = 1; break;
                case enumBits.Format4bppIndexed: comboBoxColor.SelectedIndex = 2; break;
                case enumBits.Format8bppIndexed: comboBoxColor.SelectedIndex = 3; break;
                case enumBits.Format16bppRgb555: comboBoxColor.SelectedIndex = 4; break;
                case enumBits.Format16bppRgb565: comboBoxColor.SelectedIndex = 5; break;
                case enumBits.Format24bppRgb: comboBoxColor.SelectedIndex = 6; break;
                case enumBits.Format32bppArgb: comboBoxColor.SelectedIndex = 7; break;
                default: comboBoxColor.SelectedIndex = 0; break;
            }
            return 0;
        }

        /// <summary>
        /// Goes through the check box, so the colour list is disabled or enabled just as by a
        /// click.
        /// </summary>
        public int SetMonochrome(bool state)
        {
            checkBoxMonochrome.Checked = state;
            return 0;
        }

        /// <summary>
        /// The value must lie in the spinner's range, or NumericUpDown throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int SetWidth(int value)
        {
            numericUpDownWidth.Value = value;
            return 0;
        }

        public int SetHeigth(int value)
        {
            numericUpDownHeight.Value = value;
            return 0;
        }

        /// <summary>
        /// Checking the box here also re-derives the height through checkBoxRatio_CheckedChanged.
        /// </summary>
        public int SetAspectRation(bool state)
        {
            checkBoxRatio.Checked = state;
            return 0;
        }

        public int SetEnhanced(bool state)
        {
            checkBoxEnhanced.Checked = state;
            return 0;
        }

        /// <summary>
        /// Copy, Save, SendMail and CloseExportDialog mirror the four buttons; the first three act
        /// on whichever tab is currently selected.
        /// </summary>
        public int Copy()
        {
            CopyButton();
            return 0;
        }

        public int Save()
        {
            SaveButton();
            return 0;
        }

        public int SendMail()
        {
            SendButton();
            return 0;
        }

        public int CloseExportDialog()
        {
            CloseButton();
            return 0;
        }

        /// <summary>
        /// Selection by name matches against items that InitSeriesData filled in.
        /// </summary>
        public int SetSeries(string name)
        {
            comboBoxSeries.Text = name;
            return 0;
        }

        /// <summary>
        /// Any value other than the four named ones selects Text.
        /// </summary>
        public int SetFormat(enumFormat format)
        {
            if (format == enumFormat.TEXT) radioButtonText.Checked = true;
            else if (format == enumFormat.XML) radioButtonXML.Checked = true;
            else if (format == enumFormat.HTML) radioButtonHTMLTable.Checked = true;
            else if (format == enumFormat.EXCEL) radioButtonExcel.Checked = true;
            else radioButtonText.Checked = true;
            return 0;
        }

        public int SetPointIndex(bool state)
        {
            checkBoxPointIndex.Checked = state;
            return 0;
        }

        public int SetHeaderIndex(bool state)
        {
            checkBoxHeader.Checked = state;
            return 0;
        }

        /// <summary>
        /// Selects by entry text, so these strings must match the items added in
        /// InitializeComponent; any other value selects Tab.
        /// </summary>
        public int SetDelimiter(enumDelimiter delimiter)
        {
            if (delimiter == enumDelimiter.TAB) comboBoxDelimiter.Text = "Tab";
            else if (delimiter == enumDelimiter.SPACE) comboBoxDelimiter.Text = "Space";
            else if (delimiter == enumDelimiter.CUSTOM) comboBoxDelimiter.Text = "Custom";
            else if (delimiter == enumDelimiter.COMMA) comboBoxDelimiter.Text = "Comma";
            else if (delimiter == enumDelimiter.COLON) comboBoxDelimiter.Text = "Colon";
            else comboBoxDelimiter.Text = "Tab";
            return 0;
        }

        /// <summary>
        /// GetSaveDataParams converts this text with Convert.ToChar, which accepts exactly one
        /// character; an empty string means no quote.
        /// </summary>
        public int SetTextQuotes(string text)
        {
            textBox2.Text = text;
            return 0;
        }

        /// <summary>
        /// Read only when Custom is the selected delimiter; an empty string leaves the delimiter at
        /// (char)0.
        /// </summary>
        public int SetCustomDelimiter(string text)
        {
            textBox1.Text = text;
            return 0;
        }

        /// <summary>
        /// Passes focus on to the width spinner whenever the label receives it.
        /// </summary>
        private void labelWidth_Enter(object sender, System.EventArgs e)
        {
            numericUpDownWidth.Focus();
        }

        private void labelHeight_Enter(object sender, System.EventArgs e)
        {
            numericUpDownHeight.Focus();
        }
        #endregion
        #endregion

        #region Context help methods 
        /// <summary>
        /// Pressing F1 on the form opens the Export Dialog topic of HelpFile.chm through the
        /// HelpProvider.
        /// </summary>
        public void InitHelpTable()
        {
            // Associate the Help file
            hpExportDialog.HelpNamespace = "HelpFile.chm";

            // Assign an HTML page for each control on the form
            hpExportDialog.SetHelpKeyword(this, "Data_Processing/Export_Dialog.htm");
            hpExportDialog.SetHelpNavigator(this, HelpNavigator.Topic);
        }
        #endregion

        #region Utilities Methods
        /// <summary>
        /// EnableDelimiter
        /// </summary>
        private void EnableDelimiter()
        {
            // textBox1 is enabled unconditionally here; the only caller follows with DelimiterView
            // to restrict it to the Custom entry.
            comboBoxDelimiter.Enabled = true;
            textBox1.Enabled = true;
            checkBoxPointIndex.Enabled = true;
            checkBoxHeader.Enabled = true;
            textBox2.Enabled = true;
        }
 
        /// <summary>
        /// DisableDelimiter
        /// </summary>
        private void DisableDelimiter()
        {
            // Turns off every text-only option, header and point index included, in one step.
            comboBoxDelimiter.Enabled = false;
            textBox1.Enabled = false;
            checkBoxPointIndex.Enabled = false;
            checkBoxHeader.Enabled = false;
            textBox2.Enabled = false;
        }

        /// <summary>
        /// Must be called before SetWidthHeight and any picture export, which read this field.
        /// </summary>
        public void SetChart(ChartFlag chart)
        {
            this.chart = chart;
        }

        public void SetLog(Log logSystem)
        {
            this.logSystem = logSystem;
        }

        /// <summary>
        /// Must be called before InitSeriesData and any data export.
        /// </summary>
        public void SetGVarStruct(ConfigData g_VarStruct)
        {
            this.g_VarStruct = g_VarStruct;
        }

        /// <summary>
        /// Any index other than 0 or 1, including -1, maps to PICTURE, so the Copy, Save and Send
        /// dispatchers always have a branch to run.
        /// </summary>
        public TabMode GetTabMode()
        {
            if (tabControlExportDialog.SelectedIndex == 0) return TabMode.PICTURE;
            else if (tabControlExportDialog.SelectedIndex == 1) return TabMode.DATA;
            else return TabMode.PICTURE;
        }

        /// <summary>
        /// No selection (-1) counts as Bitmap, so picture exports never lack a format.
        /// </summary>
        private PictureFormat GetPictureFormat()
        {
            if (listBoxFormat.SelectedIndex == 0) return PictureFormat.BITMAP;
            else if (listBoxFormat.SelectedIndex == 1) return PictureFormat.METAFILE;
            else return PictureFormat.BITMAP;
        }

        /// <summary>
        /// Rebuilds the list as "(all)" followed by variable names in index-table order, stopping
        /// at the first -1 or after 32 entries. For example, a table starting 3, 0, -1 adds the
        /// names of variables 3 and 0. The loop has no length check, so the table must hold 32
        /// entries or a -1 before its end. Item 0 stays "(all)", which GetSaveDataParams relies on,
        /// and the selection is reset to it.
        /// </summary>
        public void InitSeriesData()
        {
            int index = 0;
            comboBoxSeries.Items.Clear();
            comboBoxSeries.Items.Add("(all)");
            int[] indexTable = null;
            g_VarStruct.GetIndexTable(ref indexTable);
            while (index != 32)
            {
                if (indexTable[index] != -1)
                {
                    comboBoxSeries.Items.Add(g_VarStruct.VarSettings[indexTable[index]].VariableName);
                    index++;
                }
                else
                {
                    break;
                }
            }
            comboBoxSeries.SelectedIndex = 0;
        }

        /// <summary>
        /// GetTabMode never returns NONE, so the two cases cover every call.
        /// </summary>
        private void CopyButton()
        {
            switch (GetTabMode())
            {
                case TabMode.PICTURE:
                    CopyPicture();
                    break;
                case TabMode.DATA:
                    CopyData();
                    break;
            }
        }

        private void SaveButton()
        {
            switch (GetTabMode())
            {
                case TabMode.PICTURE:
                    SavePicture();
                    break;
                case TabMode.DATA:
                    SaveData();
                    break;
            }
        }

        private void SendButton()
        {
            switch (GetTabMode())
            {
                case TabMode.PICTURE:
                    SendPicture();
                    break;
                case TabMode.DATA:
                    SendData();
                    break;
            }
        }

        private void CloseButton()
        {
            Close();
        }

        /// <summary>
        /// Bitmaps go through the managed Clipboard. Metafiles go through ClipboardMetafileHelper
        /// with this form's window handle.
        /// </summary>
        private void CopyPicture()
        {
            PictureParams bmpParams = GetPictureParams();
            switch (GetPictureFormat())
            {
                case PictureFormat.BITMAP:
                    Bitmap bmp = SaveToBitmap(bmpParams);
                    Clipboard.SetImage(bmp);
                    break;
                case PictureFormat.METAFILE:
                    Metafile wmf = SaveToMetafile(bmpParams);
                    ClipboardMetafileHelper.PutEnhMetafileOnClipboard(this.Handle, wmf);
                    break;
                default:
                    Bitmap bmp_d = SaveToBitmap(bmpParams);
                    Clipboard.SetImage(bmp_d);
                    break;
            }
        }

        /// <summary>
        /// Builds the chosen format as a string and puts it on the clipboard. Clipboard.SetText
        /// throws on an empty string, so an empty result, as with the spreadsheet or NONE formats,
        /// puts a line break there instead.
        /// </summary>
        private void CopyData()
        {
            string Str = "";
            // Refills the shared Params field rather than a local copy.
            Params = GetSaveDataParams();
            switch (GetDataFormat())
            {
                case DataFormat.TEXT:
                    // DoEvents lets the wait cursor appear before the blocking build starts.
                    Application.UseWaitCursor = true;
                    Application.DoEvents();
                    SaveText(out Str, logSystem.GetCollData(), g_VarStruct, Params);
                    break;
                case DataFormat.XML:
                    Application.UseWaitCursor = true;
                    Application.DoEvents();
                    SaveXML(out Str, logSystem.GetCollData(), g_VarStruct, Params);
                    break;
                case DataFormat.HTML:
                    Application.UseWaitCursor = true;
                    Application.DoEvents();
                    SaveHTML(out Str, logSystem.GetCollData(), g_VarStruct, Params);
                    break;
                case DataFormat.NONE:
                    break;
            }
            if(Str != "")
                Clipboard.SetText(Str);
            else
                Clipboard.SetText(Environment.NewLine);

            // Cleared after the clipboard write on every branch, including those that never set
            // it.
            Application.UseWaitCursor = false;
        }

        /// <summary>
        /// Fills and returns the shared bmpParams instance, so every caller receives the same
        /// object. Colour rows map to pixel formats in the same order SetColor uses, and an unknown
        /// row gives Canonical.
        /// </summary>
        private PictureParams GetPictureParams()
        {
            bmpParams.width = (int)numericUpDownWidth.Value;
            bmpParams.height = (int)numericUpDownHeight.Value;
            bmpParams.fMonochrome = checkBoxMonochrome.Checked;
            bmpParams.fEnhanced = checkBoxEnhanced.Checked;
            switch (comboBoxColor.SelectedIndex)
            {
                case 0:
                    bmpParams.pixelFormat = PixelFormat.Canonical;
                    break;
                case 1:
                    bmpParams.pixelFormat = PixelFormat.Format1bppIndexed;
                    break;
                case 2:
                    bmpParams.pixelFormat = PixelFormat.Format4bppIndexed;
                    break;
                case 3:
                    bmpParams.pixelFormat = PixelFormat.Format8bppIndexed;
                    break;
                case 4:
                    bmpParams.pixelFormat = PixelFormat.Format16bppRgb555;
                    break;
                case 5:
                    bmpParams.pixelFormat = PixelFormat.Format16bppRgb565;
                    break;
                case 6:
                    bmpParams.pixelFormat = PixelFormat.Format24bppRgb;
                    break;
                case 7:
                    bmpParams.pixelFormat = PixelFormat.Format32bppArgb;
                    break;
                default:
                    bmpParams.pixelFormat = PixelFormat.Canonical;
                    break;
            }
            return bmpParams;
        }

        /// <summary>
        /// Renders the chart at the requested size, then either reduces it to 8-bit grey scale or
        /// converts it to the chosen depth. Canonical and any unlisted format return the rendering
        /// as is.
        /// </summary>
        private Bitmap SaveToBitmap(PictureParams bmpParams)
        {
            Bitmap bmp;
            chart.DrawToBitmap(bmpParams.width, bmpParams.height, out bmp);
            if (bmpParams.fMonochrome)
            {
                // 8bit GS
                bmp = bmpConverter.Get8BppBitmapGS(bmp);
            }
            else
            {
                chart.DrawToBitmap(bmpParams.width, bmpParams.height, out bmp);

                switch (bmpParams.pixelFormat)
                {
                    case PixelFormat.Format1bppIndexed:
                        bmp = bmpConverter.Get1BppBitmap(bmp);
                        break;
                    case PixelFormat.Format4bppIndexed:
                        bmp = bmpConverter.Get4BppBitmap(bmp);
                        break;
                    case PixelFormat.Format8bppIndexed:
                        bmp = bmpConverter.Get8BppBitmap(bmp);
                        break;
                    case PixelFormat.Format16bppRgb555:
                        bmp = bmpConverter.Get15BppBitmap(bmp);
                        break;
                    case PixelFormat.Format16bppRgb565:
                        bmp = bmpConverter.Get16BppBitmap(bmp);
                        break;
                    case PixelFormat.Format24bppRgb:
                        bmp = bmpConverter.Get24BppBitmap(bmp);
                        break;
                    case PixelFormat.Format32bppArgb:
                        bmp = bmpConverter.Get32BppBitmap(bmp);
                        break;
                }
            }
            return bmp;
        }

        /// <summary>
        /// EmfPlusDual stores both GDI+ and plain GDI records, so readers without GDI+ still see
        /// the picture; EmfOnly stores GDI records alone.
        /// </summary>
        private Metafile SaveToMetafile(PictureParams wmfParams)
        {
            Metafile wmf;
            EmfType emfType = (wmfParams.fEnhanced) ? EmfType.EmfPlusDual : EmfType.EmfOnly;
            chart.DrawToMetafile(wmfParams.width, wmfParams.height, emfType, out wmf);
            return wmf;
        }

        /// <summary>
        /// The file name is asked for first, and the chart is rendered only if the user confirms.
        /// The filter's extension becomes the suggested file extension.
        /// </summary>
        private void SavePicture()
        {
            string filter;
            string FileName;

            switch (GetPictureFormat())
            {
                case PictureFormat.BITMAP:
                    filter = "Bitmaps (*.bmp)|*.bmp";
                    if (ShowSaveDialog(filter, out FileName))
                    {
                        Bitmap bmp = SaveToBitmap(GetPictureParams());
                        bmp.Save(FileName, ImageFormat.Bmp);
                        bmp.Dispose();
                    }
                    break;
                case PictureFormat.METAFILE:
                    filter = "Enhanced/Enhanced+ Windows Metafiles (*.emf)|*.emf";
                    if (ShowSaveDialog(filter, out FileName))
                    {
                        SaveEmfToFile(FileName);
                    }
                    break;
            }
        }

        /// <summary>
        /// GetHenhmetafile hands the native handle over and leaves the Metafile object unusable, so
        /// the handle must be freed with DeleteEnhMetaFile. CopyEnhMetaFile writes the metafile to
        /// disk and returns a second handle, which is freed too.
        /// </summary>
        private void SaveEmfToFile(string fileName, PictureParams emfParams)
        {
            Metafile wmf = SaveToMetafile(emfParams);

            IntPtr hEmf = wmf.GetHenhmetafile();
            IntPtr hFile = CopyEnhMetaFile(hEmf, fileName);
            DeleteEnhMetaFile(hFile);
            DeleteEnhMetaFile(hEmf);
            wmf.Dispose();
        }

        /// <summary>
        /// Uses the current control settings for size and enhancement.
        /// </summary>
        private void SaveEmfToFile(string fileName)
        {
            SaveEmfToFile(fileName, GetPictureParams());
        }

        /// <summary>
        /// Takes the controls' settings but overrides enhancement, width and height: EmfPlusDual
        /// sets fEnhanced, and any other EmfType clears it. Because bmpParams is shared, these
        /// overrides stay in it until the next GetPictureParams call replaces them.
        /// </summary>
        public void SaveEmfToFile(string fileName, EmfType emfType, int width, int height)
        {
            PictureParams emfParams = GetPictureParams();
            emfParams.fEnhanced = (emfType == EmfType.EmfPlusDual);
            emfParams.width = width;
            emfParams.height = height;
            SaveEmfToFile(fileName, emfParams);
        }

        /// <summary>
        /// GDI imports used to copy a metafile handle to a file and to free metafile handles.
        /// </summary>
        [DllImport("gdi32.dll")]
        static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, string lpszFile);

        [DllImport("gdi32.dll")]
        static extern bool DeleteEnhMetaFile(IntPtr hemf);

        /// <summary>
        /// StreamWriter writes with UTF-8 and replaces any existing file. Any IOException, a
        /// sharing violation for example, is shown in a message box and not rethrown; other
        /// exceptions propagate to the caller.
        /// </summary>
        private void SaveToTextFile(String FileName, String str)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(FileName))
                {
                    writer.Write(str);
                }
            }
            catch (IOException)
            {
                MessageBox.Show("The file '" + FileName + "' is used by another process.");
            }
        }

        /// <summary>
        /// The extension is the text after the filter's last '.', e.g. "XML files (*.xml)|*.xml"
        /// gives "xml"; for the two-pattern HTML filter the last pattern wins, giving "html". The
        /// previously chosen name is re-extended so the suggestion follows the format, and
        /// Path.ChangeExtension returns an empty name unchanged on first use. FileName is empty
        /// when the user cancels.
        /// </summary>
        private bool ShowSaveDialog(string filter, out string FileName)
        {
            FileName = "";
            String ext = filter.Substring(filter.LastIndexOf('.') + 1);
            saveExportDialog.Filter = filter;
            saveExportDialog.FileName = Path.ChangeExtension(saveExportDialog.FileName, ext);
            if (saveExportDialog.ShowDialog() == DialogResult.OK)
            {
                FileName = saveExportDialog.FileName;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Each format builds a filter, asks for a file, then builds and writes the content only if
        /// the user confirms. The wait cursor is reset once at the end, whichever branch ran.
        /// </summary>
        private void SaveData()
        {
            SaveParams Params;
            String str="";
            String FileName="";
            String filter = "";

            Params = GetSaveDataParams();
            switch (GetDataFormat())
            {
                case DataFormat.TEXT:
                    // The filter names the delimiter, e.g. "Comma delimited text file
                    // (*.txt)|*.txt".
                    filter = Params.DelimiterName + " delimited text file (*.txt)|*.txt";
                    if (ShowSaveDialog(filter, out FileName))
                    {
                        Application.UseWaitCursor = true;
                        Application.DoEvents();
                        SaveText(out str, logSystem.GetCollData(), g_VarStruct, Params);
                        SaveToTextFile(FileName, str);
                    }
                    break;
                case DataFormat.XML:
                    filter = "XML files (*.xml)|*.xml";
                    if (ShowSaveDialog(filter, out FileName))
                    {
                        Application.UseWaitCursor = true;
                        Application.DoEvents();
                        SaveXML(out str, logSystem.GetCollData(), g_VarStruct, Params);
                        SaveToTextFile(saveExportDialog.FileName, str);
                    }
                    break;
                case DataFormat.HTML:
                    filter = "HTML files (*.htm)|*.htm|HTML files (*.html)|*.html";
                    if (ShowSaveDialog(filter, out FileName))
                    {
                        Application.UseWaitCursor = true;
                        Application.DoEvents();
                        SaveHTML(out str, logSystem.GetCollData(), g_VarStruct, Params);
                        SaveToTextFile(saveExportDialog.FileName, str);
                    }
                    break;
                case DataFormat.EXCEL:
                    filter = "EXCEL files (*.xls)|*.xls";
                    if (ShowSaveDialog(filter, out FileName))
                    {
                        Application.UseWaitCursor = true;
                        Application.DoEvents();
                        // The workbook writer saves the file itself, so no text write follows.
                        SaveEXCEL(out str, logSystem.GetCollData(), g_VarStruct, Params, saveExportDialog.FileName);
                    }
                    break;
                case DataFormat.NONE:
                    break;
            }
            Application.UseWaitCursor = false;
        }

        /// <summary>
        /// Returns the delimiter as a string. With Custom chosen and an empty box (char 0), it
        /// falls back to a single space.
        /// </summary>
        private string GetDelimiter(SaveParams Params)
        {
            string delimiter = "";
            delimiter = Params.Delimiter.ToString();
            if (comboBoxDelimiter.SelectedIndex == (comboBoxDelimiter.Items.Count - 1))
            {
                if (Params.Delimiter == (char)0) delimiter = " ";
                else delimiter = Params.Delimiter.ToString();
            }
            return delimiter;
        }

        /// <summary>
        /// True only for text that parses as a decimal but not as a long, under the current
        /// culture. With '.' as the decimal separator, "3.5" gives true, while "42" and "abc" give
        /// false.
        /// </summary>
        private bool IsDecimal(string val)
        {
            decimal val1 = new decimal();
            long val2 = 0;
            if (long.TryParse(val, out val2)) return false;
            if (decimal.TryParse(val, out val1)) return true;
            return false;
        }

        /// <summary>
        /// Builds delimited text in the shared StringBuilder: an optional header line, then one
        /// line per row of collData.dt. Each line is an optional row number, then each exported
        /// series' cell; when the X axis is ADDITIONAL, each cell is preceded by its X value and a
        /// delimiter. Example with a comma, index and header on, no quote and a normal axis, series
        /// A and B: "Index,A,B" then "\r\n0,1.2,3.4".
        /// </summary>
        private void SaveText(out String str, CollectedData collData, ConfigData g_VarStruct, SaveParams Params)
        {
            string tr = ""; 
            string q = "";

            str="";
            // sb is a field reused across calls, so it is emptied first.
            sb.Remove(0, sb.Length);

            String quote="";
            if (Params.Quote != (char)0)
                quote = Params.Quote.ToString();
            // Resolved once, so every separator in the output uses the same string.
            string del = GetDelimiter(Params);
            int[] stContColumn = null;
            // Maps a variable index to its position in dt's columns; cells are read at that
            // position + 1.
            g_VarStruct.GetAuxIndexTable(ref stContColumn);

            //fill header 
            if (Params.Header && (Params.indexes.Length != 0))
            {
                // The "Index" cell and its delimiter come first, so the series names that follow
                // line up with the row numbers.
                if (Params.pointIndex)
                {
                    str = quote + "Index" + quote + del;
                }

                for (int i = 0; i < Params.indexes.Length; i++)
                {
                    if (i == 0)
                    {
                        tr = "";
                    }
                    else
                    {
                        tr = del;
                    }
                    // With an ADDITIONAL X axis, every series gets its own X column before its
                    // name, e.g. "X,A,X,B".
                    if (g_VarStruct.ChartSettingsStruct.AxisX_Type == enumAxisXUnits.ADDITIONAL)
                        q = quote + "X" + quote + del;
                    str = str + tr + q + quote + g_VarStruct.VarSettings[Params.indexes[i]].VariableName + quote;
                }
                sb.Append(str);
            }

            for (int i = 0; i < collData.dt.Rows.Count; i++)
            {
                // The line break goes before each row, except the first row when there is no
                // header, so the text never ends with a line break.
                if (!Params.Header && i == 0)
                {
                    tr = "";
                }
                else
                {
                    tr = "\r\n";
                }

                if (Params.pointIndex)
                {
                    sb.AppendFormat(tr);
                    sb.AppendFormat(i.ToString());
                }
                else
                {
                    sb.AppendFormat(tr);
                }
                if (Params.pointIndex)
                {
                    sb.Append(del);
                }

                // k indexes the export list, while j is the variable index used to find the
                // column.
                for (int k = 0; k < Params.indexes.Length; k++)
                {
                    int j = Params.indexes[k];
                    int n = stContColumn[j] + 1;
                    String cell = collData.dt.Rows[i][n].ToString();
                    if (k != 0)
                        sb.Append(del);
                    // The X value is written only for a non-empty cell, but the delimiter after it
                    // always is. Each series therefore keeps its two slots, e.g. ",5,1.2" for a
                    // value and ",," for an empty cell.
                    if (cell != "" && g_VarStruct.ChartSettingsStruct.AxisX_Type == enumAxisXUnits.ADDITIONAL)
                        sb.AppendFormat(collData.dtX[i].ToString());
                    if (g_VarStruct.ChartSettingsStruct.AxisX_Type == enumAxisXUnits.ADDITIONAL)
                        sb.Append(del);
                    if (cell != "")
                        sb.Append(cell);
                }
            }
            str = sb.ToString();
        }

        /// <summary>
        /// Builds a &lt;chart&gt; root with one &lt;series title color&gt; per exported series.
        /// Each series holds a &lt;points count&gt; element with one &lt;point X Y&gt; per
        /// non-empty cell of its column. Nodes are reached by position: document child 1 is
        /// &lt;chart&gt; because the XML declaration is child 0, and each series is child i of
        /// &lt;chart&gt;.
        /// </summary>
        private void SaveXML(out String str, CollectedData collData, ConfigData g_VarStruct, SaveParams Params)
        {
            str="";

            int j;
            int n;
            int[] stContColumn = null;
            int pointsCount = 0;
            g_VarStruct.GetAuxIndexTable(ref stContColumn);
            ColorConverter converter = new ColorConverter();

            XmlDocument doc = new XmlDocument();
            XmlNode docNode = doc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
            doc.AppendChild(docNode);
            doc.AppendChild(doc.CreateElement("", "chart", ""));

            for (int i = 0; i < Params.indexes.Length; i++)
            {
                doc.ChildNodes[1].AppendChild(doc.CreateElement("", "series", ""));
                doc.ChildNodes[1].ChildNodes[i].Attributes.Append(doc.CreateAttribute("title"));
                doc.ChildNodes[1].ChildNodes[i].Attributes[0].Value = g_VarStruct.VarSettings[Params.indexes[i]].VariableName;
                doc.ChildNodes[1].ChildNodes[i].Attributes.Append(doc.CreateAttribute("color"));
                // VarSettings stores colours as strings, which ColorConverter parses into a Color,
                // e.g. a known colour name.
                Color color = (Color)converter.ConvertFromString(g_VarStruct.VarSettings[Params.indexes[i]].Color);
                string strColor = "";
                // Each channel becomes two uppercase hex digits, and alpha is dropped; e.g. R 255,
                // G 10, B 0 gives #FF0A00.
                strColor = "#" + color.R.ToString("X").PadLeft(2, '0') + color.G.ToString("X").PadLeft(2, '0') + color.B.ToString("X").PadLeft(2, '0');
                doc.ChildNodes[1].ChildNodes[i].Attributes[1].Value = strColor;
                doc.ChildNodes[1].ChildNodes[i].AppendChild(doc.CreateElement("", "points", ""));
                doc.ChildNodes[1].ChildNodes[i].ChildNodes[0].Attributes.Append(doc.CreateAttribute("count"));

                j = Params.indexes[i];
                n = stContColumn[j] + 1;
                // pointsCount indexes the points written so far, because skipped empty cells make
                // it lag behind the row index k.
                pointsCount = 0;
                for (int k = 0; k < collData.dt.Rows.Count; k++)
                {
                    String cell = collData.dt.Rows[k][n].ToString();
                    if (cell == "")
                        continue;
                    doc.ChildNodes[1].ChildNodes[i].ChildNodes[0].AppendChild(doc.CreateElement("", "point", ""));
                    doc.ChildNodes[1].ChildNodes[i].ChildNodes[0].ChildNodes[pointsCount].Attributes.Append(doc.CreateAttribute("X"));
                    // X comes from dtX at the same row index, so dtX needs an entry for every row
                    // of dt.
                    doc.ChildNodes[1].ChildNodes[i].ChildNodes[0].ChildNodes[pointsCount].Attributes[0].Value = collData.dtX[k].ToString();
                    doc.ChildNodes[1].ChildNodes[i].ChildNodes[0].ChildNodes[pointsCount].Attributes.Append(doc.CreateAttribute("Y"));
                    doc.ChildNodes[1].ChildNodes[i].ChildNodes[0].ChildNodes[pointsCount].Attributes[1].Value = cell;
                    pointsCount++;
                }
                // The count is set after the loop, when the number of non-skipped cells is known.
                doc.ChildNodes[1].ChildNodes[i].ChildNodes[0].Attributes[0].Value = pointsCount.ToString();
            }

            str = doc.OuterXml;
        }

        /// <summary>
        /// Builds a bordered table whose first row holds "X" and the series names, followed by one
        /// row per data row with its X value and each series' cell. Empty cells still produce an
        /// empty cell element. The table is the document's only node, so the output carries no XML
        /// declaration, and InnerText escapes markup characters in names and values.
        /// </summary>
        private void SaveHTML(out String str, CollectedData collData, ConfigData g_VarStruct, SaveParams Params)
        {
            str="";
            XmlDocument doc;

            int[] stContColumn = null;
            g_VarStruct.GetAuxIndexTable(ref stContColumn);

            doc = new XmlDocument();

            // set headers names 
            doc.AppendChild(doc.CreateElement("", "table", ""));
            doc.ChildNodes[0].Attributes.Append(doc.CreateAttribute("border"));
            doc.ChildNodes[0].Attributes[0].Value = "1";
            doc.ChildNodes[0].AppendChild(doc.CreateElement("", "tr", ""));
            doc.ChildNodes[0].ChildNodes[0].AppendChild(doc.CreateElement("", "td", ""));
            // The header row is child 0 of the table, so data row i is child i + 1.
            doc.ChildNodes[0].ChildNodes[0].ChildNodes[0].InnerText = "X";

            for (int j = 0; j < Params.indexes.Length; j++)
            {
                int k = Params.indexes[j];
                int n = stContColumn[k] + 1;
                doc.ChildNodes[0].ChildNodes[0].AppendChild(doc.CreateElement("", "td", ""));
                doc.ChildNodes[0].ChildNodes[0].ChildNodes[j + 1].InnerText = g_VarStruct.VarSettings[Params.indexes[j]].VariableName;
            }

            for (int i = 0; i < collData.dt.Rows.Count; i++)
            {
                doc.ChildNodes[0].AppendChild(doc.CreateElement("", "tr", ""));
                doc.ChildNodes[0].ChildNodes[i + 1].AppendChild(doc.CreateElement("", "td", ""));
                doc.ChildNodes[0].ChildNodes[i + 1].ChildNodes[0].InnerText = collData.dtX[i].ToString();

                for (int j = 0; j < Params.indexes.Length; j++)
                {
                    int k = Params.indexes[j];
                    int n = stContColumn[k] + 1;
                    doc.ChildNodes[0].ChildNodes[i + 1].AppendChild(doc.CreateElement("", "td", ""));
                    doc.ChildNodes[0].ChildNodes[i + 1].ChildNodes[j + 1].InnerText = collData.dt.Rows[i][n].ToString();
                }
            }
            str = doc.OuterXml;
        }

        /// <summary>
        /// Fills a 2-D array shaped like the sheet and writes it to the active sheet in one
        /// SetRange call, then replaces any existing file and saves. str stays null if the
        /// spreadsheet instance is missing or the save fails, and becomes empty only on success;
        /// SendData relies on this to skip mailing. The using block disposes the wrapper on every
        /// return path.
        /// </summary>
        private void SaveEXCEL(out String str, CollectedData collData, ConfigData g_VarStruct, SaveParams Params, String FileName)
        {
            str=null; // stays null unless the workbook is saved

            int[] stContColumn = null;
            g_VarStruct.GetAuxIndexTable(ref stContColumn);

            int i;
            using (ExcelWrapper wrap = new ExcelWrapper())
            {
                if (!wrap.IsExcelActive())
                {
                    MessageBox.Show("Can't create Excel instance. Save terminated!", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                object wrkbooks = wrap.GetWorkBooks();
                object wrkbook = wrap.AddWorkBook(wrkbooks);
                object activesheet = wrap.GetActiveSheet(wrkbook);
                int numOfColumns = collData.dt.Columns.Count;
                // One extra row for the header line.
                int numOfRows = collData.dtX.Count + 1;
                object[,] wrapArray = new object[numOfRows, numOfColumns];
                wrapArray[0, 0] = "X";
                for (int j = 0; j < Params.indexes.Length; j++)
                {
                    wrapArray[0, j + 1] = g_VarStruct.VarSettings[Params.indexes[j]].VariableName;
                }
                int k;
                int n=0;
                for (i = 0; i < collData.dt.Rows.Count; i++)
                {
                    // Column 0 holds the X value, and series values go to their dt column
                    // (stContColumn + 1), so the sheet mirrors dt's layout. A single exported
                    // series is always placed in column 1, next to X.
                    wrapArray[i + 1, 0] = collData.dtX[i];
                    for (int j = 0; j <Params.indexes.Length ; j++)
                    {
                        k = Params.indexes[j];
                        n = stContColumn[k] + 1;
                        string cell = collData.dt.Rows[i][n].ToString();
                        if (Params.indexes.Length == 1)
                            n = 1;
                        // Values with a fractional part are stored as doubles so the sheet treats
                        // them as numbers; all other cells, whole numbers included, are stored as
                        // strings.
                        if (IsDecimal(cell))
                            wrapArray[i + 1, n] = Convert.ToDouble(cell);
                        else
                            wrapArray[i + 1, n] = cell;
                    }
                }
                wrap.SetRange(activesheet, numOfRows, numOfColumns, wrapArray);
                try
                {
                    // Any existing file is deleted before SaveAs. An IOException here, such as a
                    // file held open elsewhere, closes the workbook unsaved.
                    if (File.Exists(FileName))
                        File.Delete(FileName);
                    wrap.SaveAs(wrkbook, FileName);
                    wrap.Close(wrkbook);
                    // An empty string marks success for SendData's null check.
                    str="";
                }
                catch (IOException)
                {
                    MessageBox.Show("The file '" + FileName + "' is used by another process.");
                    wrap.CloseWithOutSave(wrkbook);
                    return;
                }
                catch(Exception ex)
                {
                    MessageBox.Show("Can't save the file '" + FileName + "': " + ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    wrap.CloseWithOutSave(wrkbook);
                    return;
                }
            }
        }

        /// <summary>
        /// Writes the picture as "Chart.bmp" or "Chart.emf" into the current user's folder, then
        /// passes that path to the e-mail helper. The metafile branch repeats SaveEmfToFile's
        /// handle steps. GetPictureFormat returns only these two formats, so the file name always
        /// gets an extension.
        /// </summary>
        private void SendPicture()
        {
            string FileName;
            PictureParams bmpParams = GetPictureParams();
            FileName = PersistantData.GetCurrentUserPath() + "Chart.";
            switch (GetPictureFormat())
            {
                case PictureFormat.BITMAP:
                    Bitmap bmp = SaveToBitmap(bmpParams);
                    FileName = FileName + "bmp";
                    bmp.Save(FileName, ImageFormat.Bmp);
                    bmp.Dispose();
                    break;
                case PictureFormat.METAFILE:
                    Metafile wmf = SaveToMetafile(bmpParams);
                    FileName = FileName + "emf";
                    IntPtr hEmf = wmf.GetHenhmetafile();
                    IntPtr hFile = CopyEnhMetaFile(hEmf, FileName);
                    DeleteEnhMetaFile(hFile);
                    DeleteEnhMetaFile(hEmf);
                    wmf.Dispose();
                    break;
            }
            SendMail(FileName);
        }

        /// <summary>
        /// Builds the chosen data format, writes it to "Chart" plus the matching extension in the
        /// user's folder, and mails the file. The text formats always leave Str non-null; only a
        /// failed spreadsheet save leaves it null and skips the mail.
        /// </summary>
        private void SendData()
        {
            string Str = "";
            String FileName;
            SaveParams Params;
            FileName = PersistantData.GetCurrentUserPath();
            Params = GetSaveDataParams();
            
            switch (GetDataFormat())
            {
                case DataFormat.TEXT:
                    Application.UseWaitCursor = true;
                    Application.DoEvents();
                    SaveText(out Str, logSystem.GetCollData(), g_VarStruct, Params);
                    FileName = FileName + "Chart.txt";
                    SaveToTextFile(FileName, Str);
                    break;
                case DataFormat.XML:
                    Application.UseWaitCursor = true;
                    Application.DoEvents();
                    SaveXML(out Str, logSystem.GetCollData(), g_VarStruct, Params);
                    FileName = FileName + "Chart.xml";
                    SaveToTextFile(FileName, Str);
                    break;
                case DataFormat.HTML:
                    Application.UseWaitCursor = true;
                    Application.DoEvents();
                    SaveHTML(out Str, logSystem.GetCollData(), g_VarStruct, Params);
                    FileName = FileName + "Chart.html";
                    SaveToTextFile(FileName, Str);
                    break;
                case DataFormat.EXCEL:
                    Application.UseWaitCursor = true;
                    Application.DoEvents();
                    // The workbook writer creates the file itself from this path.
                    FileName = FileName + "Chart.xls";
                    SaveEXCEL(out Str, logSystem.GetCollData(), g_VarStruct, Params, FileName);
                    break;
                case DataFormat.NONE:
                    break;
            }
            if (Str != null)
                SendMail(FileName);
            Application.UseWaitCursor = false;
        }

        /// <summary>
        /// Sends the file with a fixed subject and a single-space body.
        /// </summary>
        private void SendMail(string path)
        {
            EmailController.SendMail(path, "Collected Data by USB2IIC GUI", " ");
        }

        /// <summary>
        /// Reads the data options into the shared Params and returns it. Quote and delimiter
        /// default to (char)0 when their boxes are empty. A chosen series gives a one-element array
        /// looked up by name. "(all)" gives one index per listed name in list order, growing the
        /// array one slot at a time; e.g. items "(all)", "A", "B" give the indexes of A, then B.
        /// </summary>
        private SaveParams GetSaveDataParams()
        {
            Params.pointIndex = checkBoxPointIndex.Checked;
            Params.Header = checkBoxHeader.Checked;

            char quote = (char)(0);
            Params.Quote = quote;

            if (textBox2.Text != "")
            {
                quote = Convert.ToChar(textBox2.Text);
                Params.Quote = quote;
            }
            Params.DelimiterName = comboBoxDelimiter.Text;
            char delimiter = (char)(0);
            switch (comboBoxDelimiter.SelectedIndex)
            {
                case 0: delimiter = ' '; break;
                case 1: delimiter = '\t'; break;
                case 2: delimiter = ','; break;
                case 3: delimiter = ':'; break;
                // Custom uses the box's single character; Convert.ToChar needs exactly one
                // character.
                case 4: if (textBox1.Text != "") delimiter = Convert.ToChar(textBox1.Text); break;
                default: delimiter = (char)(0); break;
            }
            Params.Delimiter = delimiter;
            int[] indexTable = null;

            g_VarStruct.GetIndexTable(ref indexTable);
            // Item 0 is the "(all)" entry that InitSeriesData always adds first.
            if (comboBoxSeries.SelectedIndex !=0)
            {
                Array.Resize(ref Params.indexes, 1);
                Params.indexes[Params.indexes.Length - 1] = g_VarStruct.GetIndexByName(comboBoxSeries.Items[comboBoxSeries.SelectedIndex].ToString());
            }
            else
            {
                Array.Resize(ref Params.indexes, 0);
                for (int i = 1; i < comboBoxSeries.Items.Count; i++)
                {
                    Array.Resize(ref Params.indexes, i);
                    Params.indexes[Params.indexes.Length - 1] = g_VarStruct.GetIndexByName(comboBoxSeries.Items[i].ToString());
                }
            }
            return Params;
        }

        /// <summary>
        /// NONE is returned only when no radio button is checked.
        /// </summary>
        private ExportDialog.DataFormat GetDataFormat()
        {
            if (radioButtonText.Checked) return DataFormat.TEXT;
            else if (radioButtonXML.Checked) return DataFormat.XML;
            else if (radioButtonHTMLTable.Checked) return DataFormat.HTML;
            else if (radioButtonExcel.Checked) return DataFormat.EXCEL;
            else return DataFormat.NONE;
        }

        #endregion

        #region Enums
        private enum edMode
        {
            SAVE,
            COPY,
            SEND,
            CLOSE,
            NONE
        }
        
        /// <summary>
        /// The values match listBoxFormat's item indexes.
        /// </summary>
        public enum PictureFormat
        {
            BITMAP=0,
            METAFILE=1
        }
        
        public enum DataFormat
        {
            TEXT,
            XML,
            HTML,
            EXCEL,
            NONE
        }

        /// <summary>
        /// PICTURE and DATA match top tab positions 0 and 1.
        /// </summary>
        public enum TabMode
        {
            PICTURE,
            DATA,
            NONE
        }
        #endregion

    #endregion

        /// <summary>
        /// Chart width divided by height, set by SetWidthHeight and used by the aspect-ratio lock;
        /// e.g. 900x600 gives 1.5.
        /// </summary>
        double ration = 0.0;
        /// <summary>
        /// Shared by every data export and refilled by GetSaveDataParams each time.
        /// </summary>
        ExportDialog.SaveParams Params = new ExportDialog.SaveParams();
        /// <summary>
        /// Shared by every picture export and refilled by GetPictureParams each time.
        /// </summary>
        ExportDialog.PictureParams bmpParams = new ExportDialog.PictureParams();
        /// <summary>
        /// Reused buffer for SaveText, emptied at the start of each call, with room for 5000
        /// characters before it grows.
        /// </summary>
        StringBuilder sb = new StringBuilder(5000);

    }
    #endregion
}
