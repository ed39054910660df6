/*
 * Checks the display control's layout and text helpers directly on the UI thread through app.Ui,
 * without any meter linked. The layout test picks a preset, resizes the control and reads back the
 * table bounds, font sizes and label position. The second test measures text with the control's
 * own Graphics and drives the CH and bleName properties that build the channel label.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace BLEMeasure.Tests
{
    public class DisplayTests
    {
        [Fact]
        public void In43LayoutTheDisplayKeepsItsProportionAndRescalesItsFonts()
        {
            using (var app = new App())
            {
                var ch1 = app.Find<BleDevice>("bleDevice1");
                var table = app.Find<TableLayoutPanel>("tableLayoutPanel1", ch1);
                app.Ui(() =>
                {
                    // In the x43Set layout the table keeps the 1568:472 ratio (784:236 at half
                    // size); at full size the number uses a 380 point font placed at (-100, 20).
                    ch1.x43Set();
                    ch1.Size = new Size(1568, 472);
                    Assert.Equal(new Rectangle(0, 0, 1568, 472), table.Bounds);
                    Assert.Equal(380, app.Find<Label>("labelData", ch1).Font.Size);
                    Assert.Equal(new Point(-100, 20), app.Find<Label>("labelData", ch1).Location);
                    Assert.Equal(150, app.Find<Label>("labelDB", ch1).Font.Size);

                    // A wider box centres the table horizontally, (1000 - 784) / 2 = 108, and a
                    // taller one centres it vertically, (400 - 236) / 2 = 82; at half size the
                    // number font halves to 190.
                    ch1.Size = new Size(1000, 236);
                    Assert.Equal(new Rectangle(108, 0, 784, 236), table.Bounds);
                    ch1.Size = new Size(784, 400);
                    Assert.Equal(new Rectangle(0, 82, 784, 236), table.Bounds);
                    Assert.Equal(190, app.Find<Label>("labelData", ch1).Font.Size);

                    // x720Set gives a different font at the same size: 300 instead of 380.
                    ch1.x720Set();
                    ch1.Size = new Size(1568, 472);
                    Assert.Equal(300, app.Find<Label>("labelData", ch1).Font.Size);
                    return 0;
                });
            }
        }

        [Fact]
        public void FontHelpersAndAnotherChannelText()
        {
            using (var app = new App())
            {
                var ch1 = app.Find<BleDevice>("bleDevice1");
                app.Ui(() =>
                {
                    using (var graphics = ch1.CreateGraphics())
                    using (var font = new Font(PFont.MSPG, 20))
                    {
                        SizeF text = graphics.MeasureString("123.4", font);
                        // The box is twice the text's width and three times its height, so width
                        // is the limit: NewFontSize should return the factor 2, and NewFontSizedb
                        // the size 20 × 2 × 0.7 = 28.
                        var twice = new Size((int)(text.Width * 2), (int)(text.Height * 3));
                        Assert.Equal(2, BleDevice.NewFontSize(graphics, twice, font, "123.4"), 1);
                        Assert.Equal(20 * 2 * 0.7, BleDevice.NewFontSizedb(graphics, twice, font, "123.4"), 1);
                    }

                    // Setting CH fills the label and takes its second line as bleName; setting
                    // bleName rebuilds the label's second line, and an empty name is shown as a
                    // single space.
                    ch1.CH = "Ch3\r\nRoom";
                    Assert.Equal("Ch3\r\nRoom", app.Find<Label>("labelCH", ch1).Text);
                    Assert.Equal("Room", ch1.bleName);
                    ch1.bleName = "Lab";
                    Assert.Equal("Ch3\r\nLab", app.Find<Label>("labelCH", ch1).Text);
                    ch1.bleName = "";
                    Assert.Equal("Ch3\r\n ", app.Find<Label>("labelCH", ch1).Text);
                    return 0;
                });
            }
        }
    }
}
