/*
 * Drives MainForm through its real controls, found by name, to check defaults, folder browsing,
 * start and stop checks, conversion, deletion, logging and saved settings. Each test instance
 * makes a fresh temporary folder with source and dest subfolders and makes it the working folder,
 * so the config.xml the form writes lands there. Expected texts come from the program's own
 * resource table through T rather than being written out. Work that finishes later is awaited by
 * pumping messages in PumpUntil until the log shows an output line. Modal dialogs are reached by a
 * timer that ticks inside the dialog's own message loop.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;

// MainForm keeps config.xml in the process-wide working folder, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutomaticScreenshotoConverter.Tests
{
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// Reads the program assembly's embedded resource strings, so assertions follow whatever
        /// wording the resources hold.
        /// </summary>
        static readonly ResourceManager Texts = new ResourceManager("AutomaticScreenshotoConverter.Properties.Resources", typeof(MainForm).Assembly);
        /// <summary>
        /// Kept so Dispose can put the process's working folder back.
        /// </summary>
        readonly string startFolder = Environment.CurrentDirectory;
        /// <summary>
        /// A random name under the temp path gives each test instance its own folder, since xUnit
        /// builds a new instance per test.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly string source;
        readonly string dest;
        MainForm form;

        public MainFormTests()
        {
            source = Directory.CreateDirectory(Path.Combine(dir, "source")).FullName;
            dest = Directory.CreateDirectory(Path.Combine(dir, "dest")).FullName;
            // Set only after both subfolders exist, so the form's config.xml reads and writes go
            // to this test's folder.
            Environment.CurrentDirectory = dir;
        }

        public void Dispose()
        {
            // form stays null in a test that fails before any window is opened.
            if (form != null)
                form.Dispose();
            Environment.CurrentDirectory = startFolder;
            // Recursive delete removes the config, the dropped images and the outputs; it runs
            // after the working folder is moved back off this tree.
            Directory.Delete(dir, true);
        }

        static string T(string name)
        {
            return Texts.GetString(name);
        }

        T Find<T>(string name) where T : Control
        {
            // Searches nested containers too and takes the first match; a name with no match
            // throws instead of returning null.
            return (T)form.Controls.Find(name, true)[0];
        }

        string Log
        {
            get { return Find<TextBox>("textBox_Log").Text; }
        }

        /// <summary>
        /// Show rather than ShowDialog, so the test keeps running on this thread while the form is
        /// open.
        /// </summary>
        void Open()
        {
            form = new MainForm();
            form.Show();
        }

        void StartMonitoring()
        {
            Find<TextBox>("textBox_SourceFolder").Text = source;
            Find<TextBox>("textBox_DestFolder").Text = dest;
            // PerformClick runs the click handler synchronously, so the checks and control locking
            // are done when it returns.
            Find<Button>("button_Monitoring").PerformClick();
        }

        string Drop(string name, ImageFormat format)
        {
            string path = Path.Combine(source, name);
            // A tiny blank bitmap is enough, since only the file's encoding and name matter to the
            // tests.
            using (Bitmap bitmap = new Bitmap(8, 8))
                bitmap.Save(path, format);
            return path;
        }

        static void PumpUntil(Func<bool> done)
        {
            // The 30-second ceiling turns a result that never comes into a failure instead of a
            // hang.
            DateTime limit = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < limit)
            {
                // DoEvents processes pending window messages on this thread, so work queued to the
                // form can run while the test waits.
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            // done is checked once more after the loop, so a result that arrives right at the
            // limit still passes and only a real timeout fails.
            Assert.True(done(), "timed out");
        }

        void WaitForOutput()
        {
            // The output line marks a finished conversion; tests match it as the log_output text
            // followed by the output path.
            PumpUntil(() => Log.Contains(T("log_output")));
        }

        static ImageFormat FormatOf(string path)
        {
            // RawFormat reports the encoding actually in the file, whatever its extension;
            // disposing the image releases the file so the folder can be deleted.
            using (Image image = Image.FromFile(path))
                return image.RawFormat;
        }

        /// <summary>Clicks the button and hands the dialog that it opens to onDialog, which must close it.</summary>
        static void ClickIntoDialog(Button button, Action<Form> onDialog)
        {
            Form dialog = null;
            // A Windows Forms timer ticks through window messages on the UI thread, so it keeps
            // firing inside the modal loop the click starts.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // Takes the first open window that is not the main form as the dialog.
                    dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is MainForm));
                    // Ticks that come before the dialog appears just wait for the next one, every
                    // 100 ms.
                    if (dialog == null)
                        return;
                    // Stopped first so onDialog runs only once for the dialog.
                    timer.Stop();
                    onDialog(dialog);
                };
                timer.Start();
                // The click returns only after the dialog closes, which is why onDialog must close
                // it; if no dialog opens it returns at once and dialog stays null.
                button.PerformClick();
            }
            Assert.NotNull(dialog);
        }

        /// <summary>The message box's caption, then the texts it holds.</summary>
        static string[] ClickIntoMessageBox(Button button)
        {
            string[] seen = null;
            ClickIntoDialog(button, box =>
            {
                // The message text has no public property, so every non-public string field of the
                // box is collected after the caption, and callers search the whole array.
                seen = new[] { box.Text }.Concat(box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                    .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box))).ToArray();
                // Closing ends the modal loop so the click in ClickIntoDialog can return.
                box.Close();
            });
            return seen;
        }

        [Fact]
        public void J1_StartOpensMainWindowWithDefaults()
        {
            bool defaults = false;
            string log = null;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    // At the first tick the entry point's window is the only open form; storing it
                    // in form lets Find and Dispose work on it.
                    form = (MainForm)Application.OpenForms[0];
                    defaults = Find<RadioButton>("radio_Source_BMP").Checked && Find<RadioButton>("radio_Name_Keep").Checked
                        && Find<RadioButton>("radio_Convert_JPEG").Checked && Find<NumericUpDown>("numeric_JpegQuality").Value == 95;
                    log = Log;
                    // Closing the main window ends Application.Run, which lets the Invoke below
                    // return.
                    form.Close();
                };
                timer.Start();
                // Runs the program's Main on this thread; it blocks in the message loop while the
                // tick above inspects the window.
                typeof(MainForm).Assembly.EntryPoint.Invoke(null, null);
            }
            Assert.True(defaults);
            // Compared as a literal, so the whole log right after start must be exactly that word.
            Assert.Equal("Started", log);
        }

        [Theory]
        [InlineData("button_SourceFolderBrows", "textBox_SourceFolder")]
        [InlineData("button_DestFolderBrows", "textBox_DestFolder")]
        public void J2_J3_BrowsPutsTheChosenFolderInItsBox(string button, string box)
        {
            Open();
            ClickIntoDialog(Find<Button>(button), dialog =>
            {
                // Selects the child named Personal under the tree's first root node, then clicks
                // OK.
                TreeView tree = dialog.Controls.OfType<TreeView>().Single();
                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Personal");
                dialog.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            });
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Find<TextBox>(box).Text);
        }

        [Fact]
        public void J4_PngGreysOutJpegQuality()
        {
            Open();
            NumericUpDown quality = Find<NumericUpDown>("numeric_JpegQuality");
            Find<RadioButton>("radio_Convert_PNG").PerformClick();
            Assert.False(quality.Enabled);
            Find<RadioButton>("radio_Convert_JPEG").PerformClick();
            Assert.True(quality.Enabled);
        }

        [Fact]
        public void J5_StartLocksSettings()
        {
            Open();
            StartMonitoring();
            Assert.False(Find<TextBox>("textBox_SourceFolder").Enabled);
            Assert.False(Find<Button>("button_DestFolderBrows").Enabled);
            Assert.Equal(T("button_end"), Find<Button>("button_Monitoring").Text);
            // EndsWith requires the start text to be the newest log entry.
            Assert.EndsWith(T("log_start"), Log);
        }

        [Theory]
        [InlineData("", "dest", "not_config")]
        [InlineData("missing", "dest", "source_not_found")]
        [InlineData("source", "missing", "dest_not_found")]
        [InlineData("source", "source", "sd_same_location")]
        public void J5_EachFailedCheckShowsItsTextAndDoesNotStart(string sourceName, string destName, string text)
        {
            Open();
            // An empty name leaves the box empty for the not_config case; "missing" is never
            // created, and "source" used twice gives the same folder for both.
            Find<TextBox>("textBox_SourceFolder").Text = sourceName == "" ? "" : Path.Combine(dir, sourceName);
            Find<TextBox>("textBox_DestFolder").Text = Path.Combine(dir, destName);
            Button button = Find<Button>("button_Monitoring");
            Assert.Contains(T(text), ClickIntoMessageBox(button));
            // The button keeps its idle text and no start line appears, showing a failed check
            // leaves monitoring off.
            Assert.Equal(T("button_monitoring"), button.Text);
            Assert.DoesNotContain(T("log_start"), Log);
        }

        [Fact]
        public void J6_NewBmpComesOutAsJpeg()
        {
            Open();
            StartMonitoring();
            string shot = Drop("shot.bmp", ImageFormat.Bmp);
            WaitForOutput();
            // With the default keep-name option, shot.bmp becomes shot.jpg in the destination
            // folder.
            string output = Path.Combine(dest, "shot.jpg");
            Assert.Contains("input:" + shot, Log);
            Assert.Contains(T("log_output") + output, Log);
            Assert.Equal(ImageFormat.Jpeg, FormatOf(output));
        }

        [Fact]
        public void FileOfAnotherTypeIsLeftAlone()
        {
            Open();
            StartMonitoring();
            // The PNG goes in first, so by the time the BMP's output shows up it has had its
            // chance to be picked up under the default BMP source type.
            Drop("other.png", ImageFormat.Png);
            Drop("shot.bmp", ImageFormat.Bmp);
            WaitForOutput();
            Assert.DoesNotContain("other", Log);
            Assert.Equal(new[] { Path.Combine(dest, "shot.jpg") }, Directory.GetFiles(dest));
        }

        [Fact]
        public void TakenOutputNameGetsSuffix1()
        {
            Open();
            StartMonitoring();
            // An existing empty shot.jpg makes shot.bmp come out as shot_1.jpg instead.
            File.WriteAllText(Path.Combine(dest, "shot.jpg"), "");
            Drop("shot.bmp", ImageFormat.Bmp);
            WaitForOutput();
            Assert.Contains(T("log_output") + Path.Combine(dest, "shot_1.jpg"), Log);
        }

        [Fact]
        public void DateTimeNameAndPngOutput()
        {
            Open();
            Find<RadioButton>("radio_Name_DateTime").PerformClick();
            Find<RadioButton>("radio_Convert_PNG").PerformClick();
            StartMonitoring();
            // The stamp 2020-01-02 03:04:05 becomes the name 2020-01-02T03-04-05, with hyphens
            // where the time's colons would be.
            File.SetLastWriteTime(Drop("shot.bmp", ImageFormat.Bmp), new DateTime(2020, 1, 2, 3, 4, 5));
            WaitForOutput();
            Assert.Contains(T("log_output") + "2020-01-02T03-04-05.png", Log);
            Assert.Equal(ImageFormat.Png, FormatOf(Path.Combine(dest, "2020-01-02T03-04-05.png")));
        }

        [Fact]
        public void J7_StoppingDeletesConvertedSources()
        {
            Open();
            Find<CheckBox>("check_DeleteSource").Checked = true;
            StartMonitoring();
            string shot = Drop("shot.bmp", ImageFormat.Bmp);
            WaitForOutput();
            // Stopping deletes synchronously within the click, so the file is already gone when
            // the next line checks.
            Find<Button>("button_Monitoring").PerformClick();
            Assert.False(File.Exists(shot));
            Assert.Contains(T("log_deleted") + shot, Log);

            // A file put at the same path while stopped is not deleted by the next session.
            Drop("shot.bmp", ImageFormat.Bmp);
            Find<Button>("button_Monitoring").PerformClick();
            Find<Button>("button_Monitoring").PerformClick();
            Assert.True(File.Exists(shot));
        }

        [Fact]
        public void J8_StopUnlocksSettings()
        {
            Open();
            StartMonitoring();
            Button button = Find<Button>("button_Monitoring");
            button.PerformClick();
            Assert.True(Find<TextBox>("textBox_SourceFolder").Enabled);
            Assert.Equal(T("button_monitoring"), button.Text);
            // The last two log lines on stop are log_exit_now then log_exit, joined by CR LF.
            Assert.EndsWith(T("log_exit_now") + "\r\n" + T("log_exit"), Log);
        }

        [Fact]
        public void J9_ClearLogEmptiesTheLog()
        {
            Open();
            Find<Button>("button_ClearLog").PerformClick();
            // Expected empty, so clearing removes the start-up text too.
            Assert.Equal("", Log);
        }

        [Fact]
        public void J10_InfoShowsTheProgramInformation()
        {
            Open();
            string[] box = ClickIntoMessageBox(Find<Button>("button_info"));
            // Index 0 is the caption, as ClickIntoMessageBox puts it first.
            Assert.Equal(T("info"), box[0]);
            Assert.Contains(T("info_text"), box);
        }

        [Fact]
        public void J11_SettingsComeBackOnTheNextStart()
        {
            Open();
            Find<TextBox>("textBox_SourceFolder").Text = source;
            Find<TextBox>("textBox_DestFolder").Text = dest;
            Find<RadioButton>("radio_Source_PNG").PerformClick();
            Find<RadioButton>("radio_Name_DateTime").PerformClick();
            Find<NumericUpDown>("numeric_JpegQuality").Value = 60;
            Find<RadioButton>("radio_Convert_PNG").PerformClick();
            Find<CheckBox>("check_DeleteSource").Checked = true;
            // Closing the form writes config.xml into the working folder, which is dir here.
            form.Close();
            Assert.True(File.Exists(Path.Combine(dir, "config.xml")));

            // A second form, started with the file in place, must restore every value set above.
            Open();
            Assert.Equal(source, Find<TextBox>("textBox_SourceFolder").Text);
            Assert.Equal(dest, Find<TextBox>("textBox_DestFolder").Text);
            Assert.True(Find<RadioButton>("radio_Source_PNG").Checked);
            Assert.True(Find<RadioButton>("radio_Name_DateTime").Checked);
            Assert.Equal(60, Find<NumericUpDown>("numeric_JpegQuality").Value);
            Assert.True(Find<RadioButton>("radio_Convert_PNG").Checked);
            Assert.True(Find<CheckBox>("check_DeleteSource").Checked);
        }

        [Fact]
        public void SavedQualityOutOfRangeComesBackAs95()
        {
            // Writes the file with the same XmlSerializer type the form uses; fields not set keep
            // their defaults.
            using (FileStream fs = new FileStream(Path.Combine(dir, "config.xml"), FileMode.Create))
                new XmlSerializer(typeof(Configs)).Serialize(fs, new Configs { jpegQuality = 30, sourceDelete = true });
            Open();
            // Quality 30 comes back as 95, while sourceDelete is still restored, so one bad value
            // does not discard the other settings.
            Assert.Equal(95, Find<NumericUpDown>("numeric_JpegQuality").Value);
            Assert.True(Find<CheckBox>("check_DeleteSource").Checked);
        }
    }
}
