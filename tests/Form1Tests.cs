using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

// Every test shares config.dat beside the program, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Macro.Tests
{
    /// <summary>
    /// Drives Form1 as Program starts it, through its controls and menu items. Run with
    /// stubs/linux.sh test, which wires the stand-ins for user32, gdi32 and the shell.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// BaseDirectory ends with a separator, so the file name is appended directly.
        /// </summary>
        static readonly string configPath = AppDomain.CurrentDomain.BaseDirectory + "config.dat";
        readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
        Form1 form;
        Timer answers;

        public Form1Tests()
        {
            Directory.CreateDirectory(folder);
            // The open and save dialogs start in the program's macro folder.
            Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "macro");
            // Each test starts with no config.dat, so Start creates a fresh one unless the test
            // writes it first.
            File.Delete(configPath);
        }

        /// <summary>
        /// The timer is stopped before the form goes, so it cannot answer anything afterwards.
        /// </summary>
        public void Dispose()
        {
            answers?.Dispose();
            form?.Dispose();
            Directory.Delete(folder, true);
            File.Delete(configPath);
        }

        /// <summary>
        /// Tests expect config.dat to be read or written by the time Show returns.
        /// </summary>
        Form1 Start()
        {
            form = new Form1();
            form.Show();
            return form;
        }

        /// <summary>Starts the program with config.dat naming a.ahk, which holds the given lines.</summary>
        Form1 StartWithScript(params string[] lines)
        {
            File.WriteAllLines(folder + "a.ahk", lines);
            // The saved path keeps folder's trailing separator, so path and name join without one.
            File.WriteAllLines(configPath, new[] { "lastopen_name=a.ahk", "lastopen_path=" + folder });
            return Start();
        }

        /// <summary>
        /// Controls looks only at the form's direct children, and the cast throws if the named
        /// control has another type.
        /// </summary>
        T Get<T>(string name) where T : Control => (T)form.Controls[name];
        RichTextBox Editor => Get<RichTextBox>("rTB_command");
        TextBox Var1 => Get<TextBox>("TB_var1");
        TextBox Var2 => Get<TextBox>("TB_var2");

        /// <summary>
        /// All the tested items sit in the drop-down of the first top-level menu.
        /// </summary>
        void Click(string menuItem) =>
            ((ToolStripMenuItem)form.MainMenuStrip.Items[0]).DropDownItems[menuItem].PerformClick();

        void Choose(string command) => Get<ComboBox>("CB_command").SelectedItem = command;

        void Insert() => Get<Button>("Btn_insert").PerformClick();

        /// <summary>Raises a control's event the way a key press or click in it would.</summary>
        static void Raise(Control control, string method, EventArgs e) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });

        /// <summary>
        /// Answers the modal dialogs that the next action opens, in turn, one step each: a timer
        /// that runs inside their message loop finds each new dialog.
        /// </summary>
        void Answer(params Action<Form>[] steps)
        {
            int next = 0;
            // The dialog just answered is skipped while it is still closing, so one step is not
            // spent on it twice.
            Form last = null;
            answers = new Timer { Interval = 50 };
            answers.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f != last && f.Visible);
                if (dialog != null)
                {
                    last = dialog;
                    // A dialog past the expected ones is cancelled, so a broken job fails instead of hanging.
                    (next < steps.Length ? steps[next++] : Press(DialogResult.Cancel))(dialog);
                }
            };
            answers.Start();
        }

        /// <summary>
        /// Setting DialogResult closes a modal form, and ShowDialog returns that value.
        /// </summary>
        static Action<Form> Press(DialogResult result) => dialog => dialog.DialogResult = result;

        /// <summary>Types a path as the file name of an open or save dialog, then accepts it.</summary>
        static Action<Form> ChooseFile(string path) => dialog =>
        {
            // The file name field is taken to be the first editable drop-down in the dialog; First
            // throws if there is none.
            ComboBox name = Descendants(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
            name.Text = path;
            ((Button)dialog.AcceptButton).PerformClick();
        };

        /// <summary>
        /// Depth first, with each control listed before its children.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        /// <summary>Chooses a command, then presses the keys in its field 變數1.</summary>
        void PressKeys(string command, params Keys[] keys)
        {
            Choose(command);
            // Focus is in 變數1, as it would be while typing there.
            form.ActiveControl = Var1;
            foreach (Keys key in keys)
                Raise(Var1, "OnKeyDown", new KeyEventArgs(key));
        }

        [Fact]
        public void Start_without_config_creates_it_and_keeps_the_editor_disabled()
        {
            Start();
            // With no config, both keys are written with empty values.
            Assert.Equal(new[] { "lastopen_name=", "lastopen_path=" }, File.ReadAllLines(configPath));
            Assert.False(Editor.Enabled);
            Assert.False(Get<ComboBox>("CB_command").Enabled);
        }

        [Fact]
        public void Start_reopens_the_script_named_in_config()
        {
            StartWithScript("a", "b");
            Assert.Equal("檔案名稱：a.ahk", Get<Label>("LB_filename").Text);
            // Each file line is shown followed by \n, so lines a and b read as "a\nb\n".
            Assert.Equal("a\nb\n", Editor.Text);
            Assert.True(Editor.Enabled);
            Assert.True(Get<Button>("Btn_compile").Enabled);
        }

        [Fact]
        public void Start_with_config_naming_a_missing_script_opens_nothing()
        {
            File.WriteAllLines(configPath, new[] { "lastopen_name=gone.ahk", "lastopen_path=" + folder });
            Start();
            Assert.Equal("檔案名稱：無", Get<Label>("LB_filename").Text);
            Assert.False(Editor.Enabled);
        }

        [Fact]
        public void New_names_an_untitled_script_and_enables_the_editor()
        {
            Start();
            Click("新增NToolStripMenuItem");
            Assert.Equal("檔案名稱：新增巨集.ahk", Get<Label>("LB_filename").Text);
            Assert.True(Editor.Enabled);
            Assert.True(Get<Button>("Btn_insert").Enabled);
        }

        [Fact]
        public void Save_writes_in_place_dropping_only_the_last_empty_line()
        {
            StartWithScript("a");
            // Split on \n, this gives x, "", y, "", and only the final empty piece is dropped.
            Editor.Text = "x\n\ny\n";
            Click("儲存SToolStripMenuItem");
            Assert.Equal(new[] { "x", "", "y" }, File.ReadAllLines(folder + "a.ahk"));
        }

        [Fact]
        public void Closing_rewrites_config_so_the_next_start_reopens_the_script()
        {
            StartWithScript("a");
            // With config.dat deleted after start, the asserted file can only come from closing.
            File.Delete(configPath);
            form.Close();
            Assert.Equal(new[] { "lastopen_name=a.ahk", "lastopen_path=" + folder }, File.ReadAllLines(configPath));
        }

        [Fact]
        public void Cancelling_the_save_dialog_leaves_the_edits_unsaved()
        {
            Start();
            Click("新增NToolStripMenuItem");
            Editor.Text = "x\n";
            // The first Cancel is for the save dialog of the untitled script; the other two answer
            // the prompts raised by Close.
            Answer(Press(DialogResult.Cancel), Press(DialogResult.Yes), Press(DialogResult.Cancel));
            Click("儲存SToolStripMenuItem");
            // Closing still asks, and Yes with the save dialog cancelled again keeps the window.
            form.Close();
            Assert.True(form.Visible);
            Assert.Equal("x\n", Editor.Text);
        }

        [Fact]
        public void Open_saves_unsaved_untitled_edits_through_the_save_dialog_first()
        {
            File.WriteAllLines(folder + "b.ahk", new[] { "b" });
            Start();
            Click("新增NToolStripMenuItem");
            Editor.Text = "x\n";
            // The open dialog picks b.ahk first. Yes to saving the edits then brings a save
            // dialog, which writes them to a.ahk.
            Answer(ChooseFile(folder + "b.ahk"), Press(DialogResult.Yes), ChooseFile(folder + "a.ahk"));
            Click("開啟OToolStripMenuItem");
            Assert.Equal(new[] { "x" }, File.ReadAllLines(folder + "a.ahk"));
            Assert.Equal("b\n", Editor.Text);
        }

        [Fact]
        public void New_keeps_the_edits_when_saving_them_fails()
        {
            StartWithScript("a");
            Editor.Text = "x\n";
            // The script has become a folder, so writing it fails.
            File.Delete(folder + "a.ahk");
            Directory.CreateDirectory(folder + "a.ahk");
            // Yes to saving the edits, then OK to the message reporting the failed write.
            Answer(Press(DialogResult.Yes), Press(DialogResult.OK));
            Click("新增NToolStripMenuItem");
            Assert.Equal("x\n", Editor.Text);
            Assert.Equal("檔案名稱：a.ahk", Get<Label>("LB_filename").Text);
        }

        [Fact]
        public void Run_and_open_folder_hand_the_script_and_its_folder_to_the_shell()
        {
            StartWithScript("a");
            // An opener that records what the shell asks it to open, first on PATH.
            File.WriteAllText(folder + "xdg-open", "#!/bin/sh\nrealpath \"$1\" >> \"$(dirname \"$0\")/opened\"\n");
            // The script must be executable; chmod runs directly rather than through the shell.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("chmod", "+x " + folder + "xdg-open") { UseShellExecute = false }).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            try
            {
                Get<Button>("Btn_start").PerformClick();
                Get<Button>("btn_open").PerformClick();
            }
            finally
            {
                // PATH is restored even if a click throws, so later tests see the real one.
                Environment.SetEnvironmentVariable("PATH", path);
            }
            // Run comes before open folder. realpath prints the folder without its trailing slash.
            Assert.Equal(new[] { folder + "a.ahk", folder.TrimEnd('/') }, File.ReadAllLines(folder + "opened"));
        }

        [Theory]
        [InlineData("送出滑鼠左鍵", "", "", "Send {LButton}\nSleep 100\n")]
        [InlineData("送出滑鼠右鍵", "", "", "Send {RButton}\nSleep 100\n")]
        [InlineData("循環 * 次", "3", "", "Loop 3   ;循環3次\n{\n\n}\n")]
        [InlineData("等待 * 毫秒", "500", "", "Sleep 500\n")]
        [InlineData("輸入文字", "hi", "", "SendInput {TEXT}hi\n")]
        [InlineData("移動滑鼠至座標 x , y", "10", "20", "CoordMode, Mouse , Screen\nMouseMove 10, 20   ;移動滑鼠\n")]
        public void Insert_puts_the_command_at_the_start_of_the_line_below(string command, string var1, string var2, string snippet)
        {
            StartWithScript("a", "b");
            Choose(command);
            Var1.Text = var1;
            Var2.Text = var2;
            Insert();
            // Without a click, the snippet goes between a and b. 變數1 is cleared after inserting.
            Assert.Equal("a\n" + snippet + "b\n", Editor.Text);
            Assert.Equal("", Var1.Text);
        }

        [Fact]
        public void Insert_of_the_frame_adds_the_F7_toggle_loop()
        {
            StartWithScript("a");
            Choose("基礎框架");
            Insert();
            Assert.StartsWith("a\n#MaxThreadsPerHotkey 2 \n$F7::", Editor.Text);
            Assert.EndsWith("return   ;腳本結束", Editor.Text);
        }

        [Theory]
        [InlineData("循環 * 次")]
        [InlineData("移動滑鼠至座標 x , y")]
        [InlineData("----------")]
        public void Insert_with_an_empty_field_or_a_separator_adds_nothing(string command)
        {
            StartWithScript("a", "b");
            Choose(command);
            // 變數2 is filled, but an empty 變數1 alone is enough to insert nothing.
            Var2.Text = "20";
            Insert();
            Assert.Equal("a\nb\n", Editor.Text);
        }

        [Fact]
        public void Insert_follows_the_clicked_line_and_goes_first_when_no_line_follows()
        {
            StartWithScript("a", "b");
            Choose("送出滑鼠左鍵");
            // Index 2 is the first character of b, after a and \n; the click lands one pixel
            // inside it.
            Point b = Editor.GetPositionFromCharIndex(2);
            Raise(Editor, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, b.X + 1, b.Y + 1, 0));
            Insert();
            Assert.Equal("a\nb\nSend {LButton}\nSleep 100\n", Editor.Text);

            Point last = Editor.GetPositionFromCharIndex(Editor.TextLength - 1);
            // 40 pixels below the last character no line follows, so the snippet goes first.
            Raise(Editor, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, last.X + 1, last.Y + 40, 0));
            Insert();
            Assert.StartsWith("Send {LButton}\nSleep 100\na\n", Editor.Text);
        }

        [Fact]
        public void Hotkey_shows_the_combination_and_inserts_its_code()
        {
            StartWithScript("a");
            // One key event carries the modifier bits along with A.
            PressKeys("設定快捷鍵", Keys.Control | Keys.A);
            Assert.Equal("Ctrl + A", Var1.Text);
            Insert();
            // In the hotkey line, ^ stands for Ctrl.
            Assert.Equal("a\n$^A::   ;設定快捷鍵為Ctrl+A\n", Editor.Text);
        }

        [Fact]
        public void Hotkey_of_modifiers_alone_is_cleared_on_release()
        {
            StartWithScript("a");
            // ShiftKey with the Shift bit is Shift pressed alone, so the text waits for a key
            // after "+ ".
            PressKeys("設定快捷鍵", Keys.ShiftKey | Keys.Shift);
            Assert.Equal("Shift + ", Var1.Text);
            // Releasing with no key added clears the field, so Insert adds nothing.
            Raise(Var1, "OnKeyUp", new KeyEventArgs(Keys.ShiftKey));
            Assert.Equal("", Var1.Text);
            Insert();
            Assert.Equal("a\n", Editor.Text);
        }

        [Fact]
        public void Send_keys_collects_each_key_and_inserts_a_send_for_each()
        {
            StartWithScript("a");
            PressKeys("送出按鍵 *", Keys.Enter, Keys.A, Keys.D5, Keys.Control | Keys.C);
            // Each key is added with a leading space; Enter and Ctrl are braced and D5 shows as 5.
            Assert.Equal(" {Enter} A 5 {Ctrl} C", Var1.Text);
            Insert();
            Assert.Equal("a\nSend {Enter}   ;送出按鍵{Enter}\nSleep 100\nSend A   ;送出按鍵A\nSleep 100\n" +
                "Send 5   ;送出按鍵5\nSleep 100\nSend {Ctrl}   ;送出按鍵{Ctrl}\nSleep 100\nSend C   ;送出按鍵C\nSleep 100\n", Editor.Text);
        }

        [Theory]
        [InlineData("按住 * 鍵不放", "Send {A down}   ;按住A\nSleep 100\n")]
        [InlineData("放開 * 鍵", "Send {A up}   ;放開A\nSleep 100\n")]
        public void Hold_and_release_record_the_key_down_or_up(string command, string snippet)
        {
            StartWithScript("a");
            PressKeys(command, Keys.A);
            Assert.Equal("A", Var1.Text);
            Insert();
            Assert.Equal("a\n" + snippet, Editor.Text);
        }

        [Fact]
        public void Count_fields_take_digits_only_and_text_takes_anything()
        {
            StartWithScript("a");
            Choose("等待 * 毫秒");
            var letter = new KeyPressEventArgs('x');
            var digit = new KeyPressEventArgs('7');
            Raise(Var1, "OnKeyPress", letter);
            Raise(Var1, "OnKeyPress", digit);
            // Handled set to true means the character is rejected.
            Assert.True(letter.Handled);
            Assert.False(digit.Handled);

            Choose("輸入文字");
            letter = new KeyPressEventArgs('x');
            Raise(Var1, "OnKeyPress", letter);
            Assert.False(letter.Handled);
        }

        [Fact]
        public void P_fills_the_coordinates_with_the_pointer_position()
        {
            StartWithScript("a");
            Choose("移動滑鼠至座標 x , y");
            // A key-down of P as Windows hands it to the hook: WM_KEYDOWN with a KBDLLHOOKSTRUCT.
            object hook = typeof(Form1).GetField("gHook", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // 24 bytes cover the structure on 64-bit; only vkCode, its first field, is written.
            IntPtr keyInfo = Marshal.AllocHGlobal(24);
            Marshal.WriteInt32(keyInfo, (int)Keys.P);
            hook.GetType().GetMethod("hookProc", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(hook, new object[] { 0, (IntPtr)0x100, keyInfo });
            Marshal.FreeHGlobal(keyInfo);
            // This holds only if the pointer does not move during the test.
            Assert.Equal(Control.MousePosition.X.ToString(), Var1.Text);
            Assert.Equal(Control.MousePosition.Y.ToString(), Var2.Text);
        }
    }
}
