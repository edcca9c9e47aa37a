// Stands in for the maker's capture button control (RxMSFunctions.PictureButton): a tool strip with one
// split button whose drop-down picks where the picture goes, the clipboard or a file.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace RxMSFunctions
{
    public class PictureButton : ToolStrip
    {
        public enum SaveType
        {
            SaveToClipBoard,
            SaveToFile
        }

        public class PictureButtonEventArgs : EventArgs
        {
            public SaveType SavingType;

            public PictureButtonEventArgs(SaveType savingtype)
            {
                SavingType = savingtype;
            }
        }

        public new event EventHandler<PictureButtonEventArgs> Click;
        public event EventHandler<PictureButtonEventArgs> SaveTypeChanged;

        private ToolStripSplitButton m_Button = new ToolStripSplitButton();
        private ToolStripMenuItem m_ClipBoardItem = new ToolStripMenuItem("Save To Clipboard");
        private ToolStripMenuItem m_FileItem = new ToolStripMenuItem("Save To File");
        private SaveType m_SavingType;

        public PictureButton()
        {
            m_ClipBoardItem.Click += (s, e) => { SavingType = SaveType.SaveToClipBoard; };
            m_FileItem.Click += (s, e) => { SavingType = SaveType.SaveToFile; };
            m_Button.DropDownItems.Add(m_ClipBoardItem);
            m_Button.DropDownItems.Add(m_FileItem);
            m_Button.ButtonClick += (s, e) => { Click?.Invoke(this, new PictureButtonEventArgs(m_SavingType)); };
            Items.Add(m_Button);
            SavingType = SaveType.SaveToClipBoard;
        }

        public AutoSizeMode AutoSizeMode
        {
            get { return GetAutoSizeMode(); }
            set { SetAutoSizeMode(value); }
        }

        public ToolStripItemDisplayStyle ButtonDisplayStyle
        {
            get { return m_Button.DisplayStyle; }
            set { m_Button.DisplayStyle = value; }
        }

        public Image ButtonImage
        {
            get { return m_Button.Image; }
            set { m_Button.Image = value; }
        }

        public Size ButtonScalling
        {
            get { return ImageScalingSize; }
            set { ImageScalingSize = value; }
        }

        public string ButtonText
        {
            get { return m_Button.Text; }
            set { m_Button.Text = value; }
        }

        public string LastFileName { get; set; }

        public SaveType SavingType
        {
            get { return m_SavingType; }
            set
            {
                m_SavingType = value;
                m_ClipBoardItem.Checked = (value == SaveType.SaveToClipBoard);
                m_FileItem.Checked = (value == SaveType.SaveToFile);
                m_Button.ToolTipText = (value == SaveType.SaveToClipBoard) ? m_ClipBoardItem.Text : m_FileItem.Text;
                Text = m_Button.ToolTipText;
                SaveTypeChanged?.Invoke(this, new PictureButtonEventArgs(value));
            }
        }

        public void SaveBitmap(Bitmap bitmap, SaveType savingtype)
        {
            if (savingtype == SaveType.SaveToClipBoard)
            {
                Clipboard.SetImage(bitmap);
                return;
            }
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "PNG|*.png|Bitmap|*.bmp|JPEG|*.jpg";
            sfd.FileName = LastFileName;
            if (sfd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            ImageFormat format = ImageFormat.Png;
            string ext = Path.GetExtension(sfd.FileName).ToLower();
            if (ext == ".bmp")
            {
                format = ImageFormat.Bmp;
            }
            else if (ext == ".jpg")
            {
                format = ImageFormat.Jpeg;
            }
            bitmap.Save(sfd.FileName, format);
            LastFileName = sfd.FileName;
        }
    }
}
