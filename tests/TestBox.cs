using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace CALVADOR.FileTranferBox.Tests {
    /// <summary>
    /// A FileTranferBox shown on a form, as a program hosts it, with the mouse, paint and scroll
    /// events a user's actions raise.
    /// </summary>
    class TestBox : FileTranferBox {
        public TestBox(Form form) {
            form.Controls.Add(this);
            form.Show();
            Size = new Size(400, 150);
        }

        public Bitmap Draw() {
            Bitmap bitmap = new Bitmap(Width, Height);
            DrawToBitmap(bitmap, new Rectangle(0, 0, Width, Height));
            return bitmap;
        }

        public void MouseAt(Point point, bool click) {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0);
            OnMouseMove(e);
            if (click) {
                OnMouseDown(e);
                OnMouseClick(e);
            }
        }

        public void MoveScrollBar(int oldValue, int newValue) {
            typeof(ScrollBar).GetMethod("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Controls[0], new object[] { new ScrollEventArgs(ScrollEventType.ThumbTrack, oldValue, newValue) });
        }

        public static int Pixels(Bitmap bitmap, System.Func<Color, bool> test) {
            int count = 0;
            for (int x = 0; x < bitmap.Width; x++)
                for (int y = 0; y < bitmap.Height; y++)
                    if (test(bitmap.GetPixel(x, y))) count++;
            return count;
        }

        /// <summary>
        /// The centre of an item's link, as its last paint placed it.
        /// </summary>
        public static Point Link(FileTranferItem item, string field) {
            FileLinkButton link = (FileLinkButton)typeof(FileTranferItem)
                .GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(item);
            return new Point(link.X + link.Width / 2, link.Y + link.Height / 2);
        }
    }
}
