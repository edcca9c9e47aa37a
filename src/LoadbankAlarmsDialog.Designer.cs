namespace Multi_View
{
    partial class LoadbankAlarmsDialog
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
            this.SuspendLayout();
            this.Name = "LoadbankAlarmsDialog";
            this.ResumeLayout(false);
        }
    }
}
