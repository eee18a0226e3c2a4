/*
 * Extends the analog number view for digital channels. It makes room in the value label for a
 * state image and overrides updateViewData, showing the newest stored maximum in the viewing unit
 * next to a yellow or green blob.
 */
using System.Drawing;
using System.Windows.Forms;
using ZenraVex.Utilities;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Number view of one digital channel (D-IN/D-OUT): the newest max value and a state blob,
    /// green while the filtered value is at least 0.5, yellow below.
    /// </summary>
    public class CtrlChannelDigitalValueView : CtrlChannelValueView
    {
        private readonly PictureBox pictureBoxBlob = new PictureBox();
        private readonly Bitmap[] blobs = new Bitmap[2];

        public CtrlChannelDigitalValueView()
        {
            // Narrowing the label by 30 and moving it right by 30 keeps its right edge in place
            // and frees the space where the blob sits at x 3.
            labelUnitValue.Width -= 30;
            labelUnitValue.Left += 30;
            pictureBoxBlob.Location = new Point(3, 30);
            pictureBoxBlob.Size = new Size(24, 24);
            pictureBoxBlob.SizeMode = PictureBoxSizeMode.StretchImage;
            Controls.Add(pictureBoxBlob);
            blobs[0] = ZenraVex.Properties.Resources.YellowBlob;
            // The top-left pixel's colour becomes transparent on the returned bitmap.
            blobs[0].MakeTransparent(blobs[0].GetPixel(0, 0));
            blobs[1] = ZenraVex.Properties.Resources.GreenBlob;
            blobs[1].MakeTransparent(blobs[1].GetPixel(0, 0));
        }

        public override void updateViewData()
        {
            string unit = viewingOptions.getViewingUnit(channel);
            double maxValue = 0;
            // While no max values exist yet, 0 is shown.
            if (channel.maxValues.Count > 0)
                maxValue = channel.maxValues[channel.maxValues.Count - 1];
            labelUnitValue.Text = ValFormat.StdFormat(UnitConverter.convertValue(maxValue, channel.unit, unit)) + unit;
            // For example, a filtered value of 0.4 gives yellow and 0.5 gives green.
            pictureBoxBlob.Image = channel.filteredACT < 0.5 ? blobs[0] : blobs[1];
        }
    }
}
