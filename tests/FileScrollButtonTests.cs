/*
 * Paints a FileScrollButton onto a white 40x40 bitmap and checks the pixels. The arrow's black
 * rows must widen downward for UP and narrow for DOWN. When either the button's own Enable or the
 * caller's flag is false, it must draw grey GrayText and no black. When the clip misses the
 * button's rectangle, nothing may be drawn at all.
 */
using System.Drawing;
using Xunit;

namespace CALVADOR.FileTranferBox.Tests {
    public class FileScrollButtonTests {
        /// <summary>
        /// At (10,10) and 20 px square the button lies wholly inside the bitmap, while the clip
        /// (0,0,5,5) used later does not overlap it.
        /// </summary>
        static readonly Rectangle Button = new Rectangle(10, 10, 20, 20);

        [Fact]
        public void PaintDrawsAnArrowOfItsDirectionGreyWhenDisabledAndNothingOutsideTheClip() {
            int[] up = BlackRowWidths(Paint(ScrollDirection.UP, true, true, Button));
            // For UP the top black row must be narrower than the bottom one, with its point facing
            // up; DOWN checks the reverse.
            Assert.True(up[0] > 0 && up[0] < up[up.Length - 1]);
            int[] down = BlackRowWidths(Paint(ScrollDirection.DOWN, true, true, Button));
            Assert.True(down[down.Length - 1] > 0 && down[0] > down[down.Length - 1]);

            // Each flag is set false on its own, so either one alone must be enough to switch to
            // the grey drawing.
            foreach (Bitmap disabled in new[] { Paint(ScrollDirection.UP, false, true, Button), Paint(ScrollDirection.UP, true, false, Button) }) {
                Assert.Empty(BlackRowWidths(disabled));
                Assert.True(TestBox.Pixels(disabled, c => c.ToArgb() == SystemColors.GrayText.ToArgb()) > 0);
            }

            Assert.Equal(0, TestBox.Pixels(Paint(ScrollDirection.UP, true, true, new Rectangle(0, 0, 5, 5)), c => c.ToArgb() != Color.White.ToArgb()));
        }

        /// <summary>
        /// own goes to the button's Enable property and callers to the third argument of Paint, so
        /// the two are tested separately.
        /// </summary>
        static Bitmap Paint(ScrollDirection direction, bool own, bool callers, Rectangle clip) {
            Bitmap bitmap = new Bitmap(40, 40);
            using (Graphics g = Graphics.FromImage(bitmap)) {
                g.Clear(Color.White);
                FileScrollButton button = new FileScrollButton(direction, Button);
                button.Enable = own;
                button.Paint(g, clip, callers);
            }
            return bitmap;
        }

        /// <summary>
        /// The number of black pixels in each row that has any, from top to bottom.
        /// </summary>
        static int[] BlackRowWidths(Bitmap bitmap) {
            System.Collections.Generic.List<int> widths = new System.Collections.Generic.List<int>();
            // Rows are scanned top to bottom, so index 0 is the topmost black row; rows with no
            // black are skipped, so indexes do not match y.
            for (int y = 0; y < bitmap.Height; y++) {
                int width = 0;
                for (int x = 0; x < bitmap.Width; x++)
                    if (bitmap.GetPixel(x, y).ToArgb() == Color.Black.ToArgb()) width++;
                if (width > 0) widths.Add(width);
            }
            return widths.ToArray();
        }
    }
}
