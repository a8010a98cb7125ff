/*
 * Edits macro script files (.ahk) in a rich text box, builds script lines from a command picker
 * and a key-capture box, and saves, runs and compiles the open script. The shared state is
 * lastopen_name, lastopen_path and isSaved. A non-empty name enables the editing controls. An
 * empty path means the script has to pass through a save dialog before it can be written. isSaved
 * is cleared by any text change and set again only after a load or a write. Choosing a command
 * swaps the key handlers on TB_var1, and those handlers fill hotkeyCode, keyValue and hotkeyName,
 * which Btn_insert_Click then turns into lines below the last clicked line. config.dat in the
 * program folder carries the last open name and path between runs: the constructor reads it and
 * closing the form writes it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Macro
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Program folder, joined directly to names such as config.dat and macro, so it is used as
        /// a value that already ends in a separator.
        /// </summary>
        private string appPath = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Cleared by rTB_command_TextChanged on every text change, including changes made in code,
        /// so each load or clear sets it back to true afterwards.
        /// </summary>
        private bool isSaved = true;
        /// <summary>
        /// A single cmd.exe process object, configured once in the constructor and started and
        /// closed again on each compile() call.
        /// </summary>
        private Process p = new Process();
        /// <summary>
        /// Name of the open script file without its folder. Empty means no script is open, and the
        /// editing controls stay disabled.
        /// </summary>
        private string lastopen_name = "";
        /// <summary>
        /// Folder of the open script, always ending in the directory separator (a backslash on
        /// Windows) so it can be joined straight to lastopen_name. Empty means the script has
        /// never been written to disk.
        /// </summary>
        private string lastopen_path = "";
        /// <summary>
        /// Its KeyDown goes to gHook_KeyDown. It is hooked only while the mouse-coordinate command
        /// is selected and unhooked by commamd_Init.
        /// </summary>
        private GlobalKeyboardHook gHook;

        /// <summary>
        /// Win32 GDI call that reads one device capability for the given device context.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
        /// <summary>
        /// GDI capability indices: VERTRES is the logical vertical resolution and DESKTOPVERTRES is
        /// the physical one, and getScalingFactor takes their ratio.
        /// </summary>
        public enum DeviceCap
        {
            VERTRES = 10,
            DESKTOPVERTRES = 117
        }

        /// <summary>
        /// InitializeComponent has to run before ReadByTXT, because ReadByTXT writes into
        /// rTB_command and LB_filename.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            // Overrides the Font scaling mode that the designer sets.
            this.AutoScaleMode = AutoScaleMode.Dpi;
            gHook = new GlobalKeyboardHook();
            gHook.KeyDown += new KeyEventHandler(gHook_KeyDown);
            // Registers every Keys value with the hook, so any key reaches gHook_KeyDown while it
            // is hooked. Only P is acted on there.
            foreach (Keys key in Enum.GetValues(typeof(Keys)))
                gHook.HookedKeys.Add(key);
            this.StartPosition = FormStartPosition.CenterScreen;
            ReadByTXT();
            // ReadByTXT resets the name to empty when the remembered script cannot be read, so in
            // that case the controls stay disabled.
            if (lastopen_name != "")
            {
                rTB_command.Enabled = true;
                Btn_compile.Enabled = true;
                btn_open.Enabled = true;
                Btn_start.Enabled = true;
                Btn_insert.Enabled = true;
                CB_command.Enabled = true;
            }
            // 初始化編譯指令
            p.StartInfo.FileName = "cmd.exe";
            // Redirecting standard input and output requires UseShellExecute to be false.
            // compile() writes commands to standard input and reads the result from standard
            // output.
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.CreateNoWindow = true;
        }

        /// <summary>
        /// Empty. All setup happens in the constructor.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Ratio of physical to logical screen height. For example, a physical height of 1080 and a
        /// logical height of 864 give 1080 / 864 = 1.25.
        /// </summary>
        private float getScalingFactor()
        {
            // A Graphics built from a zero window handle gives a device context for the whole
            // screen.
            Graphics g = Graphics.FromHwnd(IntPtr.Zero);
            IntPtr desktop = g.GetHdc();
            int LogicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.VERTRES);
            int PhysicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.DESKTOPVERTRES);
            // The HDC from GetHdc is released before the Graphics object is disposed, so the two
            // calls stay paired.
            g.ReleaseHdc(desktop);
            g.Dispose();

            return (float)PhysicalScreenHeight / LogicalScreenHeight; // 1.25 = 125%
        }
        /// <summary>
        /// Reads config.dat as key=value lines. Only lines that split into exactly two parts count,
        /// so a value containing '=' is skipped. Then it reloads the remembered script. If the file
        /// does not exist, it creates one with both keys empty.
        /// </summary>
        private void ReadByTXT()
        {
            string key = "";
            string value = "";
            string configfilepath = appPath + @"config.dat";
            if (File.Exists(configfilepath))
            {
                foreach (string readLine in File.ReadAllLines(configfilepath, Encoding.Default))
                {
                    string[] s = readLine.Split('=');
                    if (s.Length == 2)
                    {
                        key = s[0];
                        value = s[1];
                        // When a key appears more than once, the later line wins.
                        if (key == "lastopen_name")
                        {
                            lastopen_name = value;
                        }
                        if (key == "lastopen_path")
                        {
                            lastopen_path = value;
                        }
                    }
                }
                // Tries to reload the last script from path + name. Any failure is caught below.
                if (lastopen_name != "")
                {
                    try
                    {
                        rTB_command.Clear();

                        // The file path is a plain concatenation, which relies on lastopen_path
                        // ending in a separator.
                        foreach (string readLine in File.ReadAllLines(lastopen_path + lastopen_name, Encoding.Default))
                        {
                            // Every line gets "\n" appended, so the text ends with an empty last
                            // line. WriteToMacroTXT drops that line again when saving.
                            rTB_command.AppendText(readLine + "\n");
                        }
                        LB_filename.Text = "檔案名稱：" + lastopen_name;
                        // AppendText fired TextChanged and cleared the flag, so it is set back
                        // after loading.
                        isSaved = true;
                    }
                    catch (Exception e)
                    {
                        // Clearing both values leaves the form in its no-script state, and the
                        // next WriteToTXT stores empty keys.
                        lastopen_name = "";
                        lastopen_path = "";
                        Console.WriteLine(e.ToString());
                    }
                }

            }
            else
            {
                try
                {
                    // Default config with both keys empty. The next start then opens no script.
                    string[] lines = new string[2] { "lastopen_name=", "lastopen_path=" };
                    File.Create(configfilepath).Close();
                    File.WriteAllLines(configfilepath, lines, Encoding.Default);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.ToString());
                }

            }
        }
        /// <summary>
        /// Overwrites the whole config with the current name and path. It is called when the form
        /// closes.
        /// </summary>
        private void WriteToTXT()
        {

            string[] lines = new string[2] { "lastopen_name=" + lastopen_name, "lastopen_path=" + lastopen_path };
            string configfilepath = appPath + @"config.dat";
            File.WriteAllLines(configfilepath, lines, Encoding.Default);
        }
        /// <summary>
        /// Writes the editor lines to path + name and drops only a trailing empty line. For
        /// example, Lines {"a", "", "b", ""} becomes a three-element array {"a", "", "b"}, so empty
        /// lines in the middle are kept. Empty text gives an empty file.
        /// </summary>
        private void WriteToMacroTXT()
        {
            string[] lines;
            if (rTB_command.Lines.Length != 0)
            {
                // The array is one shorter when the last line is empty, matching the break in the
                // copy loop below.
                if (rTB_command.Lines[rTB_command.Lines.Length - 1] == "")
                {
                    lines = new string[rTB_command.Lines.Length - 1];
                }
                else
                {
                    lines = new string[rTB_command.Lines.Length];
                }
            }
            else
            {
                lines = new string[rTB_command.Lines.Length];
            }

            string macrofilepath = lastopen_path + lastopen_name;
            for (int i = 0; i < rTB_command.Lines.Length; i++)
            {
                // This break only ever happens on the final element, so every slot in the shorter
                // array has already been filled.
                if (i == rTB_command.Lines.Length - 1 && rTB_command.Lines[i] == "")
                {
                    break;
                }
                else
                {
                    lines[i] = rTB_command.Lines[i];
                }
            }
            // WriteAllLines puts a line break after each line. That puts back the newline the
            // dropped empty line stood for.
            File.WriteAllLines(macrofilepath, lines, Encoding.Default);
            isSaved = true;
        }
        /// <summary>
        /// With no script open, it creates an untitled script with an empty path and enables the
        /// controls. With unsaved edits, it asks Yes/No/Cancel first. Otherwise it just resets to a
        /// new untitled script. The empty path sends the first save through the save dialog.
        /// </summary>
        private void 新增NToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lastopen_name == "")
            {
                lastopen_name = "新增巨集.ahk";
                lastopen_path = "";
                LB_filename.Text = "檔案名稱：" + lastopen_name;
                rTB_command.Enabled = true;
                Btn_compile.Enabled = true;
                btn_open.Enabled = true;
                Btn_start.Enabled = true;
                Btn_insert.Enabled = true;
                CB_command.Enabled = true;
            }
            else if (!isSaved)
            {
                string message = "請問您是否要儲存？";
                string caption = "儲存？";
                MessageBoxButtons buttons = MessageBoxButtons.YesNoCancel;
                DialogResult result;
                result = MessageBox.Show(message, caption, buttons);
                if (result == DialogResult.Yes)
                {
                    try
                    {
                        // An untitled script needs saveFile's dialog. A script with a known folder
                        // is written in place.
                        if (lastopen_path == "")
                        {
                            saveFile();
                        }
                        else
                        {
                            WriteToMacroTXT();
                        }

                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString(), "錯誤");
                    }
                    // A save that failed or was cancelled keeps the script as it is.
                    if (!isSaved)
                    {
                        return;
                    }
                }
                else if (result == DialogResult.Cancel)
                {
                    // Cancel keeps the current script and its edits unchanged.
                    return;
                }
                // A saved Yes and No both fall through to here and reset to an untitled script.
                lastopen_name = "新增巨集.ahk";
                lastopen_path = "";
                LB_filename.Text = "檔案名稱：" + lastopen_name;

                // Clear fires TextChanged, so isSaved is set to true after it and not before.
                rTB_command.Clear();
                isSaved = true;
            }
            else
            {
                lastopen_name = "新增巨集.ahk";
                lastopen_path = "";
                LB_filename.Text = "檔案名稱：" + lastopen_name;
                rTB_command.Clear();
                isSaved = true;
            }

        }

        /// <summary>
        /// The file is chosen first, and the unsaved-changes prompt comes only after the user has
        /// picked one. That prompt offers only Yes and No, and No discards the current edits.
        /// </summary>
        private void 開啟OToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog Openfile = new OpenFileDialog();
            Openfile.Multiselect = false;
            Openfile.Filter = "巨集檔案(.ahk)|*.ahk";
            // Starts in the macro folder under the program folder.
            Openfile.InitialDirectory = appPath + @"macro";

            if (Openfile.ShowDialog() == DialogResult.OK)
            {
                if (lastopen_name != "" && !isSaved)
                {
                    string message = "請問您是否要儲存？";
                    string caption = "儲存？";
                    MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                    if (MessageBox.Show(message, caption, buttons) == DialogResult.Yes)
                    {
                        try
                        {
                            // For an untitled script, saveFile shows its own save dialog before
                            // the chosen file is loaded.
                            saveFile();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.ToString(), "錯誤");
                        }
                        if (!isSaved)
                        {
                            // A failed or cancelled save stops here, so the chosen file is not
                            // loaded over unsaved text.
                            return;
                        }
                    }
                }
                rTB_command.Clear();
                string filePath = Openfile.FileName;
                foreach (string readLine in File.ReadAllLines(filePath, Encoding.Default))
                {
                    rTB_command.AppendText(readLine + "\n");
                }

                // Splits the chosen path at the last directory separator. For example, on Windows
                // "C:\m\a.ahk" gives the path "C:\m\", with the name coming from SafeFileName.
                lastopen_path = filePath.Substring(0, filePath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                // SafeFileName holds only the name part, which matches the lastopen_name format.
                lastopen_name = Openfile.SafeFileName;
                LB_filename.Text = "檔案名稱：" + lastopen_name;

                rTB_command.Enabled = true;
                Btn_compile.Enabled = true;
                btn_open.Enabled = true;
                Btn_start.Enabled = true;
                Btn_insert.Enabled = true;
                CB_command.Enabled = true;

                // Set last, because the AppendText calls above cleared the flag.
                isSaved = true;
            }
        }

        private void 儲存SToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Ctrl+S and the menu item both go through saveFile.
            saveFile();
        }
        /// <summary>
        /// With a known folder, writes in place. With only a name, asks where to save first.
        /// isSaved is set only by the write, so cancelling the dialog leaves the script unsaved.
        /// </summary>
        private void saveFile()
        {
            if (lastopen_path != "")
            {
                WriteToMacroTXT();
            }
            else if (lastopen_path == "" && lastopen_name != "")
            {
                // The dialog starts in the macro folder with the current name filled in.
                SaveFileDialog saveFileDlg = new SaveFileDialog();
                saveFileDlg.Filter = "巨集檔案(.ahk)|*.ahk";
                saveFileDlg.DefaultExt = "txt";
                saveFileDlg.AddExtension = true;
                saveFileDlg.InitialDirectory = appPath + @"macro";
                saveFileDlg.FileName = lastopen_name;
                if (saveFileDlg.ShowDialog() == DialogResult.OK && saveFileDlg.FileName != "")
                {
                    string filePath = saveFileDlg.FileName;
                    // Name is the text after the last directory separator, and the path is the text
                    // up to and including it.
                    this.lastopen_name = filePath.Substring(filePath.LastIndexOf(Path.DirectorySeparatorChar) + 1, filePath.Length - filePath.LastIndexOf(Path.DirectorySeparatorChar) - 1);
                    this.lastopen_path = filePath.Substring(0, filePath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                    // Creates or truncates the target file before it is written.
                    File.Create(lastopen_path + lastopen_name).Close();
                    WriteToMacroTXT();
                }
                // Runs even when the dialog was cancelled, in which case it shows the unchanged
                // name.
                LB_filename.Text = "檔案名稱：" + lastopen_name;
            }
        }
        /// <summary>
        /// Always asks for a location, even when the script already has a folder, and then
        /// retargets name and path to the chosen file. With no script open it does nothing.
        /// </summary>
        private void 另存新檔AToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lastopen_name != "")
            {
                SaveFileDialog saveFileDlg = new SaveFileDialog();
                saveFileDlg.Filter = "巨集檔案(.ahk)|*.ahk";
                saveFileDlg.DefaultExt = "txt";
                saveFileDlg.AddExtension = true;
                saveFileDlg.InitialDirectory = appPath + @"macro";
                saveFileDlg.FileName = lastopen_name;
                if (saveFileDlg.ShowDialog() == DialogResult.OK && saveFileDlg.FileName != "")
                {
                    string filePath = saveFileDlg.FileName;
                    this.lastopen_name = filePath.Substring(filePath.LastIndexOf(Path.DirectorySeparatorChar) + 1, filePath.Length - filePath.LastIndexOf(Path.DirectorySeparatorChar) - 1);
                    this.lastopen_path = filePath.Substring(0, filePath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                    File.Create(lastopen_path + lastopen_name).Close();
                    WriteToMacroTXT();
                }
                LB_filename.Text = "檔案名稱：" + lastopen_name;
            }
        }

        private void 結束XToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Application.Exit raises FormClosing, so the save prompt and config write in
            // Form1_FormClosing still run.
            Application.Exit();
        }
        private Point pos;
        /// <summary>
        /// Zero-based line of the last mouse click in the editor. Btn_insert_Click inserts below
        /// it. It starts at 0, so before any click, inserts go below the first line.
        /// </summary>
        private int rTB_line;
        /// <summary>
        /// Maps the click point to a character index and then to its line. Only mouse clicks update
        /// rTB_line; moving the caret with the keyboard does not.
        /// </summary>
        private void rTB_command_MouseDown(object sender, MouseEventArgs e)
        {
            pos.X = e.Location.X;
            pos.Y = e.Location.Y;
            int charindex = rTB_command.GetCharIndexFromPosition(pos);
            rTB_line = rTB_command.GetLineFromCharIndex(charindex);
        }
        /// <summary>
        /// Start index of the insertion line, set and read only in Btn_insert_Click.
        /// </summary>
        int firstCharIndex;
        private void rTB_command_TextChanged(object sender, EventArgs e)
        {
            // Every change marks the script unsaved, including loads, clears and inserts made in
            // code.
            isSaved = false;
        }


        /// <summary>
        /// Saves unsaved edits first, then starts the script file by name with its folder as the
        /// working directory. If the save dialog was cancelled for an untitled script, the start
        /// can fail with error 2, and the handler below offers to save.
        /// </summary>
        private void Btn_start_Click(object sender, EventArgs e)
        {
            try
            {
                if (!isSaved)
                {
                    saveFile();

                }
                System.Threading.Thread.Sleep(10);
                // Only the bare file name is passed. WorkingDirectory supplies the script's
                // folder.
                Process.Start(new ProcessStartInfo
                {
                    FileName = lastopen_name,
                    WorkingDirectory = lastopen_path,
                });
            }
            catch (Exception ex)
            {
                // NativeErrorCode on Win32Exception is the Win32 error. 2 (ERROR_FILE_NOT_FOUND)
                // means the script file does not exist on disk yet, so the user is offered a save.
                int code = (ex as System.ComponentModel.Win32Exception)?.NativeErrorCode ?? 0;
                if (code == 2)
                {
                    string message = "找不到相關檔案。 \n請問您是否要立即儲存？";
                    string caption = "儲存？";
                    MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                    if (MessageBox.Show(message, caption, buttons) == DialogResult.Yes)
                    {
                        saveFile();

                    }
                }
                else
                {
                    // Any other failure is shown as the full exception text.
                    MessageBox.Show(ex.ToString(), "錯誤");
                }
            }
        }

        /// <summary>
        /// With a known folder, it compiles right away if saved. Otherwise it asks: Yes writes
        /// first, and No compiles the copy on disk without the current edits. An untitled script
        /// goes through saveFile and is compiled only if that set a folder.
        /// </summary>
        private void Btn_compile_Click(object sender, EventArgs e)
        {
            if (lastopen_path != "")
            {
                if (isSaved)
                {
                    compile();
                }
                else
                {
                    string message = "請問您是否要儲存？";
                    string caption = "儲存？";
                    MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                    DialogResult result;
                    result = MessageBox.Show(message, caption, buttons);
                    if (result == DialogResult.Yes)
                    {
                        try
                        {
                            WriteToMacroTXT();
                            compile();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.ToString(), "錯誤");
                        }
                    }
                    else if (result == DialogResult.No)
                    {
                        compile();
                    }
                }
            }
            else
            {
                // saveFile shows the dialog here. A cancel leaves the path empty, so the check
                // below skips compiling.
                saveFile();
                if (lastopen_path != "")
                {
                    compile();
                }
            }
        }

        private void btn_open_Click(object sender, EventArgs e)
        {
            if (lastopen_path != "")
            {
                // Starting a folder path opens it in the shell's file browser.
                Process.Start(lastopen_path);
            }
        }
        /// <summary>
        /// Runs cmd.exe, sends the compiler command and then "exit" so that ReadToEnd can return,
        /// and reports success only when the output contains "Successfully". For example, path
        /// "C:\m\" and name "a.ahk" give compiler\Ahk2Exe.exe /in "C:\m\a.ahk".
        /// </summary>
        private void compile()
        {
            // The compiler path is relative. No working directory is set on p, so cmd resolves it
            // against the program's current directory.
            var command = @"compiler\Ahk2Exe.exe /in " + "\"" + lastopen_path + lastopen_name + "\"";

            p.Start();
            p.StandardInput.WriteLine(command); //輸入Command
            p.StandardInput.WriteLine("exit");
            command = p.StandardOutput.ReadToEnd();
            // Close frees the finished process, so the same Process object can be started again on
            // the next compile.
            p.Close();

            if (command.IndexOf("Successfully") >= 0)
            {
                MessageBox.Show("編譯成功", "編譯");
            }
            else
            {
                MessageBox.Show("編譯失敗", "編譯");
            }
        }
        /// <summary>
        /// Builds a snippet from the selected command by substring match and inserts it at the
        /// start of the line after rTB_line. Separator items, which contain "--", produce nothing.
        /// So does any command whose required box is empty. In every case both input boxes are
        /// cleared afterwards.
        /// </summary>
        private void Btn_insert_Click(object sender, EventArgs e)
        {
            string adstr = "";

            if (CB_command.SelectedItem == null)
            {
                return;
            }

            if (CB_command.SelectedItem.ToString().IndexOf("--") >= 0)
            {
                adstr = "";
            }
            else if (CB_command.SelectedItem.ToString().IndexOf("基礎框架") >= 0)
            {
                // A fixed template: F7 toggles PressKey, and the loop runs until the toggle is
                // turned off again.
                adstr = "#MaxThreadsPerHotkey 2 \n$F7::   ;快捷鍵 \nPressKey := ! PressKey \n\n" +
                        "Loop   ;無限迴圈 \n{ \n    If ! PressKey \n        Break\n" +
                        "Sleep 10\n" + ";其他功能請加在此行以下 \n\n" + "} \nreturn   ;腳本結束";
            }
            else if (CB_command.SelectedItem.ToString().IndexOf("送出滑鼠左鍵") >= 0)
            {
                adstr = "Send {LButton}\nSleep 100\n";
            }
            else if (CB_command.SelectedItem.ToString().IndexOf("送出滑鼠右鍵") >= 0)
            {
                adstr = "Send {RButton}\nSleep 100\n";
            }
            else if (CB_command.SelectedItem.ToString().IndexOf("循環 * 次") >= 0)
            {
                if (TB_var1.Text != "")
                {
                    // The count is used as typed, with OnlyNum limiting keystrokes to digits. For
                    // example, 5 gives "Loop 5" followed by an empty brace block.
                    adstr = "Loop " + TB_var1.Text + "   ;循環" + TB_var1.Text + "次\n{\n\n}\n";
                }
            }
            else if (CB_command.SelectedItem.ToString().IndexOf("等待 * 毫秒") >= 0)
            {
                if (TB_var1.Text != "")
                {
                    adstr = "Sleep " + TB_var1.Text + "\n";
                }

            }
            else if (CB_command.SelectedItem.ToString().IndexOf("輸入文字") >= 0)
            {
                if (TB_var1.Text != "")
                {
                    adstr = "SendInput {TEXT}" + TB_var1.Text + "\n";
                }
            }
            else if (CB_command.SelectedItem.ToString().IndexOf("設定快捷鍵") >= 0)
            {
                if (TB_var1.Text != "")
                {
                    // Uses hotkeyCode from HotkeyDown with spaces removed. For example, Ctrl+Alt+A
                    // gives "^!A", which becomes "$^!A::". Delete's " Delete" loses its leading
                    // space here.
                    adstr = "$" + hotkeyCode.Replace(" ", "") + "::   ;設定快捷鍵為" + keyValue.Replace(" ", "") + "\n";
                }
            }
            else if (CB_command.SelectedItem.ToString().IndexOf("送出按鍵 *") >= 0)
            {
                if (TB_var1.Text != "")
                {
                    // Each non-empty space-separated token from SendkeyDown becomes its own Send
                    // line. For example, " {Ctrl} C" gives "Send {Ctrl}" and "Send C", each
                    // followed by Sleep 100.
                    string[] strlist = hotkeyName.ToString().Split(
                    new char[] { ' ' });
                    foreach (string str in strlist)
                    {
                        if (str != "")
                        {
                            adstr += "Send " + str + "   ;送出按鍵" + str + "\nSleep 100\n";
                        }
                    }
                }

            }
            else if (CB_command.SelectedItem.ToString().IndexOf("按住 * 鍵不放") >= 0)
            {
                if (TB_var1.Text != "")
                {
                    // hotkeyCode already carries the " down" suffix from HoldkeyDown, for example
                    // "Send {Shift down}".
                    adstr = "Send {" + hotkeyCode + "}" + "   ;按住" + keyValue.Replace(" ", "") + "\nSleep 100\n";

                }

            }
            else if (CB_command.SelectedItem.ToString().IndexOf("放開 * 鍵") >= 0)
            {
                if (TB_var1.Text != "")
                {
                    adstr = "Send {" + hotkeyCode + "}" + "   ;放開" + keyValue.Replace(" ", "") + "\nSleep 100\n";

                }

            }
            else if (CB_command.SelectedItem.ToString().IndexOf("移動滑鼠至座標 x , y") >= 0)
            {
                if (TB_var1.Text != "" && TB_var2.Text != "")
                {
                    // Coordinates are written as they appear in the boxes. Values filled in by
                    // gHook_KeyDown can have decimals.
                    adstr = "CoordMode, Mouse , Screen" + "\nMouseMove " + TB_var1.Text + ", " + TB_var2.Text + "   ;移動滑鼠\n";
                }
            }

            if (adstr != "")
            {
                // Line rTB_line + 1 is the line below the click. GetFirstCharIndexFromLine returns
                // -1 when there is no such line, and the snippet then goes to the very start of
                // the text.
                firstCharIndex = rTB_command.GetFirstCharIndexFromLine(rTB_line + 1);
                if (firstCharIndex != -1)
                {
                    // Replacing the whole Text fires TextChanged, which marks the script unsaved.
                    rTB_command.Text = rTB_command.Text.Insert(firstCharIndex, adstr);
                }
                else
                {
                    rTB_command.Text = rTB_command.Text.Insert(0, adstr);
                }
            }
            TB_var1.Clear();
            TB_var2.Clear();
        }


        /// <summary>
        /// Every branch first calls commamd_Init, which removes all the TB_var1 key handlers and
        /// unhooks the global hook. It then attaches the handlers for the chosen command, so at
        /// most one copy of each handler is attached at a time.
        /// </summary>
        private void CB_command_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CB_command.SelectedItem.ToString().IndexOf("--") >= 0)
            {
                commamd_Init();
            }
            else if (CB_command.SelectedItem.ToString().IndexOf("基礎框架") >= 0)
            {
                commamd_Init(false, false, false, false, "備註：；號為註解，可無視");
            }
            else if (CB_command.SelectedItem.ToString().IndexOf("送出滑鼠左鍵") >= 0)
            {
                commamd_Init();
            }
            else if (CB_command.SelectedItem.ToString().IndexOf("送出滑鼠右鍵") >= 0)
            {
                commamd_Init();
            }
            else if (CB_command.SelectedItem.ToString().IndexOf("循環 * 次") >= 0)
            {
                commamd_Init(true, false, true, false, "備註：在下方輸入循環次數", "循環次數：", "變數2");
                TB_var1.KeyDown += new KeyEventHandler(None_down);
                TB_var1.KeyUp += new KeyEventHandler(None_up);
                TB_var1.KeyPress += new KeyPressEventHandler(OnlyNum);
                // Disabling the IME keeps composed input out of the box, so only the keystrokes
                // that OnlyNum allows arrive.
                TB_var1.ImeMode = ImeMode.Disable;
            }
            else if (CB_command.SelectedItem.ToString().IndexOf("等待 * 毫秒") >= 0)
            {
                commamd_Init(true, false, true, false, "備註：1000毫秒為1秒，\n由於系統的緣故可能會等待更久時間", "毫秒數：", "變數2");
                TB_var1.KeyDown += new KeyEventHandler(None_down);
                TB_var1.KeyUp += new KeyEventHandler(None_up);
                TB_var1.KeyPress += new KeyPressEventHandler(OnlyNum);
                TB_var1.ImeMode = ImeMode.Disable;
            }
            else if (CB_command.SelectedItem.ToString().IndexOf("輸入文字") >= 0)
            {
                commamd_Init(true, false, true, false, "備註：在下方輸入文字", "文字：", "變數2");
                TB_var1.KeyDown += new KeyEventHandler(None_down);
                TB_var1.KeyUp += new KeyEventHandler(None_up);
                TB_var1.KeyPress += new KeyPressEventHandler(AllPass);
                // Text input allows the IME again, and AllPass lets every character through.
                TB_var1.ImeMode = ImeMode.NoControl;
            }
            else if (CB_command.SelectedItem.ToString().IndexOf("設定快捷鍵") >= 0)
            {
                commamd_Init(true, false, true, false, "備註：在下方按下要設定的按鍵", "快捷鍵：", "變數2");
                TB_var1.KeyDown += new KeyEventHandler(HotkeyDown);
                TB_var1.KeyUp += new KeyEventHandler(HotkeyUp);
                TB_var1.KeyPress += new KeyPressEventHandler(None_press);
                TB_var1.ImeMode = ImeMode.Disable;

            }
            else if (CB_command.SelectedItem.ToString().IndexOf("送出按鍵 *") >= 0)
            {
                commamd_Init(true, false, true, false, "備註：在下方按下要送出的按鍵，\n可送出多個按鍵，各按鍵以空白區隔", "按鍵：", "變數2");
                // A fresh builder discards keys gathered for an earlier send command.
                hotkeyName = new StringBuilder();
                TB_var1.KeyDown += new KeyEventHandler(SendkeyDown);
                TB_var1.KeyUp += new KeyEventHandler(None_up);
                TB_var1.KeyPress += new KeyPressEventHandler(None_press);
                TB_var1.ImeMode = ImeMode.Disable;
            }
            else if (CB_command.SelectedItem.ToString().IndexOf("按住 * 鍵不放") >= 0)
            {
                commamd_Init(true, false, true, false, "備註：在下方按下要設定的按鍵", "按鍵：", "變數2");
                hotkeyName.Clear();
                TB_var1.KeyDown += new KeyEventHandler(HoldkeyDown);
                TB_var1.KeyUp += new KeyEventHandler(None_up);
                TB_var1.KeyPress += new KeyPressEventHandler(None_press);
                TB_var1.ImeMode = ImeMode.Disable;
            }
            else if (CB_command.SelectedItem.ToString().IndexOf("放開 * 鍵") >= 0)
            {
                commamd_Init(true, false, true, false, "備註：在下方按下要設定的按鍵", "按鍵：", "變數2");
                hotkeyName.Clear();
                // Hold and release share HoldkeyDown. It picks the " down" or " up" suffix from
                // the selected item.
                TB_var1.KeyDown += new KeyEventHandler(HoldkeyDown);
                TB_var1.KeyUp += new KeyEventHandler(None_up);
                TB_var1.KeyPress += new KeyPressEventHandler(None_press);
                TB_var1.ImeMode = ImeMode.Disable;
            }
            else if (CB_command.SelectedItem.ToString().IndexOf("移動滑鼠至座標 x , y") >= 0)
            {
                commamd_Init(true, true, true, true, "備註：按下P鍵會記錄滑鼠目前的座標", "座標X：", "座標Y：");
                // The global hook is active only while this item is selected. The next
                // commamd_Init unhooks it.
                gHook.hook();
            }
        }
        /// <summary>
        /// Defaults hide every input and reset the labels. Removing a handler with a new delegate
        /// works because delegates compare by target and method, and removing one that is not
        /// attached has no effect.
        /// </summary>
        private void commamd_Init(bool lbvar1V = false, bool lbvar2V = false, bool tbvar1V = false, bool tbvar2V = false, string tipsT = "備註：無", string lbvar1T = "變數1", string lbvar2T = "變數2")
        {
            LB_var1.Visible = lbvar1V;
            LB_var2.Visible = lbvar2V;
            TB_var1.Visible = tbvar1V;
            TB_var2.Visible = tbvar2V;
            Lb_tips.Text = tipsT;
            LB_var1.Text = lbvar1T;
            LB_var2.Text = lbvar2T;
            TB_var1.Clear();
            TB_var2.Clear();
            TB_var1.KeyDown -= new KeyEventHandler(None_down);
            TB_var1.KeyUp -= new KeyEventHandler(None_up);
            TB_var1.KeyPress -= new KeyPressEventHandler(None_press);
            TB_var1.KeyPress -= new KeyPressEventHandler(OnlyNum);
            TB_var1.KeyPress -= new KeyPressEventHandler(AllPass);
            TB_var1.KeyDown -= new KeyEventHandler(HotkeyDown);
            TB_var1.KeyDown -= new KeyEventHandler(SendkeyDown);
            TB_var1.KeyUp -= new KeyEventHandler(HotkeyUp);
            TB_var1.KeyDown -= new KeyEventHandler(HoldkeyDown);
            gHook.unhook();
        }


        /// <summary>
        /// Empty. Box contents are handled by the key handlers.
        /// </summary>
        private void TB_var1_TextChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// On P, the position is multiplied by the scale factor to give physical pixels.
        /// For example, X 800 at 1.25 gives 1000. At fractional scales the result can have
        /// decimals.
        /// </summary>
        private void gHook_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.P)
            {
                float f = getScalingFactor();
                // Control.MousePosition is in screen coordinates, which matches the CoordMode
                // Screen line that Btn_insert_Click writes.
                TB_var1.Text = (Control.MousePosition.X * f).ToString();
                TB_var2.Text = (Control.MousePosition.Y * f).ToString();

            }
        }

        /// <summary>
        /// Blocks every typed character except backspace, so the box text comes only from the
        /// KeyDown handlers.
        /// </summary>
        private void None_press(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != '\b')
            {
                e.Handled = true;
            }
        }
        private void None_down(object sender, KeyEventArgs e)
        {

        }
        private void None_up(object sender, KeyEventArgs e)
        {

        }
        /// <summary>
        /// Leaves every character unhandled, so any typed text stays in the box.
        /// </summary>
        private void AllPass(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != '\b')
            {
                e.Handled = false;
            }
        }
        /// <summary>
        /// Allows only '0' to '9' and backspace.
        /// </summary>
        private void OnlyNum(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != '\b')
            {
                // Marks anything outside '0' to '9' as handled, which keeps it out of the box.
                if (e.KeyChar < '0' || e.KeyChar > '9')
                {
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Script-syntax form of the captured key, for example "^+F5". It is read by the hotkey,
        /// hold and release inserts.
        /// </summary>
        private StringBuilder hotkeyCode = new StringBuilder();
        /// <summary>
        /// Readable form shown in the box, for example "Ctrl + Shift + F5".
        /// </summary>
        private StringBuilder keyValue = new StringBuilder();
        /// <summary>
        /// Space-separated send keys gathered by SendkeyDown. It is split into Send lines on
        /// insert.
        /// </summary>
        private StringBuilder hotkeyName = new StringBuilder();
        /// <summary>
        /// Rebuilds keyValue and hotkeyCode from scratch on each key press. Modifiers come first in
        /// the order Ctrl, Alt, Shift. For example, Ctrl+Shift+F5 gives "Ctrl + Shift + F5" and
        /// "^+F5". A modifier pressed alone leaves a trailing "+", which HotkeyUp clears.
        /// </summary>
        private void HotkeyDown(object sender, KeyEventArgs e)
        {
            keyValue = new StringBuilder();
            hotkeyCode = new StringBuilder();
            keyValue.Length = 0;
            hotkeyCode.Length = 0;
            keyValue.Append("");
            hotkeyCode.Append("");

            if (e.Modifiers != Keys.None)
            {
                if (e.Control == true)
                {
                    keyValue.Append("Ctrl + ");
                    hotkeyCode.Append("^");
                }
                if (e.Alt == true)
                {
                    keyValue.Append("Alt + ");
                    hotkeyCode.Append("!");
                }
                if (e.Shift == true)
                {
                    keyValue.Append("Shift + ");
                    hotkeyCode.Append("+");
                }
            }

            // Covers Space through Down, Insert and Delete, A to Z, and F1 to F12.
            if ((e.KeyCode >= Keys.Space && e.KeyCode <= Keys.Down) || ((e.KeyCode >= Keys.Insert && e.KeyCode <= Keys.Delete) || ((e.KeyCode >= Keys.A && e.KeyCode <= Keys.Z) || (e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F12))))
            {
                // PageUp and PageDown are written as PgUp and PgDn.
                if (e.KeyCode == Keys.PageUp)
                {
                    keyValue.Append(e.KeyCode);
                    hotkeyCode.Append("PgUp");

                }
                else if (e.KeyCode == Keys.PageDown)
                {
                    // The box shows "PageDown", while the script form becomes "PgDn".
                    keyValue.Append("PageDown");
                    hotkeyCode.Append("PgDn");
                }
                else if (e.KeyCode == Keys.Delete)
                {
                    keyValue.Append(" Delete");
                    // The leading space is removed by the Replace calls in Btn_insert_Click.
                    hotkeyCode.Append(" Delete");
                }
                else
                {
                    keyValue.Append(e.KeyCode);
                    hotkeyCode.Append(e.KeyCode);
                }
            }
            else if (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9 || e.KeyCode == Keys.Escape)
            {
                keyValue.Append(e.KeyCode);
                hotkeyCode.Append(e.KeyCode);

            }
            else if (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9)
            {
                // Digit-row keys are named like "D5", so the first character is dropped to leave
                // "5".
                keyValue.Append(e.KeyCode.ToString().Substring(1));
                hotkeyCode.Append(e.KeyCode.ToString().Substring(1));
            }
            else if (e.KeyCode == Keys.Enter)
            {
                keyValue.Append("Enter");
                hotkeyCode.Append("Enter");
            }

            this.ActiveControl.Text = "";
            // The key handlers are attached only to TB_var1, so the focused control receiving the
            // text is that box. The text is set here because None_press blocks typed characters.
            this.ActiveControl.Text = keyValue.ToString();
        }
        /// <summary>
        /// Starts from the current box text and appends one token per key press, so repeated
        /// presses build a list. For example, pressing A and then Ctrl+C gives " A {Ctrl} C". Named
        /// keys go in braces, and letters and digits are written bare.
        /// </summary>
        private void SendkeyDown(object sender, KeyEventArgs e)
        {
            hotkeyName = new StringBuilder();
            hotkeyName.Append(this.ActiveControl.Text);
            if (e.Modifiers != Keys.None)
            {
                if (e.Control == true)
                {
                    hotkeyName.Append(" {Ctrl}");
                }
                if (e.Alt == true)
                {
                    hotkeyName.Append(" {Alt}");
                }
                if (e.Shift == true)
                {
                    hotkeyName.Append(" {Shift}");
                }
            }
            if ((e.KeyCode >= Keys.Space && e.KeyCode <= Keys.Down) || ((e.KeyCode >= Keys.Insert && e.KeyCode <= Keys.Delete) || ((e.KeyCode >= Keys.A && e.KeyCode <= Keys.Z) || (e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F12))))
            {
                if (e.KeyCode == Keys.PageUp)
                {
                    hotkeyName.Append(" {PgUp}");
                }
                else if (e.KeyCode == Keys.PageDown)
                {
                    hotkeyName.Append(" {PgDn}");
                }
                else if (e.KeyCode >= Keys.Space && e.KeyCode <= Keys.Down
                    || e.KeyCode >= Keys.Insert && e.KeyCode <= Keys.Delete
                    || e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F12)
                {

                    hotkeyName.Append(" {" + e.KeyCode + "}");
                }
                else
                {
                    // Only A to Z reach here, because the other outer ranges are caught by the
                    // check above, so letters are appended without braces.
                    hotkeyName.Append(" " + e.KeyCode);
                }
            }
            else if (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9)
            {
                hotkeyName.Append(" " + e.KeyCode.ToString().Substring(1));
            }
            else if (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9 || e.KeyCode == Keys.Escape)
            {
                hotkeyName.Append(" {" + e.KeyCode + "}");
            }
            else if (e.KeyCode == Keys.Enter)
            {
                hotkeyName.Append(" {Enter}");
            }

            this.ActiveControl.Text = hotkeyName.ToString();
        }
        /// <summary>
        /// Like HotkeyDown, but modifiers are written as bare names with no separator, and a suffix
        /// is added for the selected item. For example, pressing Shift alone on the hold command
        /// gives the box "Shift" and hotkeyCode "Shift down".
        /// </summary>
        private void HoldkeyDown(object sender, KeyEventArgs e)
        {
            keyValue = new StringBuilder();
            hotkeyCode = new StringBuilder();
            keyValue.Length = 0;
            hotkeyCode.Length = 0;
            keyValue.Append("");
            hotkeyCode.Append("");

            if (e.Modifiers != Keys.None)
            {
                if (e.Control == true)
                {
                    keyValue.Append("Ctrl");
                    hotkeyCode.Append("Ctrl");
                }
                if (e.Alt == true)
                {
                    keyValue.Append("Alt");
                    hotkeyCode.Append("Alt");
                }
                if (e.Shift == true)
                {
                    keyValue.Append("Shift");
                    hotkeyCode.Append("Shift");
                }
            }

            if ((e.KeyCode >= Keys.Space && e.KeyCode <= Keys.Down) || ((e.KeyCode >= Keys.Insert && e.KeyCode <= Keys.Delete) || ((e.KeyCode >= Keys.A && e.KeyCode <= Keys.Z) || (e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F12))))
            {
                if (e.KeyCode == Keys.PageUp)
                {
                    keyValue.Append(e.KeyCode);
                    hotkeyCode.Append("PgUp");

                }
                else if (e.KeyCode == Keys.PageDown)
                {
                    keyValue.Append("PageDown");
                    hotkeyCode.Append("PgDn");
                }
                else if (e.KeyCode >= Keys.Space && e.KeyCode <= Keys.Down
                    || e.KeyCode == Keys.Insert || e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F12)
                {

                    keyValue.Append(e.KeyCode);
                    hotkeyCode.Append(e.KeyCode);
                }
                else if (e.KeyCode == Keys.Delete)
                {
                    // The box shows " Delete", while the script form is "Delete".
                    keyValue.Append(" " + e.KeyCode);
                    hotkeyCode.Append(e.KeyCode);
                }
                else
                {
                    keyValue.Append(e.KeyCode);
                    hotkeyCode.Append(e.KeyCode);
                }
            }
            else if (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9 || e.KeyCode == Keys.Escape)
            {
                keyValue.Append(e.KeyCode);
                hotkeyCode.Append(e.KeyCode);

            }
            else if (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9 || e.KeyCode == Keys.Escape)
            {
                keyValue.Append(e.KeyCode.ToString().Substring(1));
                hotkeyCode.Append(e.KeyCode.ToString().Substring(1));
            }
            else if (e.KeyCode == Keys.Enter)
            {
                keyValue.Append("Enter");
                hotkeyCode.Append("Enter");
            }
            // The suffix is added only to the script form, never to the text shown in the box.
            if (CB_command.SelectedItem.ToString().IndexOf("按住 * 鍵不放") >= 0)
            {
                hotkeyCode.Append(" down");
            }
            else if (CB_command.SelectedItem.ToString().IndexOf("放開 * 鍵") >= 0)
            {
                hotkeyCode.Append(" up");
            }
            this.ActiveControl.Text = "";
            this.ActiveControl.Text = keyValue.ToString();
        }

        /// <summary>
        /// If the trimmed box text ends in "+", only modifiers were held when the key came up. In
        /// that case the box and hotkeyCode are cleared. For example, "Ctrl + " trims to "Ctrl +"
        /// and is cleared.
        /// </summary>
        private void HotkeyUp(object sender, KeyEventArgs e)
        {
            string TB_str = this.ActiveControl.Text.TrimEnd();
            if (TB_str.Length >= 1)
            {
                if (TB_str.Substring(TB_str.Length - 1) == "+")
                {
                    this.ActiveControl.Text = "";
                    hotkeyCode = new StringBuilder();
                }
            }
        }

        /// <summary>
        /// If there are unsaved edits, it asks Yes/No/Cancel. Yes writes in place, or asks where to
        /// save for an untitled script. No closes without saving, and Cancel keeps the window open.
        /// Whenever a folder is known, config.dat is rewritten at the end so the next start reopens
        /// this script.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (lastopen_name != "" && !isSaved)
            {
                string message = "請問您是否要儲存？";
                string caption = "儲存？";
                MessageBoxButtons buttons = MessageBoxButtons.YesNoCancel;
                DialogResult result;
                result = MessageBox.Show(message, caption, buttons);
                if (result == DialogResult.Yes)
                {
                    if (lastopen_path != "")
                    {
                        try
                        {
                            WriteToMacroTXT();
                            WriteToTXT();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.ToString(), "錯誤");
                        }
                    }
                    else
                    {
                        SaveFileDialog saveFileDlg = new SaveFileDialog();
                        saveFileDlg.Filter = "巨集檔案(.ahk)|*.ahk";
                        saveFileDlg.DefaultExt = "txt";
                        saveFileDlg.AddExtension = true;
                        saveFileDlg.InitialDirectory = appPath + @"macro";
                        saveFileDlg.FileName = lastopen_name;
                        // Follows the same steps as saveFile's dialog branch, and also updates
                        // config.dat.
                        if (saveFileDlg.ShowDialog() == DialogResult.OK && saveFileDlg.FileName != "")
                        {
                            string filePath = saveFileDlg.FileName;
                            this.lastopen_name = filePath.Substring(filePath.LastIndexOf(Path.DirectorySeparatorChar) + 1, filePath.Length - filePath.LastIndexOf(Path.DirectorySeparatorChar) - 1);
                            this.lastopen_path = filePath.Substring(0, filePath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                            File.Create(lastopen_path + lastopen_name).Close();
                            WriteToMacroTXT();
                            WriteToTXT();
                        }
                    }
                    // A save that failed or was cancelled keeps the window open.
                    e.Cancel = !isSaved;
                }
                else if (result == DialogResult.Cancel)
                {
                    // Cancel keeps the window open, but the config write below still runs.
                    e.Cancel = true;
                }
            }
            if (lastopen_path != "")
            {
                // Runs on every close where the script has a folder, including when the user
                // answered No.
                WriteToTXT();
            }
        }
    }

}
