/*
 * A list box that reworks raw mouse messages: a right-button press acts as a left press, selecting
 * the item under the cursor, and a right release over the visible box runs the grid's speech
 * result. Either press first cancels pending voice auto-input.
 */
namespace ExcelPlus.UserControls
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;

    class SpeechListBox : ListBox
    {
        private MyGrid grid;
        public SpeechListBox()
        {
            // Taken from the selected grid at construction; the Grid setter can replace it.
            grid = Ins.SelectedGrid;
        }
        internal MyGrid Grid { get { return grid; } set { grid = value; } }
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x205)
            {
                Point point = PointToClient(MousePosition);
                // Client coordinates shifted by Location become parent coordinates, matching
                // Bounds.
                point.Offset(this.Location.X,this.Location.Y);
                if (grid.box.Visual)
                {
                    if (this.Bounds.Contains(point))
                    {
                        grid.ExecuteSpeechRecognizedResult(false);
                        // Returning skips the base handler, so the release gets no default
                        // processing.
                        return;
                    }
                }
                // Released elsewhere, or with the box hidden: the base ListBox handles it as usual.
                base.WndProc(ref m);
            }
            else if (m.Msg == 0x204)
            {
                m.Msg = 0x201; //右键转换为左键
                if (Ins.VoiceAssist != null && !Ins.VoiceAssist.IsCancelAutoInput)
                {
                    Ins.VoiceAssist.CancelAutoInputResult();
                }
                base.WndProc(ref m);
            }
            else if (m.Msg == 0x201) //左键被按下
            {
                if (Ins.VoiceAssist != null && !Ins.VoiceAssist.IsCancelAutoInput)
                {
                    Ins.VoiceAssist.CancelAutoInputResult();
                }
                base.WndProc(ref m);
            }
            else
            {
                base.WndProc(ref m);
            }
        }
    }
}
