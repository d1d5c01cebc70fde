namespace JXAutoUpdate
{
    /// <summary>
    /// A clickable picture: the PictureBox pic fills the control and takes its clicks.
    /// </summary>
    public class PictureButton : UserControl
    {
        public PictureBox pic = new() { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };

        public PictureButton()
        {
            Controls.Add(pic);
        }
    }
}
