namespace Macro
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.檔案FToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.新增NToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.開啟OToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.儲存SToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.另存新檔AToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.結束XToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LB_filename = new System.Windows.Forms.Label();
            this.rTB_command = new System.Windows.Forms.RichTextBox();
            this.Btn_insert = new System.Windows.Forms.Button();
            this.CB_command = new System.Windows.Forms.ComboBox();
            this.Lb_tips = new System.Windows.Forms.Label();
            this.Lb_choise = new System.Windows.Forms.Label();
            this.LB_var1 = new System.Windows.Forms.Label();
            this.TB_var1 = new System.Windows.Forms.TextBox();
            this.LB_var2 = new System.Windows.Forms.Label();
            this.TB_var2 = new System.Windows.Forms.TextBox();
            this.Btn_start = new System.Windows.Forms.Button();
            this.Btn_compile = new System.Windows.Forms.Button();
            this.btn_open = new System.Windows.Forms.Button();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.FromArgb(204, 231, 199);
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.檔案FToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(624, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // 檔案FToolStripMenuItem
            // 
            this.檔案FToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.新增NToolStripMenuItem,
            this.開啟OToolStripMenuItem,
            this.toolStripSeparator,
            this.儲存SToolStripMenuItem,
            this.另存新檔AToolStripMenuItem,
            this.toolStripSeparator1,
            this.結束XToolStripMenuItem});
            this.檔案FToolStripMenuItem.Name = "檔案FToolStripMenuItem";
            this.檔案FToolStripMenuItem.Size = new System.Drawing.Size(57, 20);
            this.檔案FToolStripMenuItem.Text = "檔案(&F)";
            // 
            // 新增NToolStripMenuItem
            // 
            this.新增NToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("新增NToolStripMenuItem.Image")));
            this.新增NToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.新增NToolStripMenuItem.Name = "新增NToolStripMenuItem";
            this.新增NToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
            this.新增NToolStripMenuItem.Size = new System.Drawing.Size(165, 26);
            this.新增NToolStripMenuItem.Text = "新增(&N)";
            this.新增NToolStripMenuItem.Click += new System.EventHandler(this.新增NToolStripMenuItem_Click);
            // 
            // 開啟OToolStripMenuItem
            // 
            this.開啟OToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("開啟OToolStripMenuItem.Image")));
            this.開啟OToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.開啟OToolStripMenuItem.Name = "開啟OToolStripMenuItem";
            this.開啟OToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
            this.開啟OToolStripMenuItem.Size = new System.Drawing.Size(165, 26);
            this.開啟OToolStripMenuItem.Text = "開啟(&O)";
            this.開啟OToolStripMenuItem.Click += new System.EventHandler(this.開啟OToolStripMenuItem_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(162, 6);
            // 
            // 儲存SToolStripMenuItem
            // 
            this.儲存SToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("儲存SToolStripMenuItem.Image")));
            this.儲存SToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.儲存SToolStripMenuItem.Name = "儲存SToolStripMenuItem";
            this.儲存SToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S;
            this.儲存SToolStripMenuItem.Size = new System.Drawing.Size(165, 26);
            this.儲存SToolStripMenuItem.Text = "儲存(&S)";
            this.儲存SToolStripMenuItem.Click += new System.EventHandler(this.儲存SToolStripMenuItem_Click);
            // 
            // 另存新檔AToolStripMenuItem
            // 
            this.另存新檔AToolStripMenuItem.Name = "另存新檔AToolStripMenuItem";
            this.另存新檔AToolStripMenuItem.Size = new System.Drawing.Size(165, 26);
            this.另存新檔AToolStripMenuItem.Text = "另存新檔(&A)";
            this.另存新檔AToolStripMenuItem.Click += new System.EventHandler(this.另存新檔AToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(162, 6);
            // 
            // 結束XToolStripMenuItem
            // 
            this.結束XToolStripMenuItem.Name = "結束XToolStripMenuItem";
            this.結束XToolStripMenuItem.Size = new System.Drawing.Size(165, 26);
            this.結束XToolStripMenuItem.Text = "結束(&X)";
            this.結束XToolStripMenuItem.Click += new System.EventHandler(this.結束XToolStripMenuItem_Click);
            // 
            // LB_filename
            // 
            this.LB_filename.AutoSize = true;
            this.LB_filename.Font = new System.Drawing.Font("微軟正黑體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.LB_filename.Location = new System.Drawing.Point(25, 49);
            this.LB_filename.Name = "LB_filename";
            this.LB_filename.Size = new System.Drawing.Size(105, 20);
            this.LB_filename.TabIndex = 2;
            this.LB_filename.Text = "檔案名稱：無";
            // 
            // rTB_command
            // 
            this.rTB_command.BackColor = System.Drawing.SystemColors.Info;
            this.rTB_command.Enabled = false;
            this.rTB_command.Font = new System.Drawing.Font("微軟正黑體", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.rTB_command.Location = new System.Drawing.Point(292, 39);
            this.rTB_command.Name = "rTB_command";
            this.rTB_command.Size = new System.Drawing.Size(317, 344);
            this.rTB_command.TabIndex = 3;
            this.rTB_command.Text = "";
            this.rTB_command.TextChanged += new System.EventHandler(this.rTB_command_TextChanged);
            this.rTB_command.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rTB_command_MouseDown);
            // 
            // Btn_insert
            // 
            this.Btn_insert.BackColor = System.Drawing.SystemColors.Control;
            this.Btn_insert.Enabled = false;
            this.Btn_insert.Font = new System.Drawing.Font("微軟正黑體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.Btn_insert.Location = new System.Drawing.Point(64, 324);
            this.Btn_insert.Name = "Btn_insert";
            this.Btn_insert.Size = new System.Drawing.Size(152, 44);
            this.Btn_insert.TabIndex = 4;
            this.Btn_insert.Text = "插入至下一行";
            this.Btn_insert.UseVisualStyleBackColor = false;
            this.Btn_insert.Click += new System.EventHandler(this.Btn_insert_Click);
            // 
            // CB_command
            // 
            this.CB_command.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CB_command.Enabled = false;
            this.CB_command.Font = new System.Drawing.Font("微軟正黑體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.CB_command.FormattingEnabled = true;
            this.CB_command.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.CB_command.Items.AddRange(new object[] {
            "基礎框架",
            "----------",
            "設定快捷鍵",
            "送出按鍵 *",
            "按住 * 鍵不放",
            "放開 * 鍵",
            "----------",
            "移動滑鼠至座標 x , y",
            "送出滑鼠左鍵",
            "送出滑鼠右鍵",
            "----------",
            "循環 * 次",
            "----------",
            "等待 * 毫秒",
            "----------",
            "輸入文字"});
            this.CB_command.Location = new System.Drawing.Point(29, 144);
            this.CB_command.Name = "CB_command";
            this.CB_command.Size = new System.Drawing.Size(234, 28);
            this.CB_command.TabIndex = 5;
            this.CB_command.SelectedIndexChanged += new System.EventHandler(this.CB_command_SelectedIndexChanged);
            // 
            // Lb_tips
            // 
            this.Lb_tips.AutoSize = true;
            this.Lb_tips.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Lb_tips.Font = new System.Drawing.Font("微軟正黑體", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.Lb_tips.Location = new System.Drawing.Point(28, 184);
            this.Lb_tips.Name = "Lb_tips";
            this.Lb_tips.Size = new System.Drawing.Size(66, 20);
            this.Lb_tips.TabIndex = 6;
            this.Lb_tips.Text = "備註：無";
            // 
            // Lb_choise
            // 
            this.Lb_choise.AutoSize = true;
            this.Lb_choise.Font = new System.Drawing.Font("微軟正黑體", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.Lb_choise.Location = new System.Drawing.Point(25, 119);
            this.Lb_choise.Name = "Lb_choise";
            this.Lb_choise.Size = new System.Drawing.Size(78, 18);
            this.Lb_choise.TabIndex = 7;
            this.Lb_choise.Text = "選擇指令：";
            // 
            // LB_var1
            // 
            this.LB_var1.AutoSize = true;
            this.LB_var1.Font = new System.Drawing.Font("微軟正黑體", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.LB_var1.Location = new System.Drawing.Point(26, 236);
            this.LB_var1.Name = "LB_var1";
            this.LB_var1.Size = new System.Drawing.Size(58, 18);
            this.LB_var1.TabIndex = 8;
            this.LB_var1.Text = "變數1：";
            this.LB_var1.Visible = false;
            // 
            // TB_var1
            // 
            this.TB_var1.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.TB_var1.Location = new System.Drawing.Point(108, 234);
            this.TB_var1.Name = "TB_var1";
            this.TB_var1.Size = new System.Drawing.Size(155, 25);
            this.TB_var1.TabIndex = 9;
            this.TB_var1.Visible = false;
            this.TB_var1.TextChanged += new System.EventHandler(this.TB_var1_TextChanged);
            // 
            // LB_var2
            // 
            this.LB_var2.AutoSize = true;
            this.LB_var2.Font = new System.Drawing.Font("微軟正黑體", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.LB_var2.Location = new System.Drawing.Point(26, 277);
            this.LB_var2.Name = "LB_var2";
            this.LB_var2.Size = new System.Drawing.Size(58, 18);
            this.LB_var2.TabIndex = 8;
            this.LB_var2.Text = "變數2：";
            this.LB_var2.Visible = false;
            // 
            // TB_var2
            // 
            this.TB_var2.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.TB_var2.Location = new System.Drawing.Point(108, 275);
            this.TB_var2.Name = "TB_var2";
            this.TB_var2.Size = new System.Drawing.Size(154, 25);
            this.TB_var2.TabIndex = 9;
            this.TB_var2.Visible = false;
            // 
            // Btn_start
            // 
            this.Btn_start.BackColor = System.Drawing.SystemColors.Control;
            this.Btn_start.Enabled = false;
            this.Btn_start.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.Btn_start.Location = new System.Drawing.Point(29, 72);
            this.Btn_start.Name = "Btn_start";
            this.Btn_start.Size = new System.Drawing.Size(46, 27);
            this.Btn_start.TabIndex = 10;
            this.Btn_start.Text = "執行";
            this.Btn_start.UseVisualStyleBackColor = false;
            this.Btn_start.Click += new System.EventHandler(this.Btn_start_Click);
            // 
            // Btn_compile
            // 
            this.Btn_compile.BackColor = System.Drawing.SystemColors.Control;
            this.Btn_compile.Enabled = false;
            this.Btn_compile.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.Btn_compile.Location = new System.Drawing.Point(81, 72);
            this.Btn_compile.Name = "Btn_compile";
            this.Btn_compile.Size = new System.Drawing.Size(46, 27);
            this.Btn_compile.TabIndex = 11;
            this.Btn_compile.Text = "編譯";
            this.Btn_compile.UseVisualStyleBackColor = false;
            this.Btn_compile.Click += new System.EventHandler(this.Btn_compile_Click);
            // 
            // btn_open
            // 
            this.btn_open.BackColor = System.Drawing.SystemColors.Control;
            this.btn_open.Enabled = false;
            this.btn_open.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.btn_open.Location = new System.Drawing.Point(133, 72);
            this.btn_open.Name = "btn_open";
            this.btn_open.Size = new System.Drawing.Size(83, 27);
            this.btn_open.TabIndex = 12;
            this.btn_open.Text = "開啟資料夾";
            this.btn_open.UseVisualStyleBackColor = false;
            this.btn_open.Click += new System.EventHandler(this.btn_open_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(228, 245, 207);
            this.ClientSize = new System.Drawing.Size(624, 393);
            this.Controls.Add(this.btn_open);
            this.Controls.Add(this.Btn_compile);
            this.Controls.Add(this.Btn_start);
            this.Controls.Add(this.TB_var2);
            this.Controls.Add(this.TB_var1);
            this.Controls.Add(this.LB_var2);
            this.Controls.Add(this.LB_var1);
            this.Controls.Add(this.Lb_choise);
            this.Controls.Add(this.Lb_tips);
            this.Controls.Add(this.CB_command);
            this.Controls.Add(this.Btn_insert);
            this.Controls.Add(this.rTB_command);
            this.Controls.Add(this.LB_filename);
            this.Controls.Add(this.menuStrip1);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "毛毛巨集編輯TREE";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 檔案FToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 新增NToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 開啟OToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem 儲存SToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 另存新檔AToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem 結束XToolStripMenuItem;
        private System.Windows.Forms.Label LB_filename;
        private System.Windows.Forms.RichTextBox rTB_command;
        private System.Windows.Forms.Button Btn_insert;
        private System.Windows.Forms.ComboBox CB_command;
        private System.Windows.Forms.Label Lb_tips;
        private System.Windows.Forms.Label Lb_choise;
        private System.Windows.Forms.Label LB_var1;
        private System.Windows.Forms.TextBox TB_var1;
        private System.Windows.Forms.Label LB_var2;
        private System.Windows.Forms.TextBox TB_var2;
        private System.Windows.Forms.Button Btn_start;
        private System.Windows.Forms.Button Btn_compile;
        private System.Windows.Forms.Button btn_open;
    }
}
