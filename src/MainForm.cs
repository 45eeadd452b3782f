/*
 * Watches one source folder for newly created screenshot files and re-encodes each matching file
 * as PNG or JPEG into a separate destination folder. Each output keeps the source name or takes a
 * name from the file's last write time. The Monitoring button starts and stops a FileSystemWatcher
 * whose Created events are delivered on the form's thread, so fsWatcher_Changed, ImageConvertExec
 * and logger can read and write the controls directly. Sources of converted files are queued in
 * deleteList and, if that option is chosen, deleted only when monitoring stops or the form closes.
 * Settings are read from an XML file on load and written back on close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Xml.Serialization;
using System.Threading;

namespace AutomaticScreenshotoConverter
{
    /// <summary>
    /// Monitoring state lives in fsWatcher and isMonitoring, which are set together on start and
    /// cleared together on stop; the per-session fields beforeFilePath and deleteList are reset at
    /// each start.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {

        #region 定数 フィールド

        #region 実行オプション
        /// <summary>
        /// Non-null only while monitoring; it is created at start and disposed and nulled at stop
        /// or close.
        /// </summary>
        private FileSystemWatcher fsWatcher;
        /// <summary>
        /// True between a successful start and the next stop; it decides whether the Monitoring
        /// button starts or stops and whether closing must stop first.
        /// </summary>
        private bool isMonitoring;
        /// <summary>
        /// JPEG encoder looked up once in the constructor; it stays null if no installed encoder
        /// reports the image/jpeg MIME type, and then every JPEG conversion is abandoned with an
        /// internal error log.
        /// </summary>
        private ImageCodecInfo jpegInfo;

        #endregion

        #region LogPlaneのログ内容保存用
        /// <summary>
        /// Full path of the last Created event handled, used to drop a second event for the same
        /// path that arrives right after the first; only one path is remembered, so a sequence A,
        /// B, A processes A twice.
        /// </summary>
        private string beforeFilePath       = "";

        #endregion

        #region DeleteSourceFileの削除フィアル設定用
        /// <summary>
        /// Source paths whose output was written; consumed by DeleteSourceFiles at stop and cleared
        /// at the next start.
        /// </summary>
        private List<string> deleteList = new List<string>();
        #endregion

        #region ConfigPlaneの内容保存用
        // コンフィグファイルのパスを、実行フォルダに格納する
        private readonly string configFilePath = System.IO.Path.Combine( System.Environment.CurrentDirectory, "config.xml" );
        #endregion
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// These controls are read directly by the conversion code at each event, and they are
        /// disabled while monitoring so the settings cannot change mid-session.
        /// </summary>
        private System.Windows.Forms.Label label_SorceForder;
        private System.Windows.Forms.TextBox textBox_SourceFolder;
        private System.Windows.Forms.Button button_SourceFolderBrows;
        private System.Windows.Forms.Button button_DestFolderBrows;
        private System.Windows.Forms.TextBox textBox_DestFolder;
        private System.Windows.Forms.Label label_DestFolder;
        private System.Windows.Forms.Label label_ConvertFormat;
        private System.Windows.Forms.RadioButton radio_Convert_PNG;
        private System.Windows.Forms.RadioButton radio_Convert_JPEG;
        private System.Windows.Forms.RadioButton radio_Source_BMP;
        private System.Windows.Forms.RadioButton radio_Source_PNG;
        private System.Windows.Forms.RadioButton radio_Source_JPEG;
        private System.Windows.Forms.Label label_SourceFormat;
        private System.Windows.Forms.Panel panel_SourceFormat;
        private System.Windows.Forms.Panel panel_ConvertFormat;
        private System.Windows.Forms.Label label_Log;
        private System.Windows.Forms.TextBox textBox_Log;
        private System.Windows.Forms.Button button_Monitoring;
        private System.Windows.Forms.Label label_JpegQuality;
        private System.Windows.Forms.NumericUpDown numeric_JpegQuality;
        private System.Windows.Forms.Button button_ClearLog;
        private System.Windows.Forms.Panel panel_FileName;
        private System.Windows.Forms.RadioButton radio_Name_Keep;
        private System.Windows.Forms.RadioButton radio_Name_DateTime;
        private System.Windows.Forms.Label label_FileName;
        private System.Windows.Forms.CheckBox check_DeleteSource;
        private System.Windows.Forms.Button button_info;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container is released here, and only when called through Dispose
            // rather than from a finalizer.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.label_SorceForder = new System.Windows.Forms.Label();
            this.textBox_SourceFolder = new System.Windows.Forms.TextBox();
            this.button_SourceFolderBrows = new System.Windows.Forms.Button();
            this.button_DestFolderBrows = new System.Windows.Forms.Button();
            this.textBox_DestFolder = new System.Windows.Forms.TextBox();
            this.label_DestFolder = new System.Windows.Forms.Label();
            this.label_ConvertFormat = new System.Windows.Forms.Label();
            this.radio_Convert_PNG = new System.Windows.Forms.RadioButton();
            this.radio_Convert_JPEG = new System.Windows.Forms.RadioButton();
            this.radio_Source_BMP = new System.Windows.Forms.RadioButton();
            this.radio_Source_PNG = new System.Windows.Forms.RadioButton();
            this.radio_Source_JPEG = new System.Windows.Forms.RadioButton();
            this.label_SourceFormat = new System.Windows.Forms.Label();
            this.panel_SourceFormat = new System.Windows.Forms.Panel();
            this.panel_ConvertFormat = new System.Windows.Forms.Panel();
            this.label_Log = new System.Windows.Forms.Label();
            this.textBox_Log = new System.Windows.Forms.TextBox();
            this.button_Monitoring = new System.Windows.Forms.Button();
            this.label_JpegQuality = new System.Windows.Forms.Label();
            this.numeric_JpegQuality = new System.Windows.Forms.NumericUpDown();
            this.button_ClearLog = new System.Windows.Forms.Button();
            this.panel_FileName = new System.Windows.Forms.Panel();
            this.radio_Name_Keep = new System.Windows.Forms.RadioButton();
            this.radio_Name_DateTime = new System.Windows.Forms.RadioButton();
            this.label_FileName = new System.Windows.Forms.Label();
            this.check_DeleteSource = new System.Windows.Forms.CheckBox();
            this.button_info = new System.Windows.Forms.Button();
            this.panel_SourceFormat.SuspendLayout();
            this.panel_ConvertFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_JpegQuality)).BeginInit();
            this.panel_FileName.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_SorceForder
            // 
            this.label_SorceForder.AutoSize = true;
            this.label_SorceForder.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label_SorceForder.Location = new System.Drawing.Point(14, 20);
            this.label_SorceForder.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_SorceForder.Name = "label_SorceForder";
            this.label_SorceForder.Size = new System.Drawing.Size(95, 17);
            this.label_SorceForder.TabIndex = 0;
            this.label_SorceForder.Text = "Source Folder";
            // 
            // textBox_SourceFolder
            // 
            this.textBox_SourceFolder.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textBox_SourceFolder.Location = new System.Drawing.Point(156, 17);
            this.textBox_SourceFolder.Margin = new System.Windows.Forms.Padding(4);
            this.textBox_SourceFolder.Name = "textBox_SourceFolder";
            this.textBox_SourceFolder.Size = new System.Drawing.Size(304, 24);
            this.textBox_SourceFolder.TabIndex = 1;
            // 
            // button_SourceFolderBrows
            // 
            this.button_SourceFolderBrows.Location = new System.Drawing.Point(468, 13);
            this.button_SourceFolderBrows.Margin = new System.Windows.Forms.Padding(4);
            this.button_SourceFolderBrows.Name = "button_SourceFolderBrows";
            this.button_SourceFolderBrows.Size = new System.Drawing.Size(113, 30);
            this.button_SourceFolderBrows.TabIndex = 2;
            this.button_SourceFolderBrows.Text = "Brows...";
            this.button_SourceFolderBrows.UseVisualStyleBackColor = true;
            this.button_SourceFolderBrows.Click += new System.EventHandler(this.button_SourceFolderBrows_Click);
            // 
            // button_DestFolderBrows
            // 
            this.button_DestFolderBrows.Location = new System.Drawing.Point(468, 75);
            this.button_DestFolderBrows.Margin = new System.Windows.Forms.Padding(4);
            this.button_DestFolderBrows.Name = "button_DestFolderBrows";
            this.button_DestFolderBrows.Size = new System.Drawing.Size(113, 30);
            this.button_DestFolderBrows.TabIndex = 5;
            this.button_DestFolderBrows.Text = "Brows...";
            this.button_DestFolderBrows.UseVisualStyleBackColor = true;
            this.button_DestFolderBrows.Click += new System.EventHandler(this.button_DestFolderBrows_Click);
            // 
            // textBox_DestFolder
            // 
            this.textBox_DestFolder.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textBox_DestFolder.Location = new System.Drawing.Point(155, 79);
            this.textBox_DestFolder.Margin = new System.Windows.Forms.Padding(4);
            this.textBox_DestFolder.Name = "textBox_DestFolder";
            this.textBox_DestFolder.Size = new System.Drawing.Size(305, 24);
            this.textBox_DestFolder.TabIndex = 4;
            // 
            // label_DestFolder
            // 
            this.label_DestFolder.AutoSize = true;
            this.label_DestFolder.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label_DestFolder.Location = new System.Drawing.Point(13, 82);
            this.label_DestFolder.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_DestFolder.Name = "label_DestFolder";
            this.label_DestFolder.Size = new System.Drawing.Size(123, 17);
            this.label_DestFolder.TabIndex = 3;
            this.label_DestFolder.Text = "Destination Folder";
            // 
            // label_ConvertFormat
            // 
            this.label_ConvertFormat.AutoSize = true;
            this.label_ConvertFormat.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label_ConvertFormat.Location = new System.Drawing.Point(13, 142);
            this.label_ConvertFormat.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_ConvertFormat.Name = "label_ConvertFormat";
            this.label_ConvertFormat.Size = new System.Drawing.Size(127, 17);
            this.label_ConvertFormat.TabIndex = 10;
            this.label_ConvertFormat.Text = "Conversion Format";
            // 
            // radio_Convert_PNG
            // 
            this.radio_Convert_PNG.AutoSize = true;
            this.radio_Convert_PNG.Location = new System.Drawing.Point(104, 0);
            this.radio_Convert_PNG.Name = "radio_Convert_PNG";
            this.radio_Convert_PNG.Size = new System.Drawing.Size(53, 21);
            this.radio_Convert_PNG.TabIndex = 12;
            this.radio_Convert_PNG.Text = "PNG";
            this.radio_Convert_PNG.UseVisualStyleBackColor = true;
            this.radio_Convert_PNG.CheckedChanged += new System.EventHandler(this.radio_Convert_PNG_CheckedChanged);
            // 
            // radio_Convert_JPEG
            // 
            this.radio_Convert_JPEG.AutoSize = true;
            this.radio_Convert_JPEG.Checked = true;
            this.radio_Convert_JPEG.Location = new System.Drawing.Point(4, 0);
            this.radio_Convert_JPEG.Name = "radio_Convert_JPEG";
            this.radio_Convert_JPEG.Size = new System.Drawing.Size(57, 21);
            this.radio_Convert_JPEG.TabIndex = 11;
            this.radio_Convert_JPEG.TabStop = true;
            this.radio_Convert_JPEG.Text = "JPEG";
            this.radio_Convert_JPEG.UseVisualStyleBackColor = true;
            this.radio_Convert_JPEG.CheckedChanged += new System.EventHandler(this.radio_Convert_JPEG_CheckedChanged);
            // 
            // radio_Source_BMP
            // 
            this.radio_Source_BMP.AutoSize = true;
            this.radio_Source_BMP.Checked = true;
            this.radio_Source_BMP.Location = new System.Drawing.Point(3, 0);
            this.radio_Source_BMP.Name = "radio_Source_BMP";
            this.radio_Source_BMP.Size = new System.Drawing.Size(94, 21);
            this.radio_Source_BMP.TabIndex = 7;
            this.radio_Source_BMP.TabStop = true;
            this.radio_Source_BMP.Text = "MS Bitmap";
            this.radio_Source_BMP.UseVisualStyleBackColor = true;
            // 
            // radio_Source_PNG
            // 
            this.radio_Source_PNG.AutoSize = true;
            this.radio_Source_PNG.Location = new System.Drawing.Point(103, 1);
            this.radio_Source_PNG.Name = "radio_Source_PNG";
            this.radio_Source_PNG.Size = new System.Drawing.Size(53, 21);
            this.radio_Source_PNG.TabIndex = 9;
            this.radio_Source_PNG.Text = "PNG";
            this.radio_Source_PNG.UseVisualStyleBackColor = true;
            // 
            // radio_Source_JPEG
            // 
            this.radio_Source_JPEG.AutoSize = true;
            this.radio_Source_JPEG.Location = new System.Drawing.Point(162, 0);
            this.radio_Source_JPEG.Name = "radio_Source_JPEG";
            this.radio_Source_JPEG.Size = new System.Drawing.Size(57, 21);
            this.radio_Source_JPEG.TabIndex = 8;
            this.radio_Source_JPEG.Text = "JPEG";
            this.radio_Source_JPEG.UseVisualStyleBackColor = true;
            // 
            // label_SourceFormat
            // 
            this.label_SourceFormat.AutoSize = true;
            this.label_SourceFormat.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label_SourceFormat.Location = new System.Drawing.Point(13, 53);
            this.label_SourceFormat.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_SourceFormat.Name = "label_SourceFormat";
            this.label_SourceFormat.Size = new System.Drawing.Size(101, 17);
            this.label_SourceFormat.TabIndex = 6;
            this.label_SourceFormat.Text = "Source Format";
            // 
            // panel_SourceFormat
            // 
            this.panel_SourceFormat.Controls.Add(this.radio_Source_JPEG);
            this.panel_SourceFormat.Controls.Add(this.radio_Source_PNG);
            this.panel_SourceFormat.Controls.Add(this.radio_Source_BMP);
            this.panel_SourceFormat.Location = new System.Drawing.Point(156, 48);
            this.panel_SourceFormat.Name = "panel_SourceFormat";
            this.panel_SourceFormat.Size = new System.Drawing.Size(304, 24);
            this.panel_SourceFormat.TabIndex = 14;
            // 
            // panel_ConvertFormat
            // 
            this.panel_ConvertFormat.Controls.Add(this.radio_Convert_PNG);
            this.panel_ConvertFormat.Controls.Add(this.radio_Convert_JPEG);
            this.panel_ConvertFormat.Location = new System.Drawing.Point(155, 140);
            this.panel_ConvertFormat.Name = "panel_ConvertFormat";
            this.panel_ConvertFormat.Size = new System.Drawing.Size(305, 24);
            this.panel_ConvertFormat.TabIndex = 15;
            // 
            // label_Log
            // 
            this.label_Log.AutoSize = true;
            this.label_Log.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label_Log.Location = new System.Drawing.Point(14, 210);
            this.label_Log.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_Log.Name = "label_Log";
            this.label_Log.Size = new System.Drawing.Size(31, 17);
            this.label_Log.TabIndex = 16;
            this.label_Log.Text = "Log";
            // 
            // textBox_Log
            // 
            this.textBox_Log.BackColor = System.Drawing.SystemColors.Window;
            this.textBox_Log.Location = new System.Drawing.Point(16, 240);
            this.textBox_Log.Multiline = true;
            this.textBox_Log.Name = "textBox_Log";
            this.textBox_Log.ReadOnly = true;
            this.textBox_Log.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox_Log.Size = new System.Drawing.Size(443, 106);
            this.textBox_Log.TabIndex = 17;
            this.textBox_Log.WordWrap = false;
            // 
            // button_Monitoring
            // 
            this.button_Monitoring.Location = new System.Drawing.Point(468, 240);
            this.button_Monitoring.Margin = new System.Windows.Forms.Padding(4);
            this.button_Monitoring.Name = "button_Monitoring";
            this.button_Monitoring.Size = new System.Drawing.Size(113, 30);
            this.button_Monitoring.TabIndex = 18;
            this.button_Monitoring.Text = "Monitoring";
            this.button_Monitoring.UseVisualStyleBackColor = true;
            this.button_Monitoring.Click += new System.EventHandler(this.button_Monitoring_Click);
            // 
            // label_JpegQuality
            // 
            this.label_JpegQuality.AutoSize = true;
            this.label_JpegQuality.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label_JpegQuality.Location = new System.Drawing.Point(14, 172);
            this.label_JpegQuality.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_JpegQuality.Name = "label_JpegQuality";
            this.label_JpegQuality.Size = new System.Drawing.Size(87, 17);
            this.label_JpegQuality.TabIndex = 19;
            this.label_JpegQuality.Text = "JPEG Quality";
            // 
            // numeric_JpegQuality
            // 
            this.numeric_JpegQuality.Location = new System.Drawing.Point(155, 170);
            this.numeric_JpegQuality.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numeric_JpegQuality.Name = "numeric_JpegQuality";
            this.numeric_JpegQuality.Size = new System.Drawing.Size(57, 24);
            this.numeric_JpegQuality.TabIndex = 20;
            this.numeric_JpegQuality.Value = new decimal(new int[] {
            95,
            0,
            0,
            0});
            // 
            // button_ClearLog
            // 
            this.button_ClearLog.Location = new System.Drawing.Point(468, 278);
            this.button_ClearLog.Margin = new System.Windows.Forms.Padding(4);
            this.button_ClearLog.Name = "button_ClearLog";
            this.button_ClearLog.Size = new System.Drawing.Size(113, 30);
            this.button_ClearLog.TabIndex = 21;
            this.button_ClearLog.Text = "Clear Log";
            this.button_ClearLog.UseVisualStyleBackColor = true;
            this.button_ClearLog.Click += new System.EventHandler(this.button_ClearLog_Click);
            // 
            // panel_FileName
            // 
            this.panel_FileName.Controls.Add(this.radio_Name_Keep);
            this.panel_FileName.Controls.Add(this.radio_Name_DateTime);
            this.panel_FileName.Location = new System.Drawing.Point(156, 110);
            this.panel_FileName.Name = "panel_FileName";
            this.panel_FileName.Size = new System.Drawing.Size(304, 24);
            this.panel_FileName.TabIndex = 23;
            // 
            // radio_Name_Keep
            // 
            this.radio_Name_Keep.AutoSize = true;
            this.radio_Name_Keep.Checked = true;
            this.radio_Name_Keep.Location = new System.Drawing.Point(3, 0);
            this.radio_Name_Keep.Name = "radio_Name_Keep";
            this.radio_Name_Keep.Size = new System.Drawing.Size(59, 21);
            this.radio_Name_Keep.TabIndex = 12;
            this.radio_Name_Keep.TabStop = true;
            this.radio_Name_Keep.Text = "Keep";
            this.radio_Name_Keep.UseVisualStyleBackColor = true;
            // 
            // radio_Name_DateTime
            // 
            this.radio_Name_DateTime.AutoSize = true;
            this.radio_Name_DateTime.Location = new System.Drawing.Point(103, 3);
            this.radio_Name_DateTime.Name = "radio_Name_DateTime";
            this.radio_Name_DateTime.Size = new System.Drawing.Size(92, 21);
            this.radio_Name_DateTime.TabIndex = 11;
            this.radio_Name_DateTime.Text = "Date Time";
            this.radio_Name_DateTime.UseVisualStyleBackColor = true;
            // 
            // label_FileName
            // 
            this.label_FileName.AutoSize = true;
            this.label_FileName.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label_FileName.Location = new System.Drawing.Point(13, 112);
            this.label_FileName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_FileName.Name = "label_FileName";
            this.label_FileName.Size = new System.Drawing.Size(71, 17);
            this.label_FileName.TabIndex = 22;
            this.label_FileName.Text = "File Name";
            // 
            // check_DeleteSource
            // 
            this.check_DeleteSource.AutoSize = true;
            this.check_DeleteSource.Location = new System.Drawing.Point(155, 201);
            this.check_DeleteSource.Name = "check_DeleteSource";
            this.check_DeleteSource.Size = new System.Drawing.Size(249, 21);
            this.check_DeleteSource.TabIndex = 24;
            this.check_DeleteSource.Text = "Delete the source file after convert";
            this.check_DeleteSource.UseVisualStyleBackColor = true;
            // 
            // button_info
            // 
            this.button_info.Location = new System.Drawing.Point(468, 316);
            this.button_info.Margin = new System.Windows.Forms.Padding(4);
            this.button_info.Name = "button_info";
            this.button_info.Size = new System.Drawing.Size(113, 30);
            this.button_info.TabIndex = 25;
            this.button_info.Text = "Info";
            this.button_info.UseVisualStyleBackColor = true;
            this.button_info.Click += new System.EventHandler(this.button_info_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(593, 356);
            this.Controls.Add(this.button_info);
            this.Controls.Add(this.check_DeleteSource);
            this.Controls.Add(this.panel_FileName);
            this.Controls.Add(this.label_FileName);
            this.Controls.Add(this.button_ClearLog);
            this.Controls.Add(this.numeric_JpegQuality);
            this.Controls.Add(this.label_JpegQuality);
            this.Controls.Add(this.button_Monitoring);
            this.Controls.Add(this.textBox_Log);
            this.Controls.Add(this.label_Log);
            this.Controls.Add(this.panel_ConvertFormat);
            this.Controls.Add(this.panel_SourceFormat);
            this.Controls.Add(this.label_ConvertFormat);
            this.Controls.Add(this.label_SourceFormat);
            this.Controls.Add(this.button_DestFolderBrows);
            this.Controls.Add(this.textBox_DestFolder);
            this.Controls.Add(this.label_DestFolder);
            this.Controls.Add(this.button_SourceFolderBrows);
            this.Controls.Add(this.textBox_SourceFolder);
            this.Controls.Add(this.label_SorceForder);
            this.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Automatic Screenshot Converter ver.0.2.0";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.panel_SourceFormat.ResumeLayout(false);
            this.panel_SourceFormat.PerformLayout();
            this.panel_ConvertFormat.ResumeLayout(false);
            this.panel_ConvertFormat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_JpegQuality)).EndInit();
            this.panel_FileName.ResumeLayout(false);
            this.panel_FileName.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        #region コンストラクタ
        /// <summary>
        /// Builds the controls, caches the JPEG encoder and seeds the log; saved settings are
        /// applied later in the Load handler, so they overwrite the designer defaults.
        /// </summary>
        public MainForm()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
            // フィールド初期化
            jpegInfo = GetCodecInfo("image/jpeg");
            // The log starts with this line, and logger appends every later message after a CRLF.
            textBox_Log.Text = "Started";

        }


        #endregion

        #region フォーム内のイベント
        /// <summary>
        /// Enables the quality controls whenever this radio's Checked state changes, without
        /// reading the new state; radio_Convert_PNG_CheckedChanged disables the same pair, and both
        /// handlers fire when the selection moves between the two radios.
        /// </summary>
        private void radio_Convert_JPEG_CheckedChanged(object sender, EventArgs e)
        {
            label_JpegQuality.Enabled = true;
            numeric_JpegQuality.Enabled = true;
        }

        private void radio_Convert_PNG_CheckedChanged(object sender, EventArgs e)
        {
            label_JpegQuality.Enabled = false;
            numeric_JpegQuality.Enabled = false;
        }

        /// <summary>
        /// Shows a folder picker rooted at the desktop; the text box changes only when the user
        /// confirms, so cancelling keeps the previous path.
        /// </summary>
        private void button_SourceFolderBrows_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog cfd = new FolderBrowserDialog();
            cfd.RootFolder = Environment.SpecialFolder.Desktop;
            cfd.ShowNewFolderButton = true;
            if(cfd.ShowDialog(this) == DialogResult.OK)
                {
                    textBox_SourceFolder.Text = cfd.SelectedPath;
                }
                
            }

        /// <summary>
        /// Same picker as for the source folder, writing into the destination text box.
        /// </summary>
        private void button_DestFolderBrows_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog cfd = new FolderBrowserDialog();
            cfd.RootFolder = Environment.SpecialFolder.Desktop;
            cfd.ShowNewFolderButton = true;
            if(cfd.ShowDialog(this) == DialogResult.OK)
                {
                    textBox_DestFolder.Text =cfd.SelectedPath;
                }
        }

        /// <summary>
        /// Toggles monitoring. If a session is active it is stopped; otherwise both folders are
        /// validated before a watcher is created, so a failed check leaves the form idle with no
        /// watcher.
        /// </summary>
        private void button_Monitoring_Click(object sender, EventArgs e)
        {
            if(isMonitoring)
                {
                    // Monitoring Stop
                    logger(Message.log_exit_now);
                    // Events are switched off before disposal so no further Created event reaches
                    // fsWatcher_Changed once the session is ending.
                    fsWatcher.EnableRaisingEvents = false;
                    fsWatcher.Dispose();
                    fsWatcher = null;
                    MonitoringUiModeEnd();
                    isMonitoring = false;
                // Deletion runs after the watcher is gone and the UI is restored, using the
                // checkbox as it stood during the session, since it was disabled while monitoring.
                if(check_DeleteSource.Checked)
                    {
                        DeleteSourceFiles();
                    }
                    logger(Message.log_exit);
                    return;
                }
                
            // The empty-text check comes before the existence check, so an empty box shows the
            // not-configured message rather than a folder-not-found error.
            if(!IsConfigured())
                {
                    // Not Config Exit!!
                    return;
                }
            if(!IsValidFolder())
                {
                    // Source or Destフォルダが無い場合はExit
                    return;
                }
  
            // Source Folder Iinitinalize
            // Each session starts with no queued deletions and no remembered file, so paths from
            // an earlier session are neither deleted nor ignored.
            deleteList.Clear();
            beforeFilePath = "";

            fsWatcher = new FileSystemWatcher(textBox_SourceFolder.Text);

            // An empty filter matches every file name; which files are converted is decided by the
            // extension test in ImageConvertExec.
            fsWatcher.Filter = "";
            fsWatcher.IncludeSubdirectories = false;
            // With the form as SynchronizingObject, the watcher raises its events on the UI
            // thread, which is what lets the handlers touch controls directly; it also means the
            // waits in WaitForWriteComplete pause the window.
            fsWatcher.SynchronizingObject = this;
            // Only Created is subscribed, so edits, renames or deletions of existing files are not
            // converted.
            fsWatcher.Created += new FileSystemEventHandler(fsWatcher_Changed);

            // Mointoring Start

            
            fsWatcher.EnableRaisingEvents = true;
            MonitoringUiMode();
            isMonitoring = true;
            logger(Message.log_start);
            
            }

        /// <summary>
        /// Returns false and warns when either folder box is empty; whitespace-only text counts as
        /// filled.
        /// </summary>
        private bool IsConfigured()
        {
            if(textBox_SourceFolder.TextLength < 1 | textBox_DestFolder.TextLength < 1)
                        {
                            MessageBox.Show(Message.not_config, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return false;
                        }
                        return true;
        }

        /// <summary>
        /// Checks that both folders exist and are distinct, showing an error box and returning
        /// false at the first failure.
        /// </summary>
        private bool IsValidFolder()
        {
            if(!Directory.Exists(textBox_SourceFolder.Text))
                {
                    // ソースフォルダが見つからない=終了
                    MessageBox.Show(Message.source_not_found, Message.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if(!Directory.Exists(textBox_DestFolder.Text))
                {
                    // デストフォルダが見つからない=終了
                    MessageBox.Show(Message.dest_not_found, Message.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // The two paths are compared as full paths without a trailing separator, ignoring case.
                Func<string, string> fullPath = path => Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                // Keeping the folders apart stops converted files from landing in the watched
                // folder, where each would raise a new Created event and, if its extension matched
                // the source format (PNG to PNG, say), be converted again. The same folder written
                // with a trailing separator or in different letter case still counts as equal.
                if(string.Equals(fullPath(textBox_SourceFolder.Text), fullPath(textBox_DestFolder.Text), StringComparison.OrdinalIgnoreCase))
                {
                    // Source DestForlder同じ=終了
                    MessageBox.Show(Message.sd_same_location, Message.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                    
                }    
                return true;
        }

        #endregion

        #region フォルダイベントのハンドラ　fsWatcher変更時のイベント
        /// <summary>
        /// Receives watcher events on the UI thread. Any event that is not a creation is dropped,
        /// and a creation for the same path as the previous one is skipped because one new file can
        /// raise Created twice.
        /// </summary>
        private void fsWatcher_Changed(object source, FileSystemEventArgs e)
        {
            // イベントのタイプスクリーンショットは作成時なので、それ以外は無視する
                if(e.ChangeType == WatcherChangeTypes.Created)
                {
                    // イベントファイルが同じ（create処理が2回呼ばれる）ものは無視する
                    if(beforeFilePath.Equals(e.FullPath))
                    {
                        return;
                    }
                    // コンバート処理を実行する
                    ImageConvertExec(e.FullPath);
                    // The path is remembered after every attempt, whatever its outcome, including
                    // files rejected for their extension.
                    beforeFilePath = e.FullPath;
                    
                }
        
        }
        #endregion

        #region イメージコンバート処理
        /// <summary>
        /// Converts one new file. It filters by the chosen source extension, waits until the file
        /// can be accessed, picks a free destination name, decodes and re-encodes the image, then
        /// queues the source for deletion. Each handled failure is logged and ends the method
        /// early.
        /// </summary>
        private void ImageConvertExec(string sourcePath)
        {
            
           // ソース条件以外は変換対象外
           string extensions = Path.GetExtension(sourcePath);

           if(radio_Source_BMP.Checked)
               {
                   // Extension matching is exact against the listed spellings, so a mixed-case
                   // ".Bmp" is skipped like any other extension.
                   if( !(extensions == ".bmp" | extensions == ".BMP"))
                   {
                       return;
                   }
               }else if(radio_Source_PNG.Checked)
                       {
                            if( !(extensions == ".png" | extensions == ".PNG"))
                           {
                               return;
                           }
                       }else if(radio_Source_JPEG.Checked)
                                   {

                                        // JPEG sources accept both ".jpg" and ".jpeg", in
                                        // all-lower or all-upper case.
                                        if( !(extensions == ".jpg" | 
                                            extensions == ".JPG" | 
                                            extensions == ".jpeg" | 
                                            extensions == ".JPEG"))
                                               {
                                                   return;
                                               }
                                   }

            // インプットパスの処理       
            logger("input:" + sourcePath);

            // 書き込み終了を待つ
            if(!WaitForWriteComplete(sourcePath))
            {
                // インプットファイルが見つからない
                logger(Message.log_input_read_error + sourcePath);
                return;
            }

            // アウトプットパスの処理
            string destFileName = null;

            // 表記変換処理
            if(radio_Name_DateTime.Checked)
                {
                    // Date-time naming uses the source's last write time in the sortable "s"
                    // pattern, with its colons (not allowed in Windows file names) turned into
                    // hyphens, giving a base name shaped like yyyy-MM-ddTHH-mm-ss. Two files
                    // written in the same second share that base and are separated by the
                    // numbering below.
                    destFileName = File.GetLastWriteTime(sourcePath).ToString("s").Replace(':','-');
                }else
                {
                    destFileName = Path.GetFileNameWithoutExtension(sourcePath);
                }

            // コンバート方法に合わせた拡張子を作成
            string newExtensions = null;

            // The output extension follows the conversion radio only; the source extension is
            // discarded.
            if(radio_Convert_PNG.Checked)
                {
                    newExtensions = ".png";
                }else
                {
                    newExtensions = ".jpg";
                }

            // ファイル重複対処処理
            int i = 0;
            string oldName = destFileName;
            // Tries the base name, then base_1, base_2 and so on until no file of that name exists
            // in the destination. Example: if shot.jpg and shot_1.jpg exist, i becomes 1, then 2,
            // and shot_2.jpg is used.
            while(!CheckDestinationConflictName(oldName + newExtensions))
                {
                    i++;
                    oldName = destFileName + "_" + i;
                    
                    // When i reaches 999 the loop gives up without testing base_999, so at most
                    // 999 names (the base plus _1 to _998) are tried before the conflict is logged
                    // and the file is left unconverted.
                    if( i > 998)
                    {
                        logger(Message.log_conflict_dest);
                        return;
                    }
                }
            // 重複無しで終了したらファイル名を整理する
            destFileName = oldName + newExtensions;

            // CheckDestinationConflictName builds its test path the same way, so the free name
            // found above is the one written.
            string outputPath = Path.Combine(textBox_DestFolder.Text, destFileName);

            // 再加工処理

            Bitmap source;
            try
            {
                // The Bitmap constructor reads the file from its path; a file with a matching
                // extension that is not a decodable image raises ArgumentException and is logged
                // as a read error.
                source = new Bitmap(sourcePath);
            }
            catch(ArgumentException)
            {
                // Not a readable image, for example a corrupt file with a matching extension.
                logger(Message.log_input_read_error + sourcePath);
                return;
            }
            // The using block releases the decoded bitmap after saving, which GDI+ needs before
            // the source file can be deleted later.
            using(Bitmap bitmap = source)
            {
            if(radio_Convert_PNG.Checked)
                {
                    // PNG
                    bitmap.Save(outputPath, ImageFormat.Png);
                        logger(Message.log_output + destFileName);
                }else   {
                        // JPEG 
                        EncoderParameters encoderParam = new  EncoderParameters(1);
                        // The quality comes from the numeric box, which the designer limits to 50
                        // at the bottom and the NumericUpDown default of 100 at the top.
                        encoderParam.Param[0]
                                        = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, Convert.ToInt32(numeric_JpegQuality.Value));

                        // Without the cached encoder no JPEG can be written; the file is logged as
                        // an internal error and is not queued for deletion.
                        if(jpegInfo == null)
                            {
                                logger(Message.log_internal_error);
                                bitmap.Dispose();
                                return;
                            }

                        bitmap.Save(outputPath, jpegInfo, encoderParam);
                        logger(Message.log_output + outputPath);
                    }
            }

            // ソースファイル消去リストにアペンド処理
            if(check_DeleteSource.Checked)
                {
                    // Only sources whose output was written reach this point, since every earlier
                    // failure returns before it.
                    deleteList.Add(sourcePath);
                }
                    
        }
        #endregion

        #region　ソースファイル消去処理
        /// <summary>
        /// Runs once per stop. Entries that are already gone are skipped quietly, and a duplicate
        /// entry is deleted once and then skipped. The list is cleared at the next start, not here.
        /// </summary>
        private void DeleteSourceFiles()
        {
            foreach(string deleteTarget in deleteList)
                {
                    if(File.Exists(deleteTarget))
                    {
                        File.Delete(deleteTarget);
                        logger(Message.log_deleted + deleteTarget);
                    }
                }
        }
        #endregion

        #region 重複ファイル判定処理
        /// <summary>
        /// Returns true when the name is free in the destination folder and false when a file of
        /// that name already exists there.
        /// </summary>
        private bool CheckDestinationConflictName(string newFileName)
        {
            
            // Output保存先パス
            string testPath = Path.Combine(textBox_DestFolder.Text, newFileName);

            // 存在するか事前確認
            if(File.Exists(testPath))
            {
                // 重複する
                return false;
            }
                
           return true;
        }
        #endregion

        #region stackoverflow　画像コーデック情報　
        // doc page...https://msdn.microsoft.com/ja-jp/library/system.drawing.imaging.imageformat(v=vs.110).aspx
        private ImageCodecInfo GetCodecInfo(string mimeType)
            {
                // Scans the installed GDI+ encoders and returns the first whose MimeType equals
                // the argument exactly, or null if none does.
                ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();
                foreach(ImageCodecInfo codec in codecs)
                {
                    if(codec.MimeType == mimeType)
                        {
                            return codec;
                        }
                }
                return null;
            }
        #endregion 

        #region 書き込み待ち処理
        /// <summary>
        /// Waits for a just-created file to become accessible. After a fixed 1.2 s pause it
        /// repeatedly moves the file onto its own path and treats a call that completes as the sign
        /// that the file is ready. Any exception counts as still busy and costs another 0.8 s, so
        /// the worst case is 1.2 + 100 × 0.8 = 81.2 s before it gives up with false.
        /// </summary>
        bool WaitForWriteComplete(string fullpath)
        {
            Thread.Sleep(1200);
            for (var i = 0; i < 100; ++i) {
                try {
                    if (File.Exists(fullpath)) {
                        File.Move(fullpath, fullpath);
                        return true;
                    } else {
                        // A file that has vanished returns false at once, with no further retries.
                        return false;
                    }
                } catch {
                    Thread.Sleep(800);
                    continue;
                }
            }
            // 100回以上失敗
            return false;

        }

        #endregion

        #region Monitoring中のUIモード
        /// <summary>
        /// Disables every setting control and relabels the Monitoring button, so the values read by
        /// ImageConvertExec and the delete checkbox cannot change during a session; the Monitoring,
        /// Clear Log and Info buttons stay usable.
        /// </summary>
        private void MonitoringUiMode()
        {
            label_SorceForder.Enabled = false;
            label_SourceFormat.Enabled = false;
            label_DestFolder.Enabled = false;
            label_FileName.Enabled = false;
            label_ConvertFormat.Enabled = false;
            label_JpegQuality.Enabled = false;

            textBox_SourceFolder.Enabled = false;
            radio_Source_BMP.Enabled = false;
            radio_Source_PNG.Enabled = false;
            radio_Source_JPEG.Enabled = false;
            textBox_DestFolder.Enabled = false;
            radio_Name_Keep.Enabled = false;
            radio_Name_DateTime.Enabled = false;
            radio_Convert_JPEG.Enabled = false;
            radio_Convert_PNG.Enabled = false;
            
            numeric_JpegQuality.Enabled = false;
                        
            check_DeleteSource.Enabled = false;
            button_SourceFolderBrows.Enabled = false;
            button_DestFolderBrows.Enabled = false;
            button_Monitoring.Text = Message.button_end;
            
        }
        #endregion

        #region Monitoring終了後のUIモード
        /// <summary>
        /// Reverses MonitoringUiMode and restores the button's start label.
        /// </summary>
        private void MonitoringUiModeEnd()
        {
            label_SorceForder.Enabled = true;
            label_SourceFormat.Enabled = true;
            label_DestFolder.Enabled = true;
            label_FileName.Enabled = true;
            label_ConvertFormat.Enabled = true;
            
            textBox_SourceFolder.Enabled = true;
            radio_Source_BMP.Enabled = true;
            radio_Source_PNG.Enabled = true;
            radio_Source_JPEG.Enabled = true;
            textBox_DestFolder.Enabled = true;
            radio_Name_Keep.Enabled = true;
            radio_Name_DateTime.Enabled = true;
            radio_Convert_JPEG.Enabled = true;
            radio_Convert_PNG.Enabled = true;

            // どちらのModeで終了したか判定
            if(radio_Convert_JPEG.Checked)
            {
                // The quality controls are re-enabled only when JPEG is the selected output,
                // matching what the radio handlers would have set.
                label_JpegQuality.Enabled = true;
                numeric_JpegQuality.Enabled = true;
            }else{
                label_JpegQuality.Enabled = false;
                numeric_JpegQuality.Enabled = false;
            }
            
            check_DeleteSource.Enabled = true;
            button_SourceFolderBrows.Enabled = true;
            button_DestFolderBrows.Enabled = true;
            button_Monitoring.Text = Message.button_monitoring;

            
        }
        #endregion

        #region ログ関連
        /// <summary>
        /// Appends one line to the log box by rebuilding its full text with a CRLF separator, then
        /// moves the caret to the end, focuses the box and scrolls so the newest line is visible.
        /// </summary>
        private void logger(string message)
        {
            Monitor.Enter(message);
            try
            {                
                StringBuilder _logbuf = new StringBuilder();
                _logbuf.Append(textBox_Log.Text);
                _logbuf.Append("\r\n");
                _logbuf.Append(message);
                textBox_Log.Text = _logbuf.ToString();
                // Setting SelectionStart to the text length places the caret after the last
                // character, which ScrollToCaret then brings into view.
                textBox_Log.SelectionStart = textBox_Log.Text.Length;
                textBox_Log.Focus();
                textBox_Log.ScrollToCaret();

            }
            finally
            {
                Monitor.Exit(message);
            }
           
        }
        #endregion
        /// <summary>
        /// Empties the box, so the next logger call starts with a blank line before its message.
        /// </summary>
        private void button_ClearLog_Click(object sender, EventArgs e)
        {
            textBox_Log.Text = "";
        }

        #region シリアライズ・デシリアライズ
        /// <summary>
        /// Copies the current control state into a Configs object and writes it as XML to
        /// configFilePath. When the first-tested radio of a group is not checked, the saved value
        /// falls back to JPEG for the source format, date-time for the name mode and JPEG for the
        /// output.
        /// </summary>
        private void SaveConfig()
        {
            Configs configs = new Configs();
            
            // source
            configs.sourceForder = textBox_SourceFolder.Text;

            if(radio_Source_BMP.Checked)
                {
                    configs.sourceFormat = SourceFromat.BMP;
                }else if(radio_Source_PNG.Checked)
                {
                    configs.sourceFormat = SourceFromat.PNG;
                }else   {

                    configs.sourceFormat = SourceFromat.JPEG;
                }

            // destination
            configs.destForder = textBox_DestFolder.Text;
            if(radio_Name_Keep.Checked)
                {
                    configs.nameChanged = NameChange.KEEP;
                }else   {
                    configs.nameChanged = NameChange.DATETIME;
                }

            // convert
            if (radio_Convert_PNG.Checked)
                {
                    configs.convertFormat = ConvertFromat.PNG;
                }else   {
                    configs.convertFormat = ConvertFromat.JPEG;
                }

            // jpeg quality
            configs.jpegQuality = Convert.ToInt32(numeric_JpegQuality.Value);

            //deleteSource
            if(check_DeleteSource.Checked)
                {
                    configs.sourceDelete = true;
                }else   {
                    configs.sourceDelete = false;
                }

            // シリアライズ
            XmlSerializer serializer = new XmlSerializer( typeof( Configs ) );
            // FileMode.Create truncates any existing config, so the file holds just the latest
            // settings.
            using( FileStream fs = new FileStream( configFilePath, System.IO.FileMode.Create ) )
            {
                serializer.Serialize( fs, configs );
            }

        }

        /// <summary>
        /// Loads the XML config if present and pushes each value back into the controls; with no
        /// file, the designer defaults stay.
        /// </summary>
        private void RestoreConfig()
        {
            if(!File.Exists(configFilePath))
            {
                return;
            }

            // デシリアライズ
            Configs configs;

            XmlSerializer serializer = new XmlSerializer( typeof( Configs ) );
            using(FileStream fs = new FileStream( configFilePath, FileMode.Open ) )
            {
                configs = ( Configs )serializer.Deserialize( fs );
            }

            // source
            textBox_SourceFolder.Text = configs.sourceForder;
            

            // Every radio in a group is set explicitly; any source format other than BMP or PNG
            // selects JPEG.
            if( configs.sourceFormat == SourceFromat.BMP)
                {
                    radio_Source_BMP.Checked = true;
                    radio_Source_PNG.Checked = false;
                    radio_Source_JPEG.Checked = false;
                }else if(configs.sourceFormat == SourceFromat.PNG)
                {
                    radio_Source_BMP.Checked = false;
                    radio_Source_PNG.Checked = true;
                    radio_Source_JPEG.Checked = false;
                }else
                {
                    radio_Source_BMP.Checked = false;
                    radio_Source_PNG.Checked = false;
                    radio_Source_JPEG.Checked = true;
                }

            // destination
            textBox_DestFolder.Text = configs.destForder;

            if(configs.nameChanged == NameChange.KEEP)
                {
                    radio_Name_Keep.Checked = true;
                    radio_Name_DateTime.Checked = false;
                }else
                {
                    radio_Name_Keep.Checked = false;
                    radio_Name_DateTime.Checked = true;
                }

            // convert
            if (configs.convertFormat == ConvertFromat.PNG)
                {
                    radio_Convert_PNG.Checked = true;
                    radio_Convert_JPEG.Checked = false;
                }else   {
                    radio_Convert_PNG.Checked = false;
                    radio_Convert_JPEG.Checked = true;
                }

            // Quality
            int qty = configs.jpegQuality;
            // A quality outside the box's range is replaced by 95 rather than clamped, so a stored
            // 30 becomes 95 while 75 is kept; checking first avoids the
            // ArgumentOutOfRangeException that NumericUpDown.Value raises for out-of-range values.
            if(qty >= numeric_JpegQuality.Minimum && qty <= numeric_JpegQuality.Maximum)
                {
                    numeric_JpegQuality.Value = qty;
                }else   {
                   numeric_JpegQuality.Value = 95;
                    }

            // Source Delete
            if(configs.sourceDelete)
                {
                    check_DeleteSource.Checked = true;
                }else   {
                   check_DeleteSource.Checked = false;
                }

        }
#endregion
        /// <summary>
        /// Restores settings when the form first loads, after the constructor has built the
        /// controls.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            RestoreConfig();
        }
        /// <summary>
        /// Closing stops an active session the same way as the Monitoring button, including any
        /// queued deletions, then saves the settings before ending the application.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if(isMonitoring)
                {
                    // Monitoring Stop
                    logger(Message.log_exit_now);
                    fsWatcher.EnableRaisingEvents = false;
                    fsWatcher.Dispose();
                    fsWatcher = null;
                    MonitoringUiModeEnd();
                    isMonitoring = false;
                if(check_DeleteSource.Checked)
                    {
                        DeleteSourceFiles();
                    }
                    logger(Message.log_exit);
                }
            // Saving after the stop logic means the file reflects the controls as they stand at
            // exit.
            SaveConfig();
            Application.Exit();
        }

        #region その他の処理
        /// <summary>
        /// Shows the info text from Message in a plain message box.
        /// </summary>
        private void button_info_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Message.info_text, Message.info);
        }
        #endregion
    }
}
