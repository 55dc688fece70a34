using System.Drawing;
using System.Windows.Forms;

namespace Base
{
    /// <summary>
    /// Окно хода сохранения и чтения файла конфигурации
    /// </summary>
    public class DlgProgress : Form
    {
        public ProgressBar progressBar1;  // ход операции
        public Label label1;              // текущая операция

        public DlgProgress()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.progressBar1 = new ProgressBar();
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(12, 40);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(360, 23);
            this.progressBar1.Minimum = 0;
            this.progressBar1.Value = 0;
            // 
            // label1
            // 
            this.label1.Location = new Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new Size(360, 20);
            this.label1.Text = "";
            // 
            // DlgProgress
            // 
            this.ClientSize = new Size(384, 76);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "DlgProgress";
            this.Text = "Подождите...";
            this.ResumeLayout(false);
        }
    }
}
