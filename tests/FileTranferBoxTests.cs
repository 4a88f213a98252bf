/*
 * Tests FileTranferBox through its public members and the TestBox helpers, which show the box on a
 * form and raise mouse, paint and scroll events. The tests cover item layout and captions, how
 * progress maps onto the bar, and finishing with removal. They also check how box settings reach
 * the bars, which strip is repainted, link events and hover, scroll offsets, and the indexer. Two
 * static helpers are covered as well: IconExtractor for icon sizes and Format for byte units.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace CALVADOR.FileTranferBox.Tests {
    public class FileTranferBoxTests {
        [Fact]
        public void AddItemLaysOutItemsWithTheirIconsAndShowsTheScrollBarOnOverflow() {
            using (Form form = new Form()) {
                FileTranferBox box = new FileTranferBox();
                form.Controls.Add(box);
                form.Show();
                // The scroll bar is taken as the box's first child control, the same position
                // TestBox.MoveScrollBar uses.
                Control scrollBar = box.Controls[0];

                box.AddItem("movie.mp4", 4096, TransferType.SendFile);
                Assert.False(scrollBar.Visible);
                box.AddItem("notes.txt", 2048, TransferType.ReceiveFile);
                box.AddItem("Makefile", 1024, TransferType.ReceiveFile);

                Assert.Equal(3, box.Count);
                Assert.True(scrollBar.Visible);
                Assert.Equal("发送文件", box[0].Caption);
                Assert.Equal(TransferType.SendFile, box[0].TransferType);
                Assert.Equal("接受文件", box[1].Caption);
                Assert.Equal(TransferType.ReceiveFile, box[1].TransferType);
                // The tops 4, 108 and 212 show a 4 px top margin and 104 px per item, so item 2
                // sits at 4 + 2 * 104.
                Assert.Equal(new[] { 4, 108, 212 }, new[] { box[0].Top, box[1].Top, box[2].Top });
                // A name without an extension gets its icon too.
                for (int i = 0; i < box.Count; i++)
                    Assert.NotNull(box[i].ExtImage);
            }
        }

        [Fact]
        public void ProgressMovesTheBarAndTheLastUpdateFinishesTheTransfer() {
            using (Form form = new Form()) {
                TestBox box = new TestBox(form);
                box.AddItem("a.bin", 2048, TransferType.SendFile);
                FileTranferItem item = box[0];
                object finished = null;
                item.OnFileTransferFinish += delegate(object o, EventArgs e) { finished = o; };

                item.TransferSize = 512;
                // 512 of 2048 is a quarter, so with the default maximum the bar reads 25; the next
                // test sets Max to 200 and gets 50 instead.
                Assert.Equal(25, item.Value);
                // Only the suffix is checked, since the number depends on the time elapsed between
                // updates.
                Assert.EndsWith("/s", item.TransferSpeed);
                Assert.Null(finished);

                // Within half a second of the last update: the one that reaches the size is kept.
                item.TransferSize = 2048;
                // The finish event is raised with the item itself as sender, and the following
                // count of 0 shows that finishing takes the item out of the box.
                Assert.Same(item, finished);
                Assert.Equal(0, box.Count);
            }
        }

        [Fact]
        public void TheBoxSettingsReachItsItemsBars() {
            using (Form form = new Form()) {
                TestBox box = new TestBox(form);
                // Max and ForeColor are set before the item exists, so they must reach items added
                // later.
                box.Max = 200;
                box.ForeColor = Color.Lime;
                box.AddItem("a.bin", 2048, TransferType.SendFile);
                box[0].TransferSize = 512;
                Assert.Equal(50, box[0].Value);

                Assert.True(PercentPixels(box.Draw()) > 0);
                box.ShowPercent = false;
                Assert.Equal(0, PercentPixels(box.Draw()));
            }
        }

        /// <summary>
        /// Counts the pixels of the percentage, which the bar draws in the box's ForeColor (lime).
        /// </summary>
        static int PercentPixels(Bitmap bitmap) {
            // Loose thresholds count any mostly green pixel rather than only exact Lime.
            return TestBox.Pixels(bitmap, c => c.G > 128 && c.R < 100 && c.B < 100);
        }

        [Fact]
        public void ShrinkingProgressRepaintsTheStripItLeaves() {
            using (Form form = new Form()) {
                TestBox box = new TestBox(form);
                box.AddItem("a.bin", 2048, TransferType.SendFile);
                FileTranferItem item = box[0];
                box.Draw();
                // The first draw gives a painted bar to shrink, and the handler is attached after
                // the change to 50, so only the 50-to-20 change is recorded.
                item.Value = 50;
                List<Rectangle> repainted = new List<Rectangle>();
                box.Invalidated += delegate(object o, InvalidateEventArgs e) { repainted.Add(e.InvalidRect); };

                item.Value = 20;
                // The bar lies 4 px into the item and 40 px below its top; 30% of it has just emptied.
                int barWidth = item.Width - 8;
                // 30% of the bar lies between the new 20% and the old 50%, so it falls inside the
                // emptied strip; y is 8 px below the bar's top at 40.
                Point emptied = new Point(item.X + 4 + barWidth * 30 / 100, item.Y + 48);
                Assert.Contains(repainted, r => r.Contains(emptied));
            }
        }

        [Fact]
        public void LinksRaiseTheirEventsWithTheItemAsSender() {
            using (Form form = new Form()) {
                TestBox box = new TestBox(form);
                box.AddItem("a.bin", 2048, TransferType.SendFile);
                box.AddItem("b.bin", 2048, TransferType.ReceiveFile);
                FileTranferItem sent = box[0], received = box[1];
                List<string> raised = new List<string>();
                // Each handler records whether the sender is that very item, so "True" in the list
                // proves the sender's identity.
                sent.FileCancel += delegate(object o, EventArgs e) { raised.Add("FileCancel " + (o == sent)); };
                received.FileReject += delegate(object o, EventArgs e) { raised.Add("FileReject " + (o == received)); };
                received.FileSave += delegate(object o, EventArgs e) { raised.Add("FileSave " + (o == received)); };
                received.FileSaveAs += delegate(object o, EventArgs e) { raised.Add("FileSaveAs " + (o == received)); };
                box.Draw();

                // (2,2) is in the 4 px margin above the first item, so a click there hits no link.
                box.MouseAt(new Point(2, 2), true);
                Assert.Empty(raised);
                // Link reads each position from the last paint, which is why the box is drawn
                // first.
                box.MouseAt(TestBox.Link(sent, "lbCancel"), true);
                box.MouseAt(TestBox.Link(received, "lbReject"), true);
                box.MouseAt(TestBox.Link(received, "lbSave"), true);
                box.MouseAt(TestBox.Link(received, "lbSaveAs"), true);
                Assert.Equal(new[] { "FileCancel True", "FileReject True", "FileSave True", "FileSaveAs True" }, raised);
            }
        }

        [Fact]
        public void ThePointerHoversTheLinkAndTheItemUnderIt() {
            using (Form form = new Form()) {
                TestBox box = new TestBox(form);
                box.AddItem("a.bin", 2048, TransferType.SendFile);
                FileTranferItem item = box[0];
                box.Draw();

                box.MouseAt(TestBox.Link(item, "lbCancel"), false);
                Assert.Equal(Cursors.Hand, box.Cursor);
                Assert.True(item.MouseHover);
                // Over the item but off the link, the cursor returns to the arrow while the hover
                // stays; below Bottom the hover is lost.
                box.MouseAt(new Point(item.X + 2, item.Y + 2), false);
                Assert.Equal(Cursors.Arrow, box.Cursor);
                Assert.True(item.MouseHover);
                box.MouseAt(new Point(item.X + 2, item.Bottom + 2), false);
                Assert.False(item.MouseHover);
            }
        }

        [Fact]
        public void ScrollingMovesEveryItemByTheChange() {
            using (Form form = new Form()) {
                TestBox box = new TestBox(form);
                for (int i = 0; i < 3; i++)
                    box.AddItem(i + ".bin", 2048, TransferType.SendFile);

                // The scroll moves items by -30 and then by +10, a net -20, so 4 becomes -16, 108
                // becomes 88 and 212 becomes 192.
                box.MoveScrollBar(0, 30);
                box.MoveScrollBar(30, 20);
                Assert.Equal(new[] { -16, 88, 192 }, new[] { box[0].Top, box[1].Top, box[2].Top });
            }
        }

        [Fact]
        public void RemoveItemAndTheIndexerManageTheItems() {
            using (Form form = new Form()) {
                TestBox box = new TestBox(form);
                box.AddItem("a.bin", 2048, TransferType.SendFile);
                box.AddItem("b.bin", 2048, TransferType.SendFile);
                FileTranferItem second = box[1];
                // An index past the end gives null rather than throwing.
                Assert.Null(box[2]);

                box.RemoveItem(box[0]);
                Assert.Equal(1, box.Count);
                Assert.Same(second, box[0]);
                // After the first item is removed, the remaining one moves up to the first slot at
                // 4.
                Assert.Equal(4, second.Top);

                // An item built directly, with a null image and the box as owner, can be put in
                // place through the indexer's setter.
                FileTranferItem other = new FileTranferItem("c.bin", 1, null, TransferType.SendFile, box);
                box[0] = other;
                Assert.Same(other, box[0]);
            }
        }

        [Fact]
        public void ExtractGivesTheLargeIconUnlessTheSmallOneIsAsked() {
            // Without a size argument Extract returns the 32 px icon; IconSize.Small returns 16
            // px.
            Assert.Equal(32, IconExtractor.Extract(".txt").Width);
            Assert.Equal(16, IconExtractor.Extract(".txt", IconSize.Small).Width);
        }

        [Fact]
        public void FormatPicksTheUnitBySize() {
            // Sizes under 1024 stay in bytes with a lowercase "b". 1536/1024 gives 1.5 KB, 1048576
            // = 1024² prints as a whole "1 MB", and 1610612736 = 1.5 * 1024³ gives 1.5 GB.
            Assert.Equal("512 b", Format.ToString(512));
            Assert.Equal("1.5 KB", Format.ToString(1536));
            Assert.Equal("1 MB", Format.ToString(1048576));
            Assert.Equal("1.5 GB", Format.ToString(1610612736));
        }
    }
}
